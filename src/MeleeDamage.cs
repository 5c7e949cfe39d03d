using UnityEngine;

/// <summary>
/// The damage of the melee weapon of the enemy
/// </summary>
public class MeleeDamage : MonoBehaviour {

    /// <summary>
    /// The melee damage of the enemy.
    /// </summary>
    internal float damage;


    /// <summary>
    /// This must be assigned in the inspector, because Start reads from it.
    /// </summary>
    [SerializeField]
    private GenericEnemy genericEnemy;
    

    // Use this for initialization
    void Start () {

        damage = genericEnemy.meleeProperties.meleeAttackDamage;
        // Non-deathOnTouch enemies start with this hidden, and the melee event turns it on later.
        if (!genericEnemy.enemyProperties.deathOnTouch)
        {
            gameObject.SetActive(false);
        }
		
	}
}
