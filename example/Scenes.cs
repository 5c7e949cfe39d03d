// The host's part that Unity's scene files hold: builds the menu and level scenes from the game's own
// classes and sets their fields as the inspector would. Art is blank placeholders. The tests build
// their scenes here too.
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// The menu scene: the GameController and the main menu with its loading bar.
    /// </summary>
    public static MainMenuController Menu(bool deleteData = false)
    {
        GameObject menuObject = new GameObject("MainMenu");
        MainMenuController menu = menuObject.AddComponent<MainMenuController>();
        // The object under PlayButton is stored in a field with this name as it stands; the Slider
        // that Program reads while loading sits on a child of LoadingBar.
        menu.astaSaDispara = Child("PlayButton", menuObject.transform);
        menu.sliderUI = Child("LoadingBar", menuObject.transform);
        // The loading bar's root starts hidden, so the Slider below lives under an inactive object
        // until the menu shows it.
        menu.sliderUI.SetActive(false);
        menu.loadingBar = UI<Slider>("Slider", menu.sliderUI.transform);

        // The scene sets the fields before Awake.
        GameObject controllerObject = new GameObject("GameController");
        // Adding the component while its object is inactive holds back its Awake until
        // SetActive(true) below, by which time mainMenuController and deleteData are already
        // written.
        controllerObject.SetActive(false);
        GameController controller = controllerObject.AddComponent<GameController>();
        controller.mainMenuController = menu;
        controller.deleteData = deleteData;
        controllerObject.SetActive(true);
        return menu;
    }

    /// <summary>
    /// The level scene with its player and HUD, and no coins or enemies yet.
    /// </summary>
    public static LevelScene Level()
    {
        LevelScene level = new LevelScene();
        GameObject levelObject = new GameObject("Level");
        // LevelController's Awake runs on adding and resets the run's statics and enemy list; the
        // fields wired below are first read in Start, which the next Engine.Frame runs.
        level.controller = levelObject.AddComponent<LevelController>();
        level.props = levelObject.AddComponent<EnemiesProps>();
        // Stats for enemy levels 1 to 3; each step raises damage and touch damage and shortens
        // reloading, so AddEnemy's enemyLevel argument picks a row here.
        level.props.damageEnemiesLevel1 = 5; level.props.rangeEnemiesLevel1 = 3; level.props.reloadingEnemiesLevel1 = 2; level.props.damageOnTouchEnemiesLevel1 = 10;
        level.props.damageEnemiesLevel2 = 10; level.props.rangeEnemiesLevel2 = 3.5f; level.props.reloadingEnemiesLevel2 = 1.5f; level.props.damageOnTouchEnemiesLevel2 = 15;
        level.props.damageEnemiesLevel3 = 15; level.props.rangeEnemiesLevel3 = 4; level.props.reloadingEnemiesLevel3 = 1; level.props.damageOnTouchEnemiesLevel3 = 20;
        level.pool = levelObject.AddComponent<PoolingController>();
        // Each prefab array is indexed by its enum's value, so Explosion must stay at 0 for
        // DeathEffectsEnemy.Explosion and Sparks at 0 for ImpactEffects.Sparks.
        Wire(level.pool, "deathEffectPrefabs", new[] { Prefab("Explosion") }, "effectPrefabs", new[] { Prefab("Sparks") });

        level.bullet = Prefab("Bullet");
        // Engine.Overlap uses localScale as the collider box, so a bullet is a 0.5 cube.
        level.bullet.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
        level.bullet.AddComponent<Collider>();
        // A damage of 20 replaces the default of 10; enemy weapons fire this same prefab, so enemy
        // bullets also cost the player 20 life.
        Wire(level.bullet.AddComponent<GenericProjectile>(), "damage", 20f);
        GameObject ammo = Prefab("Ammo");
        ammo.AddComponent<Collider>();
        // powerUpType keeps its default Ammo; as the only entry in powerUpPrefabs, every enemy
        // that dies leaves one of these.
        ammo.AddComponent<PowerUpScript>();

        GameObject playerObject = new GameObject("Player") { tag = "Player" };
        // The Rigidbody makes Engine.Physics move the player with gravity onto the ground, and it
        // is what JumpButton reads and writes.
        playerObject.AddComponent<Rigidbody>();
        playerObject.AddComponent<Collider>();
        level.player = playerObject.AddComponent<Player_Move>();
        // The strike box reaches 1.5 ahead of the player, with size 3 by 2 by 1; sharing the
        // player's root keeps Engine from pairing it with the player's own collider.
        GameObject melee = Child("Melee", playerObject.transform, new Vector3(1.5f, 0, 0), new Vector3(3, 2, 1));
        melee.tag = "PlayerMelee";
        // PlayerShoot turns this on for a strike and ReloadingAttack turns it off.
        melee.SetActive(false);
        // The nested path makes Engine.Set read playerMeleeProperties first and write
        // meleeCollider into that instance.
        Wire(level.player, "projectilePrefab", level.bullet, "playerMeleeProperties.meleeCollider", melee.AddComponent<Collider>());

        GameObject canvas = new GameObject("HUD");
        level.tutorial = Child("Tutorial", canvas.transform);
        level.tutorialClose = UI<Button>("Close", level.tutorial.transform);
        // The tutorial panel takes index 0 for TutorialPhase.General; LevelController.Start shows
        // it only while GameController.showTutorial is true.
        Wire(level.controller, "player", playerObject, "enemiesProps", level.props, "tutorialPanels", new[] { level.tutorial }, "powerUpPrefabs", new[] { ammo });

        GameObject chaser = new GameObject("PlayerChaser");
        level.chaser = chaser.AddComponent<PlayerChaser>();
        level.zoom = Child("Camera", chaser.transform, new Vector3(0, 3, -10), Vector3.one).AddComponent<Camera_Zoom>();
        level.zoom._camera = level.zoom.gameObject.AddComponent<Camera>();
        level.zoom._player = playerObject;
        level.zoom.speed = 2;

        level.hud = canvas.AddComponent<InGameController>();
        GameObject powerUpBar = Child("PowerUpBar", canvas.transform);
        level.slots = Child("Slots", powerUpBar.transform).transform;
        for (int i = 0; i < 9; i++)
        {
            Child("Slot" + i, level.slots);
        }
        level.powerUp = UI<Button>("PowerUpButton", powerUpBar.transform);
        level.powerUp.interactable = false;
        // The listener is added in code rather than wired, so a press calls hud.ActivatePowerUp.
        level.powerUp.onClick.AddListener(level.hud.ActivatePowerUp);
        level.fire = UI<Button>("FireButton", canvas.transform);
        level.fire.gameObject.AddComponent<Animator>();
        level.powerUps = Child("PowerUps", canvas.transform).transform;
        GameObject ammoIcon = Prefab("AmmoIcon");
        ammoIcon.AddComponent<PowerUpScript>();
        // LevelScene.Bullets reads the first child of the first icon under powerUps, so this Text
        // must stay the icon's first child.
        UI<Text>("Bullets", ammoIcon.transform);
        object ammoProp = new InGameController.PowerUpProp();
        // Wire writes through this reference, and the cast in the call below reads back the same
        // filled instance.
        Wire(ammoProp, "type", PowerUps.Ammo, "prefab", ammoIcon);
        Wire(level.hud,
            "distanceRunText", level.distance = UI<Text>("Distance", canvas.transform),
            "coinsText", level.coins = UI<Text>("Coins", canvas.transform),
            "coinImage", level.coinImage = UI<Image>("CoinImage", canvas.transform),
            "coinsSprite", new[] { Blank("CoinYellow"), Blank("CoinBlue"), Blank("CoinRed") },
            "lifeBar", level.lifeBar = UI<Image>("LifeBar", canvas.transform),
            "slotsHolder", level.slots,
            "numberOfCoinsToHavePowerUp", 18,
            "tutorialCloseButton", level.tutorialClose,
            "powerUpButton", level.powerUp,
            "jumpButton", level.jump = UI<Button>("JumpButton", canvas.transform),
            "fireButton", level.fire,
            "jumpSymbolImage", level.jumpSymbol = UI<Image>("JumpSymbol", canvas.transform),
            "jumpSprite", Blank("Jump"), "doubleJumpSprite", Blank("DoubleJump"),
            "shootSymbolImage", level.shootSymbol = UI<Image>("ShootSymbol", canvas.transform),
            "meleeIcon", Blank("Melee"), "shootingIcon", Blank("Shooting"),
            "powerUpImage", UI<Image>("PowerUpImage", powerUpBar.transform),
            "powerUpBatSprite", Blank("Bat"), "powerUpJokerSprite", Blank("Joker"),
            "powerUpProp", new[] { (InGameController.PowerUpProp)ammoProp },
            "powerUpsParent", level.powerUps);
        return level;
    }

    static GameObject Child(string name, Transform parent)
    {
        return Child(name, parent, Vector3.zero, Vector3.one);
    }

    /// <summary>
    /// localScale doubles as the collider box in Engine.Overlap, and it counts alone, with no
    /// parent scale applied.
    /// </summary>
    static GameObject Child(string name, Transform parent, Vector3 localPosition, Vector3 localScale)
    {
        GameObject child = new GameObject(name);
        // Parenting comes first so that the local position and scale set next are taken relative
        // to the parent.
        child.transform.SetParent(parent);
        child.transform.localPosition = localPosition;
        child.transform.localScale = localScale;
        return child;
    }

    static T UI<T>(string name, Transform parent) where T : Component, new()
    {
        return Child(name, parent).AddComponent<T>();
    }

    /// <summary>
    /// A prefab stays inactive, out of play; Instantiate hands back active copies.
    /// </summary>
    static GameObject Prefab(string name)
    {
        GameObject prefab = new GameObject(name);
        // While inactive the prefab and its children take no Start or Update, and Engine.Physics
        // skips their colliders, since both look only at active objects.
        prefab.SetActive(false);
        return prefab;
    }

    static Sprite Blank(string name)
    {
        return new Sprite { name = name };
    }

    /// <summary>
    /// Sets serialized fields as the inspector does, from pairs of field path and value.
    /// </summary>
    static void Wire(object target, params object[] fields)
    {
        // Arguments come in name and value pairs; an odd count fails at fields[i + 1], an unknown
        // name makes Engine.Set's First throw, and a value of the wrong type makes SetValue throw.
        for (int i = 0; i < fields.Length; i += 2)
        {
            Engine.Set(target, (string)fields[i], fields[i + 1]);
        }
    }

    /// <summary>
    /// The level's objects that the host and the tests look at.
    /// </summary>
    public class LevelScene
    {
        public LevelController controller;
        public EnemiesProps props;
        public PoolingController pool;
        public Player_Move player;
        public PlayerChaser chaser;
        public Camera_Zoom zoom;
        public InGameController hud;
        public GameObject bullet, tutorial;
        public Text distance, coins;
        public Image coinImage, lifeBar, jumpSymbol, shootSymbol;
        public Button tutorialClose, powerUp, jump, fire;
        public Transform slots, powerUps;

        /// <summary>
        /// The bullets that the HUD shows, or "-" when it shows none.
        /// </summary>
        public string Bullets()
        {
            // With no icon under powerUps it shows "-"; once an icon is there, the text of its
            // first child is returned.
            return powerUps.childCount > 0 ? powerUps.GetChild(0).GetChild(0).GetComponent<Text>().text : "-";
        }

        public GameObject AddCoin(float x, string tag)
        {
            // Name and tag are the same; the tag alone decides the coin type in
            // Player_Move.OnTriggerEnter. For example, a coin at x = 4 tagged CoinYellow counts as
            // type 0 once the player's box overlaps its unit box.
            GameObject coin = new GameObject(tag) { tag = tag };
            coin.transform.position = new Vector3(x, 0, 0);
            coin.AddComponent<Collider>();
            return coin;
        }

        /// <summary>
        /// An enemy with its melee collider and animation events, and a weapon when it can shoot.
        /// </summary>
        public T AddEnemy<T>(float x, int enemyLevel, bool canWalk, bool canShoot, bool deathOnTouch = false) where T : GenericEnemy, new()
        {
            GameObject enemyObject = new GameObject(typeof(T).Name);
            enemyObject.transform.position = new Vector3(x, 0, 0);
            enemyObject.AddComponent<Rigidbody>();
            enemyObject.AddComponent<Collider>();
            Animator animator = enemyObject.AddComponent<Animator>();
            T enemy = enemyObject.AddComponent<T>();
            // The animator is wired to both the event controller and the enemy, so the parameters
            // that Program.SendAnimationEvents reads are the ones the enemy sets.
            Wire(enemyObject.AddComponent<EventAnimatorController>(), "enemyAnimator", animator, "genericEnemy", enemy);

            // The melee box sits 1.5 to the enemy's left, facing the player, who runs right from
            // lower x.
            GameObject melee = Child("Melee", enemyObject.transform, new Vector3(-1.5f, 0, 0), new Vector3(3, 2, 1));
            Child("Trail", melee.transform);
            // Player_Move.OnTriggerEnter takes the damage from a MeleeDamage on the collider's own
            // object, so this component and the melee collider must share that object.
            Wire(melee.AddComponent<MeleeDamage>(), "genericEnemy", enemy);
            Wire(enemy, "enemyAnimator", animator, "deathSound", new AudioClip(),
                "meleeProperties.meleeColliders", new[] { melee.AddComponent<Collider>() },
                "meleeProperties.meleeAttackNumber", 3,
                "enemyProperties.enemyLevel", enemyLevel,
                "enemyProperties.canWalk", canWalk,
                "enemyProperties.canShoot", canShoot,
                "enemyProperties.deathOnTouch", deathOnTouch);
            if (canShoot)
            {
                WeaponProperties weapon = Child("Weapon", enemyObject.transform).AddComponent<WeaponProperties>();
                // The bullet field must be set first, as Level does; the weapon fires that prefab,
                // and FireWeapon tags each copy EnemyBullet.
                Wire(weapon, "projectilePrefab", bullet);
                Wire(enemy, "enemyProperties.weaponEquipped.weaponProperties", weapon);
            }
            return enemy;
        }
    }
}
