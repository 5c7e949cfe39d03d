/*
 * Acts as a persistent singleton that starts the app. The first instance to wake stores itself in
 * the static current and survives scene loads. It builds the save, leaderboard and achievement
 * components on its own GameObject, creates an IAPController, and then loads or deletes saved
 * data. Later copies destroy themselves in Awake. It also lowers the resolution on large screens,
 * initializes ads and connects to the game service, setting the static loginForAchievements flag
 * once a player connects; the score and achievement submissions check that flag. The getters add a
 * component on demand if their field is still null.
 */
using UnityEngine;

public class GameController : MonoBehaviour
{

    public static GameController current = null;

    SaveController saveController;
    LeaderboardController leaderboardManager;
    AchievementsController achievementsController;
    IAPController iapController;
    public bool deleteData;
    public static bool loginForAchievements = false;
    public static int numberOfRounds;
    public MainMenuController mainMenuController;
    public static bool showTutorial;

    public GameController()
    {

    }

    void Awake()
    {
        // Unity's overloaded bool test on current also treats an instance that has been destroyed
        // as missing.
        if (!current)
        {
            current = this;
            InitializeController();
        }
        else
        {
            // DestroyImmediate removes the duplicate object at once rather than at the end of the
            // frame.
            DestroyImmediate(gameObject);
        }

    }

    public MainMenuController GetMainMenuController()
    {
        return mainMenuController;
    }

    void InitializeController()
    {
        DontDestroyOnLoad(gameObject);

        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        ChangeResolution();

        // The flag is static and outlives scenes, so it is reset here; only OnPlayerConnected sets
        // it to true.
        loginForAchievements = false;

        UnityEngine.Advertisements.Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID");

        // The save controller must be assigned before StartGameController runs, because LoadGame
        // calls LoadData or DeleteData on the field directly, without the lazy getter.
        SetSaveController(gameObject.AddComponent<SaveController>());
        SetLeaderboardManager(gameObject.AddComponent<LeaderboardController>());
        SetAchievementManager(gameObject.AddComponent<AchievementsController>());
        // The store callbacks of IAPController later go through GameController.current, which is
        // already set at this point.
        iapController = new IAPController();
        StartGameController();

        UM_GameServiceManager.OnPlayerConnected += OnPlayerConnected;
        UM_AdManager.Init();
        SA.Pattern.Singleton<UM_GameServiceManager>.Instance.Connect();
    }

    void OnPlayerConnected()
    {
        loginForAchievements = true;
        // The handler unsubscribes itself, so only the first connection event sets the flag.
        UM_GameServiceManager.OnPlayerConnected -= OnPlayerConnected;
    }


    private void ChangeResolution()
    {
        float screenWidth = Screen.width;
        float screenHeight = Screen.height;
        float proportionWidth = 1.5f;
        // Both sides are divided by 1.5, so 1920x1080 becomes 1280x720. A 1080-wide screen gives
        // 720, which is below 800, so that screen keeps its native resolution.
        int resWidth = (int)(screenWidth / proportionWidth);
        int resHeight = (int)(screenHeight / proportionWidth);
        if (resWidth >= 800)
        {
            Screen.SetResolution(resWidth, resHeight, true);
        }
    }

    void SetIAPController(IAPController _IAPController)
    {
        if (iapController == null)
        {
            iapController = _IAPController;
        }
    }

    /// <summary>
    /// Like the other setters, this one keeps the first value and ignores later calls while the
    /// field is non-null.
    /// </summary>
    void SetSaveController(SaveController _saveController)
    {
        if (saveController == null)
        {
            saveController = _saveController;
        }
    }

    public SaveController GetSaveController()
    {
        if (saveController == null)
        {
			SetSaveController(gameObject.AddComponent<SaveController>());
        }
        return saveController;
    }

    public void SetLeaderboardManager(LeaderboardController _leaderboardManager)
    {
        if (leaderboardManager == null)
        {
            leaderboardManager = _leaderboardManager;
        }
    }

    public LeaderboardController GetLeaderboardManager()
    {
        if (leaderboardManager == null)
        {
			SetLeaderboardManager(gameObject.AddComponent<LeaderboardController>());
        }
        return leaderboardManager;
    }

    public void SetAchievementManager(AchievementsController _achievementsController)
    {
        if (achievementsController == null)
        {
            achievementsController = _achievementsController;
        }
    }

    public AchievementsController GetAchievementManager()
    {
        if (achievementsController == null)
        {
			SetAchievementManager(gameObject.AddComponent<AchievementsController>());
        }
        return achievementsController;
    }

    void StartGameController()
    {
		LoadGame();
    }

  
    void LoadGame()
    {
        if (!deleteData)
        {
            saveController.LoadData();
        }
        else
        {
            saveController.DeleteData();
        }
    }

    void OnDestroy()
    {
        // Removing a handler that was never added, or was already removed, has no effect, so
        // duplicates destroyed in Awake pass through here without error.
        UM_GameServiceManager.OnPlayerConnected -= OnPlayerConnected;
    }
}
