/*
 * Builds a fresh level scene per test with Scenes.Level and steps it with Engine.Frame, checking
 * the HUD, the player's run, jump, ammo and health, enemy activation, attack choice, level values
 * and death, and the chaser, camera zoom, lightmap record and effect pool. Many tests set
 * LevelController.pause first so the player stays at the origin while enemies sit at fixed
 * distances. Life bar readings show what each hit costs.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The level scene: the HUD, the player, the enemies and the parts they rest on.
/// </summary>
public class LevelTests
{
    readonly Scenes.LevelScene level;

    public LevelTests()
    {
        Engine.Clear();
        level = Scenes.Level();
    }

    /// <summary>
    /// Copies the level's bullet prefab and tags it to hit the player; a test can retag it
    /// PlayerBullet to aim it at enemies.
    /// </summary>
    GameObject EnemyBullet(Vector3 position)
    {
        GameObject bullet = Object.Instantiate(level.bullet);
        bullet.tag = "EnemyBullet";
        bullet.transform.position = position;
        return bullet;
    }

    [Fact]
    public void HudFillsThePowerUpSlotsWithCoinsAndShowsTheSymbols()
    {
        // Eighteen coins at x 2 to 19, the last one blue: the HUD image shows the last coin's
        // sprite and the slot at index 8 lights.
        for (int i = 0; i < 18; i++)
        {
            level.AddCoin(2 + i, i == 17 ? "CoinBlue" : "CoinYellow");
        }
        Engine.Frame(75);
        Assert.Equal("18", level.coins.text);
        Assert.Equal("CoinBlue", level.coinImage.sprite.name);
        Assert.True(level.powerUp.interactable);
        Assert.True(level.slots.GetChild(8).gameObject.activeSelf);

        // Pressing the power-up spends the bar: the button and the first slot go off and the
        // player becomes invulnerable.
        level.powerUp.Press();
        Assert.False(level.powerUp.interactable);
        Assert.False(level.slots.GetChild(0).gameObject.activeSelf);
        Assert.True(Player_Move.invulnerability);

        InGameController.TriggerChangeJumpSymbolEvent(true);
        Assert.Equal("DoubleJump", level.jumpSymbol.sprite.name);
    }

    [Fact]
    public void CoinsPastAFullBarOfFewerSlotsChargeNoMore()
    {
        // With the slot at index 8 removed, 21 coins fill the remaining slots and more, yet the
        // count reads 21 and the button stays usable.
        Object.DestroyImmediate(level.slots.GetChild(8).gameObject);
        for (int i = 0; i < 21; i++)
        {
            level.AddCoin(2 + i, "CoinYellow");
        }
        Engine.Frame(90);
        Assert.Equal("21", level.coins.text);
        Assert.True(level.powerUp.interactable);
    }

    [Fact]
    public void TutorialShowsUntilItsCloseButtonHidesItForGood()
    {
        GameController.showTutorial = true;
        Engine.Frame();
        Assert.True(level.tutorial.activeSelf);

        // Closing clears the static flag and saves 0 under showTutorial.
        level.tutorialClose.Press();
        Assert.False(level.tutorial.activeSelf);
        Assert.False(GameController.showTutorial);
        Assert.Equal(0, PlayerPrefs.GetInt("showTutorial", 1));
    }

    [Fact]
    public void PlayerRunsAndCollectsCoinsUnlessPaused()
    {
        // Fifteen frames carry the player past the coin at x 3 to a distance of 4, counting the
        // coin; paused, the distance stays at 4.
        GameObject coin = level.AddCoin(3, "CoinYellow");
        Engine.Frame(15);
        Assert.Equal("4", level.distance.text);
        Assert.Equal(1, LevelController.coinsPerLevel);
        Assert.False(coin.activeSelf);

        LevelController.pause = true;
        Engine.Frame(15);
        Assert.Equal("4", level.distance.text);
    }

    [Fact]
    public void PlayerJumpsOnlyFromTheGround()
    {
        Rigidbody body = level.player.GetComponent<Rigidbody>();
        // One frame lets the player land before the first press sets an upward velocity of 10.
        // Rising five frames later, a press changes nothing; after 90 frames it is back at y 0 and
        // can jump again.
        Engine.Frame();
        level.jump.Press();
        Assert.Equal(10, body.velocity.y);

        Engine.Frame(5);
        float rising = body.velocity.y;
        level.jump.Press();
        Assert.Equal(rising, body.velocity.y);

        Engine.Frame(90);
        Assert.Equal(0, level.player.transform.position.y);
        level.jump.Press();
        Assert.Equal(10, body.velocity.y);
    }

    [Fact]
    public void AmmoLetsThePlayerShootUntilItRunsOutThenStrike()
    {
        // Paused, the power-up generated at the player's position is collected in place, giving 10
        // bullets and the shooting symbol.
        LevelController.pause = true;
        LevelController.TriggerGeneratePowerUpEvent(level.player.transform);
        Engine.Frame();
        Assert.Equal("10", level.Bullets());
        Assert.Equal("Shooting", level.shootSymbol.sprite.name);

        // Sixteen frames between presses let each shot fire; after ten the counter shows a dash
        // and the symbol turns to melee.
        for (int shot = 0; shot < 10; shot++)
        {
            level.fire.Press();
            Engine.Frame(16);
        }
        Assert.Equal("PlayerBullet", GameObject.Find("Bullet").tag);
        Assert.Equal("-", level.Bullets());
        Assert.Equal("Melee", level.shootSymbol.sprite.name);

        GameObject melee = level.player.playerMeleeProperties.meleeCollider.gameObject;
        // With no ammo, fire turns the melee collider on and locks the button with its animator's
        // disable flag; sixteen frames later both are undone.
        level.fire.Press();
        Assert.True(melee.activeSelf);
        Assert.False(level.fire.interactable);
        Assert.True(level.fire.GetComponent<Animator>().GetBool("disable"));
        Engine.Frame(16);
        Assert.False(melee.activeSelf);
        Assert.True(level.fire.interactable);
    }

    [Fact]
    public void PlayerLosesHealthUnlessInvulnerableAndTheGameEndsAtNone()
    {
        LevelController.pause = true;
        // Moving the player away and back makes a fresh touch with the level-3 rhino at 0.5,
        // costing 0.2 of the bar, the same 20 the level-3 values give damageOnTouch.
        level.AddEnemy<RhinoMutant>(0.5f, 3, false, false);
        Engine.Frame();
        level.player.transform.position = new Vector3(-5, 0, 0);
        Engine.Frame();
        level.player.transform.position = Vector3.zero;
        Engine.Frame();
        Assert.Equal(0.8f, level.lifeBar.fillAmount);

        // While invulnerable, an enemy bullet is taken out at no cost; after 150 frames four
        // bullets at 0.2 each empty the bar and set gameOver.
        level.player.ActivatePowerUp();
        GameObject blocked = EnemyBullet(Vector3.zero);
        Engine.Frame();
        Assert.False(blocked.activeSelf);
        Assert.Equal(0.8f, level.lifeBar.fillAmount);

        Engine.Frame(150);
        for (int i = 0; i < 4; i++)
        {
            EnemyBullet(Vector3.zero);
        }
        Engine.Frame();
        Assert.Equal(0, level.lifeBar.fillAmount);
        Assert.True(LevelController.gameOver);
    }

    [Fact]
    public void EnemyWakesWithinItsActivationDistance()
    {
        LevelController.pause = true;
        // At 40 units away the enemy's animator stays off; moving the player to 15 cuts the gap to
        // 25 and turns it on.
        GenericEnemy enemy = level.AddEnemy<HumanoidMutant>(40, 1, true, false);
        Engine.Frame();
        Assert.False(enemy.enemyAnimator.enabled);

        level.player.transform.position = new Vector3(15, 0, 0);
        Engine.Frame();
        Assert.True(enemy.enemyAnimator.enabled);
    }

    /// <summary>
    /// A level-1 spider strikes at 2, inside its melee distance of 3, whatever else it can do. At
    /// 10 it shoots if it can, else walks, else idles; at 18 only walking reaches, at 25 nothing
    /// does. Walking sets x velocity to -5.
    /// </summary>
    [Theory]
    [InlineData(true, true, 18, "walk")]
    [InlineData(true, true, 10, "shoot")]
    [InlineData(true, true, 2, "melee")]
    [InlineData(true, true, 25, "")]
    [InlineData(true, false, 10, "walk")]
    [InlineData(true, false, 2, "melee")]
    [InlineData(false, true, 10, "shoot")]
    [InlineData(false, true, 18, "")]
    [InlineData(false, true, 2, "melee")]
    [InlineData(false, false, 10, "")]
    [InlineData(false, false, 2, "melee")]
    public void EnemyWalksShootsOrStrikesByRange(bool canWalk, bool canShoot, float distance, string action)
    {
        LevelController.pause = true;
        GenericEnemy enemy = level.AddEnemy<SpiderMutant>(distance, 1, canWalk, canShoot);
        Engine.Frame();
        Assert.Equal(action == "walk", enemy.enemyAnimator.GetBool("walk"));
        Assert.Equal(action == "walk" ? -5 : 0, enemy.GetComponent<Rigidbody>().velocity.x);
        Assert.Equal(action == "shoot", enemy.enemyAnimator.GetBool("shoot"));
        Assert.Equal(action == "melee", enemy.enemyAnimator.GetFloat("melee") > 0);
    }

    [Fact]
    public void EnemyStrikesAgainOnlyAfterItsMeleeCooldown()
    {
        LevelController.pause = true;
        GenericEnemy enemy = level.AddEnemy<SwordMutant>(2, 1, false, false);
        Engine.Frame();
        // The message starts the cooldown: melee is still 0 after 55 frames and set again by 65.
        enemy.gameObject.SendMessage("ResetMeleeAttack", 0f);
        Engine.Frame(55);
        Assert.Equal(0, enemy.enemyAnimator.GetFloat("melee"));

        Engine.Frame(10);
        Assert.True(enemy.enemyAnimator.GetFloat("melee") > 0);
    }

    [Fact]
    public void EnemiesTakeTheirLevelsValuesButDeathOnTouchAndOtherLevels()
    {
        GenericEnemy first = level.AddEnemy<HumanoidMutant>(50, 1, true, false);
        GenericEnemy second = level.AddEnemy<SpiderMutant>(50, 2, true, false);
        GenericEnemy third = level.AddEnemy<JuggernautMutant>(50, 3, true, false);
        GenericEnemy onTouch = level.AddEnemy<BugMutant>(50, 2, true, false, true);
        GenericEnemy fourth = level.AddEnemy<RhinoMutant>(50, 4, true, false);
        Engine.Frame();
        Assert.Equal(new[] { 5f, 3f, 2f, 10f }, Values(first));
        Assert.Equal(new[] { 10f, 3.5f, 1.5f, 15f }, Values(second));
        Assert.Equal(new[] { 15f, 4f, 1f, 20f }, Values(third));
        Assert.Equal(new[] { 5f, 3f, 3f, 15f }, Values(onTouch));
        Assert.Equal(new[] { 5f, 3f, 3f, 15f }, Values(fourth));
    }

    static float[] Values(GenericEnemy enemy)
    {
        return new[] { enemy.meleeProperties.meleeAttackDamage, enemy.meleeProperties.meleeAttackDistance, enemy.meleeProperties.timeBetweenMeleeAttacks, enemy.enemyProperties.damageOnTouch };
    }

    [Fact]
    public void EnemiesLeftBehindOrAfterGameOverLeaveTheList()
    {
        LevelController.pause = true;
        // The enemy behind the player at -5 leaves the list after a frame; gameOver then empties
        // the list without destroying the enemy ahead.
        level.AddEnemy<SwordMutant>(-5, 1, false, false);
        GenericEnemy ahead = level.AddEnemy<SwordMutant>(10, 1, false, false);
        Engine.Frame();
        Assert.Equal(new[] { ahead }, LevelController.enemyList);

        LevelController.gameOver = true;
        Engine.Frame();
        Assert.Empty(LevelController.enemyList);
        Assert.True(ahead);
    }

    [Fact]
    public void BulletAndStrikeKillTheEnemyOnce()
    {
        LevelController.pause = true;
        int deaths = 0;
        Player_Move.EnemyDeath count = () => deaths++;
        // The handler is removed again below so the static event carries no counter into later
        // tests.
        Player_Move.onEnemyDeath += count;
        GenericEnemy enemy = level.AddEnemy<JuggernautMutant>(3, 1, false, true);
        enemy.enemyProperties.life = 45;
        WeaponProperties weapon = enemy.enemyProperties.weaponEquipped.weaponProperties;
        // A player bullet at the enemy is spent and leaves sparks at x 3. After a player shot and
        // a 45 hit on 45 life the enemy dies once: destroyed, off the list, 10 score, an
        // explosion, a one-shot sound and an ammo drop.
        GameObject bullet = EnemyBullet(enemy.transform.position);
        bullet.tag = "PlayerBullet";
        Engine.Frame();
        Assert.False(bullet.activeSelf);
        Assert.Equal(3, GameObject.Find("Sparks").transform.position.x);

        level.player.PlayerShoot();
        Engine.Frame();
        enemy.HitEnemy(45);
        Player_Move.onEnemyDeath -= count;
        Assert.False(enemy);
        Assert.Empty(LevelController.enemyList);
        Assert.Equal(10, LevelController.scorePerLevel);
        Assert.Equal(1, deaths);
        Assert.Equal(new Vector3(3, 3, 0), GameObject.Find("Explosion").transform.position);
        Assert.True(GameObject.Find("One shot audio").GetComponent<AudioSource>().isPlaying);
        Assert.Equal(3, GameObject.Find("Ammo").transform.position.x);
        Assert.False(weapon.ReadyForShooting());
    }

    [Theory]
    [InlineData(false, false, true)]
    [InlineData(true, false, false)]
    [InlineData(false, true, false)]
    public void TouchKillsOnlyADeathOnTouchEnemyOrOneTouchingAnInvulnerablePlayer(bool deathOnTouch, bool invulnerable, bool survives)
    {
        // The red coin at the enemy's spot is collected without raising coinsPerLevel. The enemy
        // survives the touch only if it is not death-on-touch and the player is not invulnerable.
        GenericEnemy enemy = level.AddEnemy<CockRoachMutant>(3, 1, false, false, deathOnTouch);
        GameObject coin = level.AddCoin(3, "CoinRed");
        Engine.Frame();
        Assert.False(coin.activeSelf);
        Assert.Equal(0, LevelController.coinsPerLevel);

        if (invulnerable)
        {
            level.player.ActivatePowerUp();
        }
        Engine.Frame(10);
        Assert.Equal(survives, (bool)enemy);
    }

    [Fact]
    public void AnimationEventsTurnOnTheMeleeAndFireTheWeaponAtThePlayer()
    {
        LevelController.pause = true;
        GenericEnemy enemy = level.AddEnemy<JuggernautMutant>(10, 1, false, true);
        Engine.Frame();
        // The melee collider stays off until ResetMeleeAttack turns it on; StartShoot fires a shot
        // costing 0.2 of the bar within fifteen frames.
        GameObject melee = enemy.meleeProperties.meleeColliders[0].gameObject;
        Assert.False(melee.activeSelf);

        enemy.gameObject.SendMessage("ResetMeleeAttack", 0f);
        Assert.True(melee.activeSelf);
        enemy.gameObject.SendMessage("StartShoot");
        Engine.Frame(15);
        Assert.Equal(0.8f, level.lifeBar.fillAmount);
    }

    [Fact]
    public void DeathOnTouchShooterFiresEachTimeItsWeaponIsReady()
    {
        LevelController.pause = true;
        // Death-on-touch and able to shoot, this enemy fires by itself: one hit within 40 frames
        // and a second by 50.
        level.AddEnemy<FlyingEnemy2>(10, 1, false, true, true);
        Engine.Frame(40);
        Assert.Equal(0.8f, level.lifeBar.fillAmount);
        Engine.Frame(10);
        Assert.Equal(0.6f, level.lifeBar.fillAmount);
    }

    [Fact]
    public void EnemyMeleeIsHiddenUntilItsEventAndCostsThePlayerItsDamage()
    {
        LevelController.pause = true;
        // A level-3 sword enemy gets melee damage 15 and a hidden collider, costing 0.15 of the
        // bar once struck; a death-on-touch enemy's collider is on from the start.
        GenericEnemy enemy = level.AddEnemy<SwordMutant>(2, 3, false, false);
        GenericEnemy onTouch = level.AddEnemy<BugMutant>(40, 1, false, false, true);
        Engine.Frame();
        MeleeDamage melee = enemy.meleeProperties.meleeColliders[0].GetComponent<MeleeDamage>();
        Assert.Equal(15, melee.damage);
        Assert.False(melee.gameObject.activeSelf);
        Assert.True(onTouch.meleeProperties.meleeColliders[0].gameObject.activeSelf);

        enemy.gameObject.SendMessage("ResetMeleeAttack", 0f);
        Engine.Frame();
        Assert.Equal(0.85f, level.lifeBar.fillAmount);
    }

    [Fact]
    public void ChaserFollowsThePlayersXUnlessPaused()
    {
        // The chaser takes the player's x but keeps y at 0, and stays at 5 while paused.
        level.player.transform.position = new Vector3(5, 2, 0);
        Engine.Frame();
        Assert.Equal(new Vector3(5, 0, 0), level.chaser.transform.position);

        LevelController.pause = true;
        level.player.transform.position = new Vector3(9, 0, 0);
        Engine.Frame();
        Assert.Equal(5, level.chaser.transform.position.x);
    }

    [Fact]
    public void CameraEasesTowardFiftyPlusThePlayersHeightWithinItsBounds()
    {
        Camera camera = level.zoom._camera;
        // Gravity is off so the height holds; 300 frames settle the field of view at 50 plus the
        // height, 53 for a height of 3.
        level.player.GetComponent<Rigidbody>().useGravity = false;
        level.player.transform.position = new Vector3(0, 3, 0);
        Engine.Frame(300);
        Assert.Equal(53, camera.fieldOfView, 2);

        camera.fieldOfView = 60;
        // From 60 one frame moves only partway toward the bounds; heights 0, 5 and 10 then settle
        // at 52, 55 and 56 within 52 to 56.
        level.zoom.MinSize = 52;
        level.zoom.MaxSize = 56;
        Engine.Frame();
        Assert.InRange(camera.fieldOfView, 52.5f, 59.9f);

        foreach (float height in new[] { 0f, 5f, 10f })
        {
            level.player.transform.position = new Vector3(0, height, 0);
            Engine.Frame(300);
            Assert.Equal(System.Math.Clamp(50 + height, 52, 56), camera.fieldOfView, 2);
        }
    }

    [Fact]
    public void LightMapDataRecordsTheRenderersLightmap()
    {
        GameObject rock = new GameObject("Rock");
        Renderer renderer = rock.AddComponent<Renderer>();
        renderer.lightmapIndex = 2;
        renderer.lightmapScaleOffset = new Vector4(0.5f, 0.5f, 0.25f, 0);
        LightMapData data = rock.AddComponent<LightMapData>();
        // GetInfo copies the renderer, its lightmap index and its scale offset into
        // m_RendererInfo.
        data.GetInfo();
        Assert.Same(renderer, data.m_RendererInfo.renderer);
        Assert.Equal(2, data.m_RendererInfo.lightmapIndex);
        Assert.Equal(renderer.lightmapScaleOffset, data.m_RendererInfo.lightmapOffsetScale);
    }

    [Fact]
    public void PoolHandsOutAnInactiveInstanceAndReusesOneInactiveAgain()
    {
        // The pool hands out an inactive instance; while that one is active another is returned,
        // and once inactive again it is reused.
        GameObject first = level.pool.GetDeathEffectObject(DeathEffectsEnemy.Explosion);
        Assert.False(first.activeSelf);
        first.SetActive(true);
        GameObject second = level.pool.GetDeathEffectObject(DeathEffectsEnemy.Explosion);
        Assert.NotSame(first, second);

        first.SetActive(false);
        Assert.Same(first, level.pool.GetDeathEffectObject(DeathEffectsEnemy.Explosion));
        // With effectPrefabs replaced by an empty array, GetEffectObject returns null.
        Engine.Set(level.pool, "effectPrefabs", new GameObject[0]);
        Assert.Null(level.pool.GetEffectObject(ImpactEffects.Sparks));
    }
}
