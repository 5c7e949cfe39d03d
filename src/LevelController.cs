using UnityEngine;
using System.Collections.Generic;

public enum TutorialPhase
{
    General
}

/// <summary>
/// The level: its player, its enemies, its tutorial and what the run has earned.
/// </summary>
public class LevelController : MonoBehaviour
{

    public static LevelController current;

    public static int coinsPerLevel;

    public static int scorePerLevel;

    /// <summary>
    /// The enemies in play; each adds itself in GenericEnemy.Start.
    /// </summary>
    public static List<GenericEnemy> enemyList;

    public static bool gameOver;

    public static bool pause;

    [SerializeField]
    private GameObject player;

    [SerializeField]
    private EnemiesProps enemiesProps;

    /// <summary>
    /// The panel of each TutorialPhase, at the index of its value.
    /// </summary>
    [SerializeField]
    private GameObject[] tutorialPanels;

    /// <summary>
    /// The pick-ups that a dead enemy may leave.
    /// </summary>
    [SerializeField]
    private GameObject[] powerUpPrefabs;

    public delegate void GeneratePowerUp(Transform place);
    public static event GeneratePowerUp onGeneratePowerUp;

    /// <summary>
    /// GenericEnemy calls this where it dies.
    /// </summary>
    public static void TriggerGeneratePowerUpEvent(Transform place)
    {
        if (onGeneratePowerUp != null)
        {
            onGeneratePowerUp(place);
        }
    }

    void Awake()
    {
        current = this;
        coinsPerLevel = 0;
        scorePerLevel = 0;
        enemyList = new List<GenericEnemy>();
        gameOver = false;
        pause = false;
        onGeneratePowerUp += HandleonGeneratePowerUp;
    }

    void Start()
    {
        tutorialPanels[(int)TutorialPhase.General].SetActive(GameController.showTutorial);
    }

    public GameObject GetPlayerObject()
    {
        return player;
    }

    public EnemiesProps GetEnemiesProp()
    {
        return enemiesProps;
    }

    /// <summary>
    /// Hides the phase's panel; the General one is not shown again once seen.
    /// </summary>
    public void HideTutorial(TutorialPhase phase)
    {
        tutorialPanels[(int)phase].SetActive(false);
        if (phase == TutorialPhase.General)
        {
            GameController.showTutorial = false;
            PlayerPrefs.SetInt("showTutorial", 0);
        }
    }

    /// <summary>
    /// Places one of the pick-ups where the enemy died.
    /// </summary>
    void HandleonGeneratePowerUp(Transform place)
    {
        GameObject powerUp = Instantiate(powerUpPrefabs[Random.Range(0, powerUpPrefabs.Length)]);
        powerUp.transform.position = place.position;
    }

    void OnDestroy()
    {
        onGeneratePowerUp -= HandleonGeneratePowerUp;
    }
}
