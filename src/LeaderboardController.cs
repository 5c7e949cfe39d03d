/*
 * Submits scores to, and opens, the leaderboard with the id "Leaderboard" through
 * UM_GameServiceManager. A score is submitted only while GameController.loginForAchievements is
 * true.
 */
using UnityEngine;

public class LeaderboardController:MonoBehaviour
{
    string leaderboardId = "Leaderboard";

    public LeaderboardController() { }


    public void SumbitScore(long score)
    {
		if (GameController.loginForAchievements == true) {
			SA.Pattern.Singleton<UM_GameServiceManager>.Instance.SubmitScore(leaderboardId, score);
		}
    }

    public void ShowLeaderboard()
    {
		SA.Pattern.Singleton<UM_GameServiceManager>.Instance.ShowLeaderBoardUI(leaderboardId);
    }

}
