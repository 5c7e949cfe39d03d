// The start: plays the host's part that Unity plays when it starts the game. It loads the menu
// scene, presses play, builds the level once it has loaded, then runs the frame loop, tapping the
// HUD's buttons as a player would and sending the enemies' animation events while their animators
// ask for them, and prints what the HUD shows until game over or the last frame.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    const int lastFrame = 1800;

    public static void Main()
    {
        MainMenuController menu = Scenes.Menu();
        menu.ClickAsync(1);
        while (SceneManager.loadedBuildIndex != 1)
        {
            Console.WriteLine("Loading " + menu.loadingBar.value);
            Engine.Frame();
        }

        Scenes.LevelScene level = Scenes.Level();
        string[] coinTags = { "CoinYellow", "CoinBlue", "CoinRed" };
        for (int i = 0; i < 18; i++)
        {
            level.AddCoin(4 + 1.5f * i, coinTags[i % 3]);
        }
        level.AddEnemy<HumanoidMutant>(45, 1, true, false);
        level.AddEnemy<SpiderMutant>(60, 2, true, false);
        level.AddEnemy<BugMutant>(100, 1, false, false, true);
        level.AddEnemy<JuggernautMutant>(120, 3, true, true);
        level.AddEnemy<FlyingEnemy1>(150, 2, false, true);
        level.AddEnemy<RhinoMutant>(180, 3, true, false);
        level.AddEnemy<SwordMutant>(210, 3, false, false);
        level.AddEnemy<CockRoachMutant>(240, 1, true, false, true);

        for (int frame = 1; frame <= lastFrame && !LevelController.gameOver; frame++)
        {
            Engine.Frame();
            level.tutorialClose.Press();
            level.powerUp.Press();
            if (frame % 10 == 0)
            {
                level.fire.Press();
            }
            if (frame % 240 == 0)
            {
                level.jump.Press();
            }
            if (frame % 30 == 0)
            {
                SendAnimationEvents();
            }
            if (frame % 30 == 0)
            {
                Console.WriteLine("Distance " + level.distance.text + " | Coins " + level.coins.text + " | Health " + level.lifeBar.fillAmount.ToString("0.00")
                    + " | Bullets " + level.Bullets() + " | Score " + LevelController.scorePerLevel + (Player_Move.invulnerability ? " | invulnerable" : ""));
            }
        }
        Console.WriteLine((LevelController.gameOver ? "Game over" : "Run ended") + ": distance " + level.distance.text + ", coins "
            + LevelController.coinsPerLevel + ", score " + LevelController.scorePerLevel);
    }

    /// <summary>
    /// An animation that an enemy's animator plays ends with its event.
    /// </summary>
    static void SendAnimationEvents()
    {
        foreach (GenericEnemy enemy in LevelController.enemyList.ToArray())
        {
            Animator animator = enemy.GetComponent<Animator>();
            if (animator.GetBool("shoot"))
            {
                enemy.gameObject.SendMessage("StartShoot");
                enemy.gameObject.SendMessage("ResetShoot");
            }
            if (animator.GetFloat("melee") > 0)
            {
                enemy.gameObject.SendMessage("ResetMeleeAttack", 0f);
            }
            if (animator.GetBool("hit"))
            {
                enemy.gameObject.SendMessage("ResetHit");
            }
        }
    }
}
