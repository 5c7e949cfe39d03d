using UnityEngine;
using System.Collections;

/// <summary>
/// All the enemies.
/// </summary>
public class GenericEnemy : MonoBehaviour {

    /// <summary>
    /// public properties of the enemy including life, speed etc.
    /// </summary>
    [SerializeField]
    internal EnemyProperties enemyProperties;

    /// <summary>
    /// Properties of the melee attacks, range, damage etc.
    /// </summary>
    [SerializeField]
    internal MeleeProperties meleeProperties;

    /// <summary>
    /// the life of the enemy
    /// </summary>
	private float enemyLife;

    /// <summary>
    /// the player GameObject Transform
    /// </summary>
    internal Transform target;

    /// <summary>
    /// the animator that the enemy use in order to make different animations, like walk, shoot, melee etc.
    /// </summary>
    [SerializeField]
    internal Animator enemyAnimator;

    /// <summary>
    /// the render of the enemy, normally is a SkinnedMeshRender
    /// </summary>
    [SerializeField]
    private Renderer[] enemyMesh;

    /// <summary>
    /// The sound of the enemy death.
    /// </summary>
    [SerializeField]
    private AudioClip deathSound;

    /// <summary>
    /// The corresponding effect of the enemy death, using Particle System.
    /// </summary>
    [SerializeField]
    private DeathEffectsEnemy deathEffect;


    /// <summary>
    /// AudioSource of the enemy.
    /// </summary>
    private AudioSource audioSource;

    /// <summary>
    /// We use this boolean to set the death of the enemy and other things.
    /// </summary>
    internal bool death;
    
    private float initialLife;

    /// <summary>
    /// Boolean to start the melee animation.
    /// </summary>
    private bool readyForMeele;
    /// <summary>
    /// Private float to calculate the time until enemy can make a melee attack.
    /// </summary>
    private float coolDownMeele;

    /// <summary>
    /// If enemy was activated
    /// </summary>
    private bool enemyWasActivated;


    /// <summary>
    /// The Rigidbody of the enemy, to move the enemy.
    /// </summary>
    private Rigidbody enemyRigidbody;

    /// <summary>
    /// To know when an enemy touched the player.
    /// </summary>
    internal bool iGaveDamageOnTouch;

    /// <summary>
    /// The order matters: target and initialLife must be set before SetTheEnemy, which passes
    /// target to the weapon.
    /// </summary>
    public virtual void Start()
    {
        enemyWasActivated = false;
        // The animator stays off until the player comes within distanceToActivateEnemy, and Update
        // gives no commands while it is off.
        enemyAnimator.enabled = false;

        // These handlers are removed again in OnDestroy.
        onEnemyShoot += StartShooting;
        onEnemyMelee += ActivateMeleeColliders;

        target = LevelController.current.GetPlayerObject().transform;
        LevelController.enemyList.Add(this);

        initialLife = enemyProperties.life;

        enemyRigidbody = transform.GetComponent<Rigidbody>();
        // A very large mass keeps collisions with the player from pushing the enemy around.
        enemyRigidbody.mass = 10000f;

        readyForMeele = true;

        audioSource = transform.GetComponent<AudioSource>();
        SetTheEnemy();
    }

    /// <summary>
    /// Enemies with deathOnTouch keep their inspector melee and touch values. Other enemies of
    /// level 1, 2 or 3 take these values from the shared EnemiesProps, and any other level keeps
    /// its own.
    /// </summary>
    public virtual void SetTheEnemy()
    {

        EnemiesProps enemyProp = LevelController.current.GetEnemiesProp();

		if (!enemyProperties.deathOnTouch)
			{
            if (enemyProperties.enemyLevel == 1)
            {
                meleeProperties.meleeAttackDamage = enemyProp.damageEnemiesLevel1;
                meleeProperties.meleeAttackDistance = enemyProp.rangeEnemiesLevel1;
                meleeProperties.timeBetweenMeleeAttacks = enemyProp.reloadingEnemiesLevel1;
                enemyProperties.damageOnTouch = enemyProp.damageOnTouchEnemiesLevel1;
            }
            else if (enemyProperties.enemyLevel == 2)
            {
                meleeProperties.meleeAttackDamage = enemyProp.damageEnemiesLevel2;
                meleeProperties.meleeAttackDistance = enemyProp.rangeEnemiesLevel2;
                meleeProperties.timeBetweenMeleeAttacks = enemyProp.reloadingEnemiesLevel2;
                enemyProperties.damageOnTouch = enemyProp.damageOnTouchEnemiesLevel2;
            }
            else if (enemyProperties.enemyLevel == 3)
            {
                meleeProperties.meleeAttackDamage = enemyProp.damageEnemiesLevel3;
                meleeProperties.meleeAttackDistance = enemyProp.rangeEnemiesLevel3;
                meleeProperties.timeBetweenMeleeAttacks = enemyProp.reloadingEnemiesLevel3;
                enemyProperties.damageOnTouch = enemyProp.damageOnTouchEnemiesLevel3;
            }
        }

        // Life and death are reset here, so calling this again revives and fully heals the enemy.
        enemyLife = enemyProperties.life;


        death = false;

        // The weapon is optional; enemies without one skip weapon setup.
        if (enemyProperties.weaponEquipped.weaponProperties != null)
            enemyProperties.weaponEquipped.weaponProperties.SettingsUpWeapon(target);


        // Each melee collider must have at least one child. Its first child is moved up to the
        // collider's parent, so a second call would move the next child.
        for (int i = 0; i < meleeProperties.meleeColliders.Length; i++)
        {
            meleeProperties.meleeColliders[i].transform.GetChild(0).SetParent(meleeProperties.meleeColliders[i].transform.parent);

        }
    }

    /// <summary>
    /// This function is for to calculate the life every time a new enemy is generated
    /// </summary>
    /// <param name="levelEnemy"></param>
    /// <returns>the life for this enemy point to the level</returns>
    private float CalculateLife(int levelEnemy)
    {
        return (initialLife + 10 * (levelEnemy - 1));
    }

    /// <summary>
    /// This function is for to hit the enemy
    /// </summary>
    /// <param name="value"></param>
    public virtual void HitEnemy(float value)
    {
        // This guard stops repeated hits after death, so score, power-up and effects happen only
        // once even when several triggers land in the same frame.
        if (enemyLife <= 0)
            return;

        // Damage is not clamped: a negative value raises life, and overkill drives it below zero.
        enemyLife -= value;

        if (enemyLife <= 0)
        {
            KillEnemy();
        }

    }

    /// <summary>
    /// When the life is 0 the enemy is killed .
    /// </summary>
    private void KillEnemy()
    {
       

        death = true;

		// The power-up is spawned at this transform before the object is destroyed.
		LevelController.TriggerGeneratePowerUpEvent(transform);


        if (deathSound != null)
        {

            // The clip plays from its own object, so destroying the enemy doesn't cut it off.
            AudioSource.PlayClipAtPoint(deathSound, transform.position);
        }



        SetEnemyToKilled();

        // The melee colliders are turned off so they deal no damage in the time left before
        // destruction.
        for (int i = 0; i < meleeProperties.meleeColliders.Length; i++)
        {
            meleeProperties.meleeColliders[i].gameObject.SetActive(false);
        }

        GameObject deathEffectObj = PoolingController.current.GetDeathEffectObject(deathEffect);

        // The pool may return null, and then no death effect is shown. Otherwise the effect
        // appears 3 units above the enemy, unrotated.
        if (deathEffectObj != null)
        {
            deathEffectObj.transform.position = transform.position + new Vector3(0, 3, 0);
            deathEffectObj.transform.eulerAngles = Vector3.zero;
            deathEffectObj.SetActive(true);
        }

       


		if(enemyProperties.weaponEquipped.weaponProperties != null)
        enemyProperties.weaponEquipped.weaponProperties.StopShooting();

        // The score adds to a static per-level total.
        LevelController.scorePerLevel += enemyProperties.score;
        


        Player_Move.TriggerEnemyDeathEvent();

        // Destroy takes effect at the end of the frame; triggers that arrive before then are
        // stopped by the life check in HitEnemy.
        DisableEnemy();
    }

    


    /// <summary>
    /// Update calls this every frame for enemies left behind and after game over, so removing an
    /// enemy that is already gone must be harmless.
    /// </summary>
    private void SetEnemyToKilled()
    {
        LevelController.enemyList.Remove(this);
    }
    private void DisableEnemy()
    {
        Destroy(this.gameObject);

    }

    /// <summary>
    /// The melee attack of the enemy.
    /// </summary>
    /// <param name="distToTarget"></param>
    public virtual void MeeleAttack(float distToTarget)
    {
        // The gate closes here and reopens only when ReloadingMeele finishes; distToTarget is not
        // used.
        if (!ReadyForMeele())
            return;

        readyForMeele = false;
        StartMeele();

    }

    /// <summary>
    /// Checking if the melee ready to fire
    /// </summary>
    /// <returns>If enemy is ready to attack</returns>
    private bool ReadyForMeele()
    {
        return readyForMeele;
    }

    /// <summary>
    /// The animation playing and the cooldown for the melee attack
    /// </summary>
    private void StartMeele()
    {
        // The int overload excludes the upper bound, so with meleeAttackNumber 3 the animator gets
        // 1, 2 or 3.
        enemyAnimator.SetFloat("melee", Random.Range(1, meleeProperties.meleeAttackNumber + 1));
        StartCoroutine(ReloadingMeele());

    }



    /// <summary>
    /// This is to activate the collider of weapon, called with an event on the melee animation.
    /// </summary>
    private void ActivateMeleeColliders()
    {
        // This is raised through onEnemyMelee. Nothing in this class turns the colliders off again
        // except KillEnemy.
        for (int i = 0; i < meleeProperties.meleeColliders.Length; i++)
        {
            meleeProperties.meleeColliders[i].gameObject.SetActive(true);
        }
    }



    /// <summary>
    /// For the cooldown to the next melee attack, only is going to start when the first melee was finished.
    /// </summary>
    /// <returns></returns>
    private IEnumerator ReloadingMeele()
    {
        // The cooldown counts from the start of the attack. With timeBetweenMeleeAttacks 3, the
        // next melee is allowed about 3 seconds after this one began.
        while (coolDownMeele < meleeProperties.timeBetweenMeleeAttacks)
        {
            coolDownMeele += Time.deltaTime;
            yield return null;
        }

        // This resets before the gate reopens, so the next cooldown starts from zero.
        coolDownMeele = 0;
        readyForMeele = true;
    }

    /// <summary>
    /// The shoot of the enemy
    /// </summary>
    /// <param name="distToTarget"></param>
    public virtual void Shoot(float distToTarget)
    {
        // Only deathOnTouch enemies fire directly here; the rest fire when the shoot animation
        // raises onEnemyShoot. The shoot flag is set whenever the player is in weapon range, even
        // without a weapon.
        if (enemyProperties.weaponEquipped.weaponRange >= distToTarget)
        {
            if (enemyProperties.weaponEquipped.weaponProperties != null)
            {
                if (enemyProperties.weaponEquipped.weaponProperties.ReadyForShooting() && enemyProperties.deathOnTouch)
                {
                    StartShooting();
                }

            }

            if (enemyAnimator != null)
                enemyAnimator.SetBool("shoot", true);
        }
    }

    private void StartShooting()
    {
        // weaponProperties must not be null, so any enemy whose animation raises onEnemyShoot
        // needs a weapon equipped.
        enemyProperties.weaponEquipped.weaponProperties.FireWeapon();

    }

    private void Walking()
    {
        if (enemyAnimator != null)
            enemyAnimator.SetBool("walk", true);

        // The enemy always walks toward negative x. The y and z velocity are kept so gravity still
        // acts.
        enemyRigidbody.velocity = new Vector3(-enemyProperties.enemyWalkSpeed, enemyRigidbody.velocity.y, enemyRigidbody.velocity.z);
    }

    public virtual void Update()
    {

        //this is for untage the objects behind of the player
        if (!LevelController.gameOver)
        {
            // Enemies more than 3 units behind the player are dropped from enemyList each frame
            // but not destroyed. For example, enemy x 7 and player x 10 give -3, which is dropped.
            if (transform.position.x - target.position.x > -3)
            {
                // This is positive when the enemy is ahead of the player. It can go down to -3,
                // which still counts as melee range.
                float distToTarget = transform.position.x - target.position.x;

                //If enemy not activate then activate it.
                if (!enemyWasActivated && distToTarget < enemyProperties.distanceToActivateEnemy)
                {
                    enemyWasActivated = true;
                    enemyAnimator.enabled = true;
                }

                //give the commands to the enemy if the animator is enabled.
                if (enemyAnimator.enabled)
                {
                    // eneimgy can walk and shoot
                    if (enemyProperties.canWalk && enemyProperties.canShoot)
                    {
                        //see if the enemy need to walk
                        if (distToTarget <= enemyProperties.distanceToEnemyWalk
                            && enemyProperties.weaponEquipped.weaponRange < distToTarget
                            && meleeProperties.meleeAttackDistance < distToTarget
                            )
                        {
                            // With the defaults walk 20, weapon 15 and melee 3, a distance of 18
                            // walks, 10 shoots and 2 melees. A distance of 25 does nothing and
                            // leaves the velocity as it was.
                            Walking();
                        }
                        else if (enemyProperties.weaponEquipped.weaponRange >= distToTarget
                            && meleeProperties.meleeAttackDistance < distToTarget)
                        {

                            Shoot(distToTarget);
                            // Shooting and melee stop the enemy completely, including its vertical
                            // velocity.
                            enemyRigidbody.velocity = Vector3.zero;

                            if (enemyAnimator != null)
                                enemyAnimator.SetBool("walk", false);
                        }
                        else if (meleeProperties.meleeAttackDistance >= distToTarget)
                        {
                            if (enemyAnimator != null)
                                enemyAnimator.SetBool("walk", false);

                            enemyRigidbody.velocity = Vector3.zero;
                            MeeleAttack(distToTarget);
                        }
                    }
                    else if (enemyProperties.canWalk && !enemyProperties.canShoot)
                    {
                        //see if the enemy need to walk
                        if (distToTarget <= enemyProperties.distanceToEnemyWalk
                            && meleeProperties.meleeAttackDistance < distToTarget
                            )
                        {
                            Walking();
                        }
                        else if (meleeProperties.meleeAttackDistance >= distToTarget)
                        {
                            if (enemyAnimator != null)
                                enemyAnimator.SetBool("walk", false);

                            enemyRigidbody.velocity = Vector3.zero;
                            MeeleAttack(distToTarget);
                        }
                    }
                    else if (!enemyProperties.canWalk && enemyProperties.canShoot)
                    {
                        //see if the enemy need to shoot
                        if (enemyProperties.weaponEquipped.weaponRange >= distToTarget
                            && meleeProperties.meleeAttackDistance < distToTarget)
                        {

                            Shoot(distToTarget);
                            enemyRigidbody.velocity = Vector3.zero;
                            if (enemyAnimator != null)
                                enemyAnimator.SetBool("walk", false);
                        }
                        else if (meleeProperties.meleeAttackDistance >= distToTarget)
                        {
                            if (enemyAnimator != null)
                                enemyAnimator.SetBool("walk", false);
                            enemyRigidbody.velocity = Vector3.zero;
                            MeeleAttack(distToTarget);
                        }
                    }
                    else
                    {
                        // Enemies that can neither walk nor shoot act only inside melee range.
                        if (meleeProperties.meleeAttackDistance >= distToTarget)
                        {
                            enemyAnimator.SetBool("walk", false);
                            enemyRigidbody.velocity = Vector3.zero;
                            MeeleAttack(distToTarget);
                        }
                    }
                }
            }
            else
            {
                SetEnemyToKilled();
            }
        }
        else
        {
            // After game over, every enemy keeps removing itself from enemyList but is not
            // destroyed.
            SetEnemyToKilled();
        }
        
    }


    public virtual void OnTriggerEnter(Collider col)
    {
        // Player bullets deal their damage and show their impact effect if the pool returns one.
        // They are then deactivated rather than destroyed.
        if (col.tag == "PlayerBullet")
        {
            HitEnemy(col.gameObject.GetComponent<GenericProjectile>().damage);

            GameObject effectObj =  PoolingController.current.GetEffectObject(col.gameObject.GetComponent<GenericProjectile>().effect);

            if(effectObj != null)
            {
                effectObj.transform.position = col.transform.position;
                effectObj.transform.eulerAngles = col.transform.eulerAngles;
                effectObj.SetActive(true);
            }


            col.gameObject.SetActive(false);
        }

        if (col.tag == "PlayerMelee")
        {
            // The melee collider's root object must carry Player_Move.
            HitEnemy(col.gameObject.transform.root.GetComponent<Player_Move>().playerMeleeProperties.damageMelee);
        }

        // Damage equal to the full configured life kills a deathOnTouch enemy on contact with the
        // player.
        if (enemyProperties.deathOnTouch && col.tag == "Player")
            HitEnemy(enemyProperties.life);

        if (col.tag == "Player" && Player_Move.invulnerability)
        {
            // Double the configured life kills on contact. If the previous check also applied,
            // HitEnemy's guard ignores this second hit.
            HitEnemy(enemyProperties.life*2);
        }

		if (col.tag == "CoinYellow" || col.tag == "CoinBlue" || col.tag == "CoinRed") 
		{
			// Coins touched by an enemy are deactivated.
			col.gameObject.SetActive (false);
		}

    }



    /// <summary>
    /// This matches the subscriptions made in Start.
    /// </summary>
    public virtual void OnDestroy()
    {
        onEnemyShoot -= StartShooting;
        onEnemyMelee -= ActivateMeleeColliders;
    }


    public delegate void EnemyMelee();
    public event EnemyMelee onEnemyMelee;
    /// <summary>
    /// EventAnimatorController.StartShoot calls this.
    /// </summary>
    public void TriggerEnemyShootEvent()
    {
        if (onEnemyShoot != null)
        {
            onEnemyShoot();
        }
    }

    public delegate void EnemyShoot();
    public event EnemyShoot onEnemyShoot;
    /// <summary>
    /// EventAnimatorController.ResetMeleeAttack calls this.
    /// </summary>
    public void TriggerEnemyMeleeEvent()
    {
        if (onEnemyMelee != null)
        {
            onEnemyMelee();
        }
    }

    public Transform GetTransform()
    {
        return transform;
    }

}

/// <summary>
/// The  properties to the enemies
/// </summary>
[System.Serializable]
public class EnemyProperties
{

    /// <summary>
    /// Weapon of the enemy, which type of weapon he used.
    /// </summary>
    [SerializeField]
    internal WeaponEquipped weaponEquipped;


    /// <summary>
    /// If the enemy can walk
    /// </summary>
    [SerializeField]
    internal bool canWalk;
    /// <summary>
    /// If the enemy can shoot.
    /// </summary>
    [SerializeField]
    internal bool canShoot;

    /// <summary>
    /// If the enemy dies when it touches the player
    /// </summary>
    [SerializeField]
    internal bool deathOnTouch;


    /// <summary>
    /// The enemy life.
    /// </summary>
    [SerializeField]
    internal float life = 100f;
    /// <summary>
    /// The enemy walk speed
    /// </summary>
    [SerializeField]
    internal float enemyWalkSpeed = 5f;
    /// <summary>
    /// When the enemy walks
    /// </summary>
    [SerializeField]
    internal float distanceToEnemyWalk = 20f;


    /// <summary>
    /// When the enemy begin to interact with player
    /// </summary>
    [SerializeField]
    internal float distanceToActivateEnemy = 30f;

    /// <summary>
    /// The score when the enemy dies
    /// </summary>
    [SerializeField]
    internal int score = 10;

    /// <summary>
    /// The level to the enemy
    /// </summary>
    [SerializeField]
    internal int enemyLevel = 1;


    /// <summary>
    /// The damega on touch of the enemy
    /// </summary>
    [SerializeField]
    internal float damageOnTouch = 15f;
}


/// <summary>
/// This class help to store the weaponEquipped thta the enemy is equiped.
/// </summary>
[System.Serializable]
public class WeaponEquipped
{
    /// <summary>
    /// The properties to the weapon
    /// </summary>
    [SerializeField]
    internal WeaponProperties weaponProperties;

    /// <summary>
    /// Range of the weapon
    /// </summary>
    [SerializeField]
    internal float weaponRange = 15f;

}

/// <summary>
/// To help to store melee properties of the enemy
/// </summary>
[System.Serializable]
public class MeleeProperties
{
    /// <summary>
    /// The number of melees attacks
    /// </summary>
    [SerializeField]
    internal int meleeAttackNumber;
    /// <summary>
    /// The melees colliders
    /// </summary>
    [SerializeField]
    internal Collider[] meleeColliders;

    /// <summary>
    /// When the melee start to atack to target
    /// </summary>
    [SerializeField]
    internal float meleeAttackDistance = 3f;
    /// <summary>
    /// The damage cause by the melees
    /// </summary>
    [SerializeField]
    internal float meleeAttackDamage = 5f;
    /// <summary>
    /// The time who pass between melees
    /// </summary>
    [SerializeField]
    internal float timeBetweenMeleeAttacks = 3f;
}
