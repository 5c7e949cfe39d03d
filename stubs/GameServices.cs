// Stand-in for the mobile game-services and ads plug-in (sign-in, achievements, leaderboards, ads):
// Connect signs in at once, and what the game sends is kept here and logged when its UI is asked for.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UM_GameServiceManager
{
    public static event Action OnPlayerConnected;

    public readonly List<string> unlockedAchievements = new List<string>();
    public readonly List<KeyValuePair<string, long>> submittedScores = new List<KeyValuePair<string, long>>();

    public void Connect()
    {
        if (OnPlayerConnected != null)
        {
            OnPlayerConnected();
        }
    }

    public void UnlockAchievement(string id)
    {
        unlockedAchievements.Add(id);
    }

    public void SubmitScore(string leaderboardId, long score)
    {
        submittedScores.Add(new KeyValuePair<string, long>(leaderboardId, score));
    }

    public void ShowAchievementsUI()
    {
        Debug.Log("Achievements: " + string.Join(", ", unlockedAchievements));
    }

    public void ShowLeaderBoardUI(string leaderboardId)
    {
        Debug.Log(leaderboardId + ": " + string.Join(", ", submittedScores.FindAll(score => score.Key == leaderboardId).ConvertAll(score => score.Value)));
    }
}

public static class UM_AdManager
{
    public static bool IsInited;

    public static void Init()
    {
        IsInited = true;
    }
}

namespace SA.Pattern
{
    public static class Singleton<T> where T : class, new()
    {
        internal static T instance;

        public static T Instance
        {
            get { return instance ?? (instance = new T()); }
        }
    }
}
