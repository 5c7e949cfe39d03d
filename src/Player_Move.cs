using UnityEngine;
using System.Collections;

/// <summary>
/// The player: runs right, jumps, collects coins and ammo, shoots or strikes, and takes the enemies' damage.
/// </summary>
public class Player_Move : MonoBehaviour
{

    /// <summary>
    /// The running speed, in units per second.
    /// </summary>
    [SerializeField]
    private float speed = 8f;

    [SerializeField]
    private float jumpSpeed = 10f;

    /// <summary>
    /// The full life of the player.
    /// </summary>
    [SerializeField]
    private float life = 100f;

    /// <summary>
    /// The bullets that an Ammo pick-up gives.
    /// </summary>
    [SerializeField]
    private int bulletsPerAmmo = 10;

    /// <summary>
    /// The time between shots or strikes, in seconds.
    /// </summary>
    [SerializeField]
    private float timeBetweenAttacks = 0.5f;

    /// <summary>
    /// How long the power-up keeps the player invulnerable, in seconds.
    /// </summary>
    [SerializeField]
    private float powerUpTime = 5f;

    [SerializeField]
    private GameObject projectilePrefab;

    [SerializeField]
    internal PlayerMeleeProperties playerMeleeProperties;

    /// <summary>
    /// While true, nothing takes the player's life, and enemies that touch the player die.
    /// </summary>
    public static bool invulnerability;

    /// <summary>
    /// The tags of the coins, in the order of the HUD's coin sprites.
    /// </summary>
    private static readonly string[] coinTags = { "CoinYellow", "CoinBlue", "CoinRed" };

    private float playerLife;

    private int bullets;

    private bool readyForShooting;

    private Rigidbody playerRigidbody;

    private float startPosition;

    #region Events

    public delegate void DistanceChanged(float currentDistance);
    public static event DistanceChanged onDistanceChanged;

    public delegate void CoinCollect(int coinType);
    public static event CoinCollect onCoinCollect;

    public delegate void HealthChange(float value);
    public static event HealthChange onHealthChange;

    public delegate void ReadyForShooting(bool value);
    public static event ReadyForShooting onReadyForShooting;

    public delegate void EnemyDeath();
    public static event EnemyDeath onEnemyDeath;

    public static void TriggerDistanceChangedEvent(float currentDistance)
    {
        if (onDistanceChanged != null)
        {
            onDistanceChanged(currentDistance);
        }
    }

    public static void TriggerCoinCollectEvent(int coinType)
    {
        if (onCoinCollect != null)
        {
            onCoinCollect(coinType);
        }
    }

    /// <summary>
    /// The value is the part of the full life that is left, from 0 to 1.
    /// </summary>
    public static void TriggerHealthChangeEvent(float value)
    {
        if (onHealthChange != null)
        {
            onHealthChange(value);
        }
    }

    public static void TriggerReadyForShootingEvent(bool value)
    {
        if (onReadyForShooting != null)
        {
            onReadyForShooting(value);
        }
    }

    /// <summary>
    /// GenericEnemy calls this when it dies.
    /// </summary>
    public static void TriggerEnemyDeathEvent()
    {
        if (onEnemyDeath != null)
        {
            onEnemyDeath();
        }
    }

    #endregion

    void Start()
    {
        playerRigidbody = GetComponent<Rigidbody>();
        startPosition = transform.position.x;
        playerLife = life;
        bullets = 0;
        readyForShooting = true;
        invulnerability = false;
    }

    /// <summary>
    /// Runs right while the game is neither over nor paused.
    /// </summary>
    void Update()
    {
        if (!LevelController.gameOver && !LevelController.pause)
        {
            transform.position = transform.position + Vector3.right * speed * Time.deltaTime;
            TriggerDistanceChangedEvent(transform.position.x - startPosition);
        }
    }

    /// <summary>
    /// Jumps when on the ground, where the player has no vertical velocity.
    /// </summary>
    public void JumpButton()
    {
        if (playerRigidbody.velocity.y == 0)
        {
            playerRigidbody.velocity = new Vector3(playerRigidbody.velocity.x, jumpSpeed, playerRigidbody.velocity.z);
        }
    }

    /// <summary>
    /// Fires a bullet while bullets last, else strikes with the melee collider. The next attack
    /// waits for timeBetweenAttacks.
    /// </summary>
    public void PlayerShoot()
    {
        if (!readyForShooting)
            return;

        if (bullets > 0)
        {
            bullets--;
            GameObject bullet = Instantiate(projectilePrefab);
            bullet.tag = "PlayerBullet";
            bullet.transform.position = transform.position;
            bullet.GetComponent<GenericProjectile>().direction = Vector3.right;

            InGameController.TriggerChangeNumberOfBulletsEvent(bullets);
            if (bullets == 0)
            {
                InGameController.TriggerRemovePowerupEvent(PowerUps.Ammo);
                InGameController.TriggerChangeShootSymbolEvent(false);
            }
        }
        else
        {
            playerMeleeProperties.meleeCollider.gameObject.SetActive(true);
        }

        StartCoroutine(ReloadingAttack());
    }

    private IEnumerator ReloadingAttack()
    {
        readyForShooting = false;
        TriggerReadyForShootingEvent(false);

        float coolDown = 0;
        while (coolDown < timeBetweenAttacks)
        {
            coolDown += Time.deltaTime;
            yield return null;
        }

        // The strike ends when the next attack is allowed.
        playerMeleeProperties.meleeCollider.gameObject.SetActive(false);
        readyForShooting = true;
        TriggerReadyForShootingEvent(true);
    }

    /// <summary>
    /// Makes the player invulnerable for powerUpTime.
    /// </summary>
    public void ActivatePowerUp()
    {
        StartCoroutine(Invulnerable());
    }

    private IEnumerator Invulnerable()
    {
        invulnerability = true;

        float time = 0;
        while (time < powerUpTime)
        {
            time += Time.deltaTime;
            yield return null;
        }

        invulnerability = false;
    }

    void OnTriggerEnter(Collider col)
    {
        int coinType = System.Array.IndexOf(coinTags, col.tag);
        if (coinType >= 0)
        {
            LevelController.coinsPerLevel++;
            col.gameObject.SetActive(false);
            TriggerCoinCollectEvent(coinType);
        }

        PowerUpScript powerUp = col.GetComponent<PowerUpScript>();
        if (powerUp != null && powerUp.powerUpType == PowerUps.Ammo)
        {
            col.gameObject.SetActive(false);
            bullets += bulletsPerAmmo;
            InGameController.TriggerShowPickedUpPowerupEvent(PowerUps.Ammo);
            InGameController.TriggerChangeNumberOfBulletsEvent(bullets);
            InGameController.TriggerChangeShootSymbolEvent(true);
        }

        MeleeDamage meleeDamage = col.GetComponent<MeleeDamage>();
        if (meleeDamage != null)
        {
            TakeDamage(meleeDamage.damage);
        }

        // An enemy's touch costs its damageOnTouch once.
        GenericEnemy enemy = col.GetComponent<GenericEnemy>();
        if (enemy != null && !enemy.iGaveDamageOnTouch)
        {
            enemy.iGaveDamageOnTouch = true;
            TakeDamage(enemy.enemyProperties.damageOnTouch);
        }

        if (col.tag == "EnemyBullet")
        {
            TakeDamage(col.GetComponent<GenericProjectile>().damage);
            col.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// No life left ends the game.
    /// </summary>
    private void TakeDamage(float damage)
    {
        if (invulnerability)
            return;

        playerLife -= damage;
        TriggerHealthChangeEvent(Mathf.Max(playerLife, 0) / life);

        if (playerLife <= 0)
        {
            LevelController.gameOver = true;
        }
    }
}

/// <summary>
/// To help to store melee properties of the player
/// </summary>
[System.Serializable]
public class PlayerMeleeProperties
{
    /// <summary>
    /// The damage of the player's strike.
    /// </summary>
    [SerializeField]
    internal float damageMelee = 25f;

    /// <summary>
    /// The collider, tagged PlayerMelee, that a strike turns on.
    /// </summary>
    [SerializeField]
    internal Collider meleeCollider;
}
