/*
 * Keeps a fixed table of achievements indexed by AchievementName and passes unlock and display
 * requests to the UM_GameServiceManager singleton. GameController adds it as a component and hands
 * it out through GetAchievementManager. An unlock is sent only when the static
 * GameController.loginForAchievements flag has been set by a player connection and the entry's
 * achivementComplete flag is still false.
 */
using UnityEngine;
using System.Collections.Generic;

public class AchievementsController : MonoBehaviour
{
	internal List<Achievement> achievementsList;

    /// <summary>
    /// The list is filled in the constructor, so it already exists before Awake. The Add order must
    /// follow the enum order, because SumbitAchievement indexes the list with (int)name; for
    /// example, Unlock3 is 3 and reads the fourth entry.
    /// </summary>
    public AchievementsController()
    {
        achievementsList = new List<Achievement>();
        achievementsList.Add(new Achievement(AchievementName.Run3000, "Run 3000 meters", "YOUR_ACHIEVEMENT_ID_RUN3000", false));
        achievementsList.Add(new Achievement(AchievementName.Run5000, "Run 5000 meters", "YOUR_ACHIEVEMENT_ID_RUN5000", false));
        achievementsList.Add(new Achievement(AchievementName.Coins10000, "Collect 10000 coins", "YOUR_ACHIEVEMENT_ID_COINS10000", false));
        achievementsList.Add(new Achievement(AchievementName.Unlock3, "Unlock 3 players", "YOUR_ACHIEVEMENT_ID_UNLOCK3", false));
        achievementsList.Add(new Achievement(AchievementName.Die50, "Die 50 times", "YOUR_ACHIEVEMENT_ID_DIE50", false));
    }

    public void SumbitAchievement(AchievementName name){
		// The id passed to the service is the enum member's text, such as "Die50". The idGoogle
		// field is not used for this call.
		if (achievementsList [(int)name].achivementComplete == false && GameController.loginForAchievements == true)
		{
			SA.Pattern.Singleton<UM_GameServiceManager>.Instance.UnlockAchievement(name.ToString());
		}
	}

    public void ShowAchievements()
    {
		SA.Pattern.Singleton<UM_GameServiceManager>.Instance.ShowAchievementsUI();
	}

}

/// <summary>
/// The order matters: each value is the index of its achievement in achievementsList.
/// </summary>
public enum AchievementName
{
    Run3000,
    Run5000,
    Coins10000,
    Unlock3,
    Die50
}

/// <summary>
/// Plain data record for one entry. Every entry above also passes false for the completion flag
/// explicitly.
/// </summary>
public class Achievement
{
    public AchievementName name;
    public string nameGoogle;
    public string idGoogle;
    public bool achivementComplete;
    
    public Achievement(AchievementName _name, string _nameGoogle, string _idGoogle, bool _achivementComplete = false)
    {
        name = _name;
        nameGoogle = _nameGoogle;
        idGoogle = _idGoogle;
        achivementComplete = _achivementComplete;
    }
}
