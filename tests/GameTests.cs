/*
 * Builds the menu scene through Scenes.Menu and checks the game controller's start: it keeps a
 * single instance, reads PlayerPrefs, scales the screen, connects the ad and game services and
 * restores the ads-free purchase. Achievement and score sends are checked against the login flag
 * by capturing console output through Shown. xUnit runs the constructor before every test, which
 * clears the Engine and sets a 1920 by 1080 screen.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SA.Pattern;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using Xunit;

// The engine stand-in is one static scene, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The menu scene: the game's start, its services, the purchase and the main menu.
/// </summary>
public class GameTests
{
    public GameTests()
    {
        Engine.Clear();
        Screen.width = 1920;
        Screen.height = 1080;
    }

    [Fact]
    public void StartKeepsOneControllerLoadsTheSaveAndConnectsTheServices()
    {
        PlayerPrefs.SetInt("showTutorial", 0);
        Scenes.Menu();
        GameController first = GameController.current;
        // A second controller added after the first has started is destroyed, so its GameObject
        // converts to false while current still points at the first.
        GameObject second = new GameObject("GameController");
        second.AddComponent<GameController>();

        Assert.Same(first, GameController.current);
        Assert.False(second);
        Assert.False(GameController.showTutorial);
        Assert.True(GameController.loginForAchievements);
        Assert.True(Advertisement.isInitialized && UM_AdManager.IsInited);
    }

    [Fact]
    public void DeleteDataForgetsTheSaveAndLoadsTheDefaults()
    {
        PlayerPrefs.SetInt("showTutorial", 0);
        PlayerPrefs.SetInt("adsFree", 1);
        GameController.showTutorial = false;
        // deleteData wipes the saved prefs before start, so showTutorial falls back to true and
        // adsFree to 0 despite being set just above.
        Scenes.Menu(deleteData: true);
        Assert.True(GameController.showTutorial);
        Assert.Equal(0, PlayerPrefs.GetInt("adsFree", 0));
    }

    /// <summary>
    /// The first row scales by two thirds to 1280 wide; that factor on 1080 would give 720, under
    /// 800, so the second row keeps its size.
    /// </summary>
    [Theory]
    [InlineData(1920, 1080, 1280, 720)]
    [InlineData(1080, 720, 1080, 720)]
    public void ResolutionIsScaledOnlyWhenTheResultIsAtLeast800Wide(int width, int height, int scaledWidth, int scaledHeight)
    {
        Screen.width = width;
        Screen.height = height;
        Scenes.Menu();
        Assert.Equal(new[] { scaledWidth, scaledHeight }, new[] { Screen.width, Screen.height });
    }

    [Fact]
    public void AchievementsAreSentOnceLoggedInAndNotComplete()
    {
        Scenes.Menu();
        AchievementsController achievements = GameController.current.GetAchievementManager();
        // Run5000 is already complete and is skipped, Coins10000 is sent while logged in, and
        // Die50 comes after logout and is dropped.
        achievements.achievementsList[(int)AchievementName.Run5000].achivementComplete = true;
        achievements.SumbitAchievement(AchievementName.Run5000);
        achievements.SumbitAchievement(AchievementName.Coins10000);
        GameController.loginForAchievements = false;
        achievements.SumbitAchievement(AchievementName.Die50);

        Assert.All(achievements.achievementsList, achievement => Assert.Same(achievement, achievements.achievementsList[(int)achievement.name]));
        Assert.Equal(new[] { "Coins10000" }, Singleton<UM_GameServiceManager>.Instance.unlockedAchievements);
        Assert.Equal("Achievements: Coins10000", Shown(achievements.ShowAchievements));
    }

    [Fact]
    public void ScoreIsSentOnceLoggedInAndTheBoardShown()
    {
        Scenes.Menu();
        LeaderboardController leaderboard = GameController.current.GetLeaderboardManager();
        // Only 120, sent while logged in, reaches the board; 300 after logout is dropped.
        leaderboard.SumbitScore(120);
        GameController.loginForAchievements = false;
        leaderboard.SumbitScore(300);

        Assert.Equal("Leaderboard: 120", Shown(leaderboard.ShowLeaderboard));
    }

    [Theory]
    [InlineData(false, 0)]
    [InlineData(true, 1)]
    public void AdsFreeIsRememberedOnlyWithAReceipt(bool receipt, int adsFree)
    {
        if (receipt)
        {
            // adsFree is saved as 1 only when a receipt for this product ID is present.
            UnityPurchasing.productsWithReceipt.Add("YOUR_ADSFREE_PRODUCT_ID");
        }
        Scenes.Menu();
        Assert.Equal(adsFree, PlayerPrefs.GetInt("adsFree", 0));
    }

    [Fact]
    public void PlayShowsTheBarWhileTheLevelLoads()
    {
        MainMenuController menu = Scenes.Menu();
        menu.ClickAsync(1);
        Assert.False(menu.astaSaDispara.activeSelf);
        Assert.True(menu.sliderUI.activeSelf);

        List<float> bar = new List<float>();
        // The count cap ends the loop after ten frames if the level never loads. The bar rises 0.3
        // a frame and holds at 0.9 once, then loading destroys the menu but not
        // GameController.current.
        while (SceneManager.loadedBuildIndex != 1 && bar.Count < 10)
        {
            Engine.Frame();
            bar.Add(menu.loadingBar.value);
        }
        Assert.Equal(new[] { 0.3f, 0.6f, 0.9f, 0.9f }, bar);
        Assert.False(menu);
        Assert.True(GameController.current);
    }

    /// <summary>
    /// Redirects Console.Out to a StringWriter while show runs, puts the old writer back and
    /// returns the trimmed text.
    /// </summary>
    static string Shown(Action show)
    {
        TextWriter console = Console.Out;
        StringWriter shown = new StringWriter();
        Console.SetOut(shown);
        show();
        Console.SetOut(console);
        return shown.ToString().Trim();
    }
}
