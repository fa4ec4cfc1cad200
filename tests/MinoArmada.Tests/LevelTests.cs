/*
 * Drives the Game scene through its level order using the Play and InGame helpers. Those helpers
 * start a fresh program from saved prefs and advance it by typed commands or single engine frames.
 * To skip real play, the tests write GameController statics directly (level, totalEnemies,
 * asteroidRaining) and destroy tagged objects. They then wait for the controller to notice the
 * empty board and load the next level. ActivateShield(1000) is called at the start of each test
 * that plays for a while, so hits on the ship do not interfere.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

[Collection("engine")]
public class LevelTests
{
    /// <summary>
    /// Polls in 0.1-second steps, at most seconds*10 of them, and stops early once the level is
    /// reached. For example, 40 seconds allows up to 400 waits. The assert fails if the level never
    /// arrives within that budget.
    /// </summary>
    static void WaitForLevel(int level, float seconds)
    {
        for (int n = 0; n < seconds * 10 && GameController.level != level; n++) Play.Do("wait 0.1");
        Assert.Equal(level, GameController.level);
    }

    [Fact]
    public void TrainingThenFewEnemiesThenEachClearedLevelStartsTheNextAndTheBossEndsInAWin()
    {
        // Auto fire is turned off in the prefs, so only lasers placed by InGame.Hit destroy
        // anything.
        InGame.Begin("settingsAutoFire=0");
        InGame.Controller.ActivateShield(1000);
        // Training is on by default, so after 4.5 seconds the game is at level 1 and has drawn
        // that level's title.
        Play.Do("wait 4.5");
        Assert.Equal(1, GameController.level);
        Assert.Contains("Training Level", Play.Texts);
        Play.Do("wait 4");
        Assert.True(Play.Count("Asteroid(Clone)") > 0);

        // The training level ends on its own, and up to 40 seconds are allowed for level 2 to
        // load.
        WaitForLevel(2, 40);
        Play.Do("wait 5.1");
        Assert.Contains("Few Enemies", Play.Texts);
        GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
        Assert.Equal(4, enemies.Length);
        Assert.Equal(4, GameController.totalEnemies);
        // The four enemies' starting x positions, sorted and rounded, must be evenly spread at -3,
        // -1, 1 and 3.
        Assert.Equal(new[] { -3f, -1f, 1f, 3f }, enemies.Select(e => InGame.Part<Enemy1Movement>(e).initPos.x).OrderBy(x => x).Select(x => (float)System.Math.Round(x)));

        Play.Do("wait 4");
        // Each Hit runs one frame, so after the loop all four enemies are gone and the counter
        // reads 0. Level 3 must then follow within one second.
        foreach (GameObject enemy in enemies) InGame.Hit(enemy);
        Assert.Equal(0, GameController.totalEnemies);
        WaitForLevel(3, 1);

        // Setting level 12 and emptying the board makes the controller advance to 13. After that
        // level has run, it advances to the boss level 14.
        GameController.level = 12;
        foreach (GameObject enemy in GameObject.FindGameObjectsWithTag("Enemy")) Object.Destroy(enemy);
        GameController.totalEnemies = 0;
        WaitForLevel(13, 6);
        WaitForLevel(14, 60);
        // With boss health at 1, a single laser finishes the boss. The 9-second wait lets the boss
        // appear before it is looked up by tag.
        BossCollision.health = 1;
        Play.Do("wait 9");
        GameObject boss = GameObject.FindWithTag("Boss");
        InGame.Hit(boss);
        Play.Do("wait 2.5");
        Assert.True(GameController.isWin && GameController.gameOver);
        Assert.Contains("You Win!", Play.Texts);
    }

    [Fact]
    public void AfterAWinTheRestartPlaysEveryLevelOnceInRandomOrderThenTheBoss()
    {
        InGame.Begin("settingsAutoFire=0");
        InGame.Controller.ActivateShield(1000);
        // Setting both flags is enough for the win screen to draw on the next frame.
        GameController.isWin = GameController.gameOver = true;
        Engine.Frame();
        Assert.Contains("After restart, levels will load randomly!", Play.Texts);
        // Restarting after a win sets restartAfterWin and leaves gamesCompleted at 2.
        Play.Do("click Restart", "wait 0.02");
        Assert.True(GameController.restartAfterWin);
        Assert.Equal(2, GameController.gamesCompleted);

        // Starting level plus 14 forced advances gives 15 entries.
        var levels = new System.Collections.Generic.List<int> { GameController.level };
        while (levels.Count < 15)
        {
            // Each pass empties the board and clears the rain flag. Two frames then let the
            // controller load the next level.
            foreach (GameObject enemy in GameObject.FindGameObjectsWithTag("Enemy")) Object.Destroy(enemy);
            GameController.totalEnemies = 0;
            GameController.asteroidRaining = false;
            Engine.Frame();
            Engine.Frame();
            levels.Add(GameController.level);
        }
        // The first 13 entries must hold levels 1 to 13, each once, in an order other than
        // ascending. The last two entries must be the boss level 14 and then 0.
        Assert.Equal(Enumerable.Range(1, 13), levels.Take(13).OrderBy(l => l));
        Assert.NotEqual(Enumerable.Range(1, 13), levels.Take(13));
        Assert.Equal(new[] { 14, 0 }, levels.Skip(13));
        Play.Do("wait 2.1");
        Assert.True(GameController.isWin);
    }

    [Fact]
    public void DropsComeAtTheirChanceWhereTheLootFalls()
    {
        InGame.Begin("settingsAutoFire=0", "settingsTrainingLevel=0");
        // A chance of 100 must spawn a power-up, moved from the given point by +1.4 in x and -0.2
        // in y. A chance of 0 must spawn none.
        InGame.Controller.Drop(new Vector3(2, 1.5f, 5), 100);
        GameObject powerUp = GameObject.Find("PowerUp(Clone)");
        Assert.Equal(new Vector3(3.4f, 1.3f, 5), powerUp.transform.position);
        Object.Destroy(powerUp);
        InGame.Controller.Drop(new Vector3(2, 1.5f, 5), 0);
        Engine.Frame();
        Assert.Equal(0, Play.Count("PowerUp(Clone)"));

        // Enemy1 drops at 10 in 100 while the laser is below type 5, and at 5 in 100 from then on.
        int Drops(int laserType)
        {
            int drops = 0;
            for (int i = 0; i < 400; i++)
            {
                FireScript.laserType = laserType;
                InGame.Hit(InGame.Enemy(0, 4, 5));
                drops += Play.Count("PowerUp(Clone)");
                // Power-ups are removed after each kill, so the next Count sees only the drop from
                // that kill.
                foreach (GameObject p in GameObject.FindGameObjectsWithTag("Untagged").Where(o => o.name == "PowerUp(Clone)")) Object.Destroy(p);
            }
            return drops;
        }
        // Over 400 kills, 10 in 100 expects 40 drops and 5 in 100 expects 20. Each range allows 12
        // either side.
        Assert.InRange(Drops(0), 28, 52);
        Assert.InRange(Drops(5), 8, 32);
    }

    [Fact]
    public void RainLevelsBringTheirAsteroidsMetalOnesOnlySparkAndLevelTenFlipsTheScreen()
    {
        InGame.Begin("settingsAutoFire=0", "settingsTrainingLevel=0");
        InGame.Controller.ActivateShield(1000);
        // Setting level-1 with an empty board makes the controller advance by exactly one. The
        // 7.5-second wait lets that level begin.
        void StartLevel(int level)
        {
            foreach (GameObject enemy in GameObject.FindGameObjectsWithTag("Enemy")) Object.Destroy(enemy);
            GameController.level = level - 1;
            GameController.totalEnemies = 0;
            GameController.asteroidRaining = false;
            Play.Do("wait 7.5");
            Assert.Equal(level, GameController.level);
        }

        StartLevel(5);
        Assert.Equal(2, GameController.asteroidRain);
        Assert.Contains("Asteroid Rain", Play.Texts);
        Assert.True(Play.Count("Asteroid(Clone)") > 3);

        StartLevel(9);
        Assert.Equal(3, GameController.asteroidRain);
        GameObject metal = GameObject.Find("AsteroidMetal(Clone)");
        // The metal asteroid survives three hits, since Unity's bool conversion of a destroyed
        // object is false. The hits must still spawn sparks.
        for (int i = 0; i < 3; i++) InGame.Hit(metal);
        Assert.True(metal);
        Assert.True(Play.Count("Spark(Clone)") > 0);

        ScreenOrientation before = Screen.orientation;
        // Level 9 with no asteroids and the rain flag cleared moves on to level 10. Level 10 shows
        // the orientation message and turns the LandscapeLeft screen set by Play.Start to
        // LandscapeRight, then starts rain of kind 4.
        GameController.level = 9;
        foreach (GameObject rock in GameObject.FindGameObjectsWithTag("Asteroid")) Object.Destroy(rock);
        GameController.asteroidRaining = false;
        Play.Do("wait 0.5");
        Assert.Contains("Changing Screen Orientation..", Play.Texts);
        Play.Do("wait 1");
        Assert.Equal(ScreenOrientation.LandscapeRight, Screen.orientation);
        Assert.NotEqual(before, Screen.orientation);
        Play.Do("wait 6");
        Assert.Equal(4, GameController.asteroidRain);
    }
}
