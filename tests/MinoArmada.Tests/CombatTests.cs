/*
 * Plays scripted combat through the headless engine and checks the score, lives, level, enemy
 * counts and the clones each event leaves. Each test starts a game with InGame.Begin and its
 * key=value settings, spawns or hits objects, and advances time with Engine.Frame or "wait"
 * commands. At the default 0.02 s frame step, "wait S" runs round(S / 0.02) frames, so "wait 3.1"
 * is 155 frames. Assertions read GameController's and FireScript's statics and count named clones
 * with Play.Count. The "engine" collection keeps these tests from running in parallel with the
 * others on the same static engine state.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

[Collection("engine")]
public class CombatTests
{
    /// <summary>
    /// Settings that turn auto-fire off and set the training level to 0; with both, a game is
    /// expected at level 2, while the training-level test, which passes only the first, is expected
    /// at level 1.
    /// </summary>
    static readonly string[] quickStart = { "settingsAutoFire=0", "settingsTrainingLevel=0" };

    /// <summary>
    /// The projectile prefab of the first enemy prefab's Enemy1Fire, used as a ready-made enemy
    /// shot.
    /// </summary>
    static GameObject EnemyLaser => InGame.Part<Enemy1Fire>(InGame.Controller.enemies[0]).projectile;

    /// <summary>
    /// Runs one frame after spawning so the trigger check, which comes after the updates in a
    /// frame, finds the overlap with the ship and sends OnTriggerEnter in that same frame.
    /// </summary>
    static GameObject AtTheShip(GameObject prefab)
    {
        GameObject go = InGame.Spawn(prefab, Play.Ship.transform.position);
        Engine.Frame();
        return go;
    }

    [Fact]
    public void AnEnemyHitByALaserExplodesForItsPointsAndEnemy2TakesSeveralHits()
    {
        InGame.Begin(quickStart);
        Assert.Equal(2, GameController.level);
        Assert.Equal(4, GameController.totalEnemies);
        GameObject enemy1 = InGame.Enemy(0, 4, 5);
        // One two-laser hit destroys an Enemy1 for 50 points and leaves one +50 label and one
        // explosion.
        InGame.Hit(enemy1, lasers: 2);
        Assert.False(enemy1);
        Assert.Equal(50, GameController.score);
        Assert.Equal(3, GameController.totalEnemies);
        Assert.Equal(1, Play.Count("+50(Clone)"));
        Assert.Equal(1, Play.Count("Explosion(Clone)"));

        GameObject enemy2 = InGame.Enemy(1, -4, 5);
        InGame.Hit(enemy2);
        InGame.Hit(enemy2);
        Assert.True(enemy2);
        Assert.Equal(50, GameController.score);
        // Two single hits leave the Enemy2 alive with the score still 50; the two-laser hit
        // destroys it and the score goes from 50 to 150, so it is worth 100.
        InGame.Hit(enemy2, lasers: 2);
        Assert.False(enemy2);
        Assert.Equal(150, GameController.score);
        Assert.Equal(2, GameController.totalEnemies);
    }

    [Fact]
    public void EnemiesDescendEachInItsOwnTimeFireAtMostFifteenShotsAndARocketHomesOnTheShipUntilShotDown()
    {
        InGame.Begin(quickStart);
        // A long shield, so that the shots and collisions during the waits cost no life.
        InGame.Controller.ActivateShield(1000);
        GameController.randomMovement = 3;
        GameObject first = InGame.Enemy(0, 4, 12);
        Play.Do("wait 1");
        GameObject second = InGame.Enemy(0, -4, 12);
        Play.Do("wait 2.6");
        Assert.True(first.transform.position.z < 5.1f);
        // 2.6 s is 130 frames; the second enemy is expected to have fallen 2 × 2.6 = 5.2 units,
        // from z 12 to 6.8, to one decimal place.
        Assert.Equal(12 - 2 * 2.6f, second.transform.position.z, 1);

        GameController.randomMovement = 2;
        // Thirty enemies in two rows: i % 15 gives x from -7 to 7, and i / 15 gives z 6 for the
        // first fifteen and 7 for the rest.
        for (int i = 0; i < 30; i++) InGame.Enemy(0, -7 + i % 15, 6 + i / 15);
        int most = 0;
        for (int frame = 0; frame < 150; frame++)
        {
            Engine.Frame();
            most = System.Math.Max(most, GameObject.FindGameObjectsWithTag("EnemyProjectile").Length);
        }
        // The peak count of live enemy shots over 150 frames (3 s) must equal the cap exactly, so
        // it is both reached and never passed.
        Assert.Equal(GameController.lasersInstantiatedMaxNb, most);

        // Clears every enemy and shot so that only the rocket, made from the third enemy prefab's
        // projectile and turned 180° about y, is left to track.
        foreach (GameObject go in Engine.sceneObjects.Where(o => o.tag == "Enemy" || o.tag == "EnemyProjectile")) Object.Destroy(go);
        GameObject rocket = (GameObject)Object.Instantiate(InGame.Part<Enemy1Fire>(InGame.Controller.enemies[2]).projectile, new Vector3(4, 1.5f, 6), Quaternion.Euler(0, 180, 0));
        float distance = (rocket.transform.position - Play.Ship.transform.position).magnitude;
        Play.Do("wait 0.5");
        // In 0.5 s (25 frames) the rocket must close on the ship by more than one unit.
        Assert.True((rocket.transform.position - Play.Ship.transform.position).magnitude < distance - 1);
        Vector3 heading = rocket.transform.rotation * Vector3.forward;
        // A dot product above 0.9 puts the rocket's forward direction within about 26° of the
        // direction to the ship.
        Assert.True(Vector3.Dot(heading, (Play.Ship.transform.position - rocket.transform.position).normalized) > 0.9f);
        int score = GameController.score;
        InGame.Hit(rocket);
        Assert.False(rocket);
        // Shooting down the rocket is worth 100 and leaves one RocketExplosion.
        Assert.Equal(score + 100, GameController.score);
        Assert.Equal(1, Play.Count("RocketExplosion(Clone)"));
    }

    [Fact]
    public void AsteroidsFallAndSpinTakeTwoHitsAndExplodeOnEachOtherOrTheCamera()
    {
        InGame.Begin(quickStart);
        GameObject rock = InGame.Spawn(InGame.Controller.asteroid, 4, 7);
        Quaternion turned = rock.transform.rotation;
        Play.Do("wait 0.5");
        Assert.True(rock.transform.position.z < 7 - 0.4f);
        Assert.True(rock.transform.rotation != turned);
        // One single hit leaves the asteroid alive with a SmallExplosion; the two-laser hit then
        // destroys it for 100 points.
        InGame.Hit(rock);
        Assert.True(rock);
        Assert.Equal(1, Play.Count("SmallExplosion(Clone)"));
        InGame.Hit(rock, lasers: 2);
        Assert.False(rock);
        Assert.Equal(100, GameController.score);

        // Two asteroids only 0.3 apart are expected to destroy each other within a single frame.
        GameObject a = InGame.Spawn(InGame.Controller.asteroid, -4, 6), b = InGame.Spawn(InGame.Controller.asteroid, -4, 6.3f);
        Engine.Frame();
        Assert.False(a || b);
        // Three BigExplosion clones, matching the three asteroids destroyed so far.
        Assert.Equal(3, Play.Count("BigExplosion(Clone)"));

        Vector3 camera = Camera.main.transform.localPosition;
        GameObject crash = InGame.Spawn(InGame.Controller.asteroid, camera);
        // An asteroid placed at the camera is expected to be gone within 0.1 s and to have shifted
        // the camera; 2 s later the camera is back at its exact position.
        Play.Do("wait 0.1");
        Assert.False(crash);
        Assert.True(Camera.main.transform.localPosition != camera);
        Play.Do("wait 2");
        Assert.True(Camera.main.transform.localPosition == camera);
    }

    [Fact]
    public void AHitCostsALifeAndALaserTypeUnlessShieldedRammingScoresAndTheLastLifeEndsTheGame()
    {
        InGame.Begin(quickStart);
        // 155 frames outlast the starting shield, so the hit that follows counts.
        Play.Do("wait 3.1");
        Assert.False(GameController.shieldIsUp);
        FireScript.laserType = 2;
        AtTheShip(EnemyLaser);
        // A hit takes lives from 3 to 2, drops laserType from 2 to 1 and removes the ship in the
        // same frame.
        Assert.Equal(2, GameController.lives);
        Assert.Equal(1, FireScript.laserType);
        Assert.Null(Play.Ship);
        Assert.Equal(1, Play.Count("PlayerExplosion(Clone)"));

        // 1.1 s later a new ship is expected, with one engine sound and its shield up.
        Play.Do("wait 1.1");
        Assert.Equal("Ship(Clone)", Play.Ship.name);
        Assert.Equal(1, Play.Count("EngineSound(Clone)"));
        Assert.True(GameController.shieldIsUp);
        Assert.Contains("Shield Up: 2", Play.Texts);
        // While shielded, an enemy shot leaves only a SmallExplosion, and ramming an enemy removes
        // it and brings the score to 500 with no life lost.
        AtTheShip(EnemyLaser);
        Assert.Equal(2, GameController.lives);
        Assert.Equal(1, Play.Count("SmallExplosion(Clone)"));
        AtTheShip(InGame.Controller.enemies[0]);
        Assert.Equal(500, GameController.score);
        Assert.Equal(3, GameController.totalEnemies);

        // Once the 2.1 s wait has let the shield drop, ramming another enemy adds 200 but costs a
        // life.
        Play.Do("wait 2.1");
        AtTheShip(InGame.Controller.enemies[0]);
        Assert.Equal(700, GameController.score);
        Assert.Equal(1, GameController.lives);

        // With lives at 0, the next unshielded hit is expected to end the game: no ship comes
        // back, and a Restart control is drawn.
        GameController.lives = 0;
        Play.Do("wait 3.1");
        AtTheShip(EnemyLaser);
        Play.Do("wait 1.1");
        Assert.True(GameController.gameOver);
        Assert.Null(Play.Ship);
        Assert.Contains("Restart", Play.Texts);
    }

    [Fact]
    public void NobodyDiesInTheTrainingLevel()
    {
        InGame.Begin("settingsAutoFire=0");
        Play.Do("wait 3.1");
        Assert.Equal(1, GameController.level);
        AtTheShip(EnemyLaser);
        Assert.Equal(3, GameController.lives);
        Play.Do("wait 1.1");
        Assert.NotNull(Play.Ship);
    }

    [Fact]
    public void PowerUpsRaiseTheLaserOrGiveALifeAndShieldsLastTheirTime()
    {
        InGame.Begin(quickStart);
        // The starting shield is up at once and gone after 3.1 s, and its InvinceShield renderer
        // is then turned off.
        Assert.True(GameController.shieldIsUp);
        Assert.Contains("Shield Up: 3", Play.Texts);
        Play.Do("wait 3.1");
        Assert.False(GameController.shieldIsUp);
        Assert.False(GameObject.Find("InvinceShield").renderer.enabled);

        // A power-up is expected to raise laserType to 1 and give 100 points; one taken at
        // laserType 6 leaves it at 6.
        AtTheShip(InGame.Controller.powerUpPrefab);
        Assert.Equal(1, FireScript.laserType);
        Assert.Equal(100, GameController.score);
        FireScript.laserType = 6;
        AtTheShip(InGame.Controller.powerUpPrefab);
        Assert.Equal(6, FireScript.laserType);

        GameController.lives = 1;
        // Takes up to 30 power-ups, resetting laserType to 2 before each, until one gives a life;
        // that one must leave laserType at 2 and make one LifeBonus.
        for (int i = 0; i < 30 && GameController.lives == 1; i++)
        {
            FireScript.laserType = 2;
            AtTheShip(InGame.Controller.powerUpPrefab);
        }
        Assert.Equal(2, GameController.lives);
        Assert.Equal(2, FireScript.laserType);
        Assert.Equal(1, Play.Count("LifeBonus(Clone)"));

        // A shield pickup raises the shield, turns its renderer back on and shows "Shield Up: 10".
        AtTheShip(InGame.Controller.shieldPrefab);
        Assert.True(GameController.shieldIsUp);
        Assert.True(GameObject.Find("InvinceShield").renderer.enabled);
        Assert.Contains("Shield Up: 10", Play.Texts);
    }

    [Fact]
    public void TheBossMovesFiresFourLasersCallsEscortsShowsItsHealthAndTakesEveryEnemyWithIt()
    {
        InGame.Begin(quickStart);
        InGame.Controller.ActivateShield(1000);
        // Level 13 with no enemies left and health preset; after 5.1 s level 14 is expected, with
        // a boss tagged Boss.
        GameController.level = 13;
        GameController.totalEnemies = 0;
        BossCollision.health = 30;
        Play.Do("wait 5.1");
        Assert.Equal(14, GameController.level);
        Assert.Contains("Watch Out For The Boss", Play.Texts);
        GameObject boss = GameObject.FindWithTag("Boss");
        Vector3 start = boss.transform.position;
        while (Play.Count("BossLaser(Clone)") == 0) Engine.Frame();
        Assert.Equal(4, Play.Count("BossLaser(Clone)"));
        // After 3.5 s more, the boss must have moved sideways and more than five units down, and
        // escorts must be present.
        Play.Do("wait 3.5");
        Assert.NotEqual(start.x, boss.transform.position.x);
        Assert.True(boss.transform.position.z < start.z - 5);
        Assert.NotEmpty(GameObject.FindGameObjectsWithTag("Enemy"));

        InGame.Hit(boss);
        // The drawn health text must read h90 after one hit and h00 once health is down to 1.
        Assert.Contains("h90", Play.Texts);
        while (BossCollision.health > 1) InGame.Hit(boss);
        Assert.Contains("h00", Play.Texts);
        // Ramming takes 100 from the boss's health, 1 to -99, yet the boss stays until a laser
        // hits it.
        Play.Ship.transform.position = boss.transform.position;
        Engine.Frame();
        Assert.Equal(1 - 100, BossCollision.health);
        Assert.True(boss);
        GameObject[] escorts = GameObject.FindGameObjectsWithTag("Enemy");
        // Sums each escort's points, from Enemy1Collision for Enemy1 clones and from
        // Enemy2Collision for any other.
        int points = escorts.Sum(e => e.name == "Enemy1(Clone)" ? InGame.Part<Enemy1Collision>(e).points : InGame.Part<Enemy2Collision>(e).points);
        int score = GameController.score, explosions = Play.Count("Explosion(Clone)");
        InGame.Hit(boss, lasers: 2);
        Assert.False(boss);
        // The killing hit must score 1000 plus every escort's points, remove every Enemy, and add
        // one Explosion per escort.
        Assert.Equal(score + 1000 + points, GameController.score);
        Assert.Empty(GameObject.FindGameObjectsWithTag("Enemy"));
        Assert.Equal(explosions + escorts.Length, Play.Count("Explosion(Clone)"));
    }
}
