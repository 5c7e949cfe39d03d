using UnityEngine;

/// <summary>
/// Shared per-level tuning read by GenericEnemy.SetTheEnemy. Only enemies without deathOnTouch and
/// of level 1, 2 or 3 take these values. They overwrite melee damage, melee attack distance, melee
/// cooldown in seconds and touch damage.
/// </summary>
public class EnemiesProps : MonoBehaviour {

    /// <summary>
    /// The damage enemies to level 1 enemy
    /// </summary>
    public float damageEnemiesLevel1;
    /// <summary>
    /// The range enemies level 1 enemy
    /// </summary>
    public float rangeEnemiesLevel1;
    /// <summary>
    /// The reloading enemies to level 1 enemy
    /// </summary>
    public float reloadingEnemiesLevel1;
    /// <summary>
    /// The damage on touch enemies to level 1 enemy
    /// </summary>
    public float damageOnTouchEnemiesLevel1;


    /// <summary>
    /// The damage enemies to level 2 enemy
    /// </summary>
    public float damageEnemiesLevel2;
    /// <summary>
    /// The range enemies level 2 enemy
    /// </summary>
    public float rangeEnemiesLevel2;
    /// <summary>
    /// The reloading enemies to level 2 enemy
    /// </summary>
    public float reloadingEnemiesLevel2;
    /// <summary>
    /// The damage on touch enemies to level 2 enemy
    /// </summary>
    public float damageOnTouchEnemiesLevel2;

    /// <summary>
    /// The damage enemies to level 3 enemy
    /// </summary>
    public float damageEnemiesLevel3;
    /// <summary>
    /// The range enemies level 3 enemy
    /// </summary>
    public float rangeEnemiesLevel3;
    /// <summary>
    /// The reloading enemies to level 3 enemy
    /// </summary>
    public float reloadingEnemiesLevel3;
    /// <summary>
    /// The damage on touch enemies to level 3 enemy
    /// </summary>
    public float damageOnTouchEnemiesLevel3;

}
