/*
 * Plays games through typed commands and checks view and presentation effects: the camera
 * projection and background scale as the screen orientation changes, the level-11 tilt, texture
 * scrolling, timed removal of an explosion, and the music and sound switches. Each test sets up
 * its game with Play.Start or InGame.Begin and then steers it with command lines.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

[Collection("engine")]
public class EffectTests
{
    static Transform Backgrounds => GameObject.Find("Background").transform;

    [Fact]
    public void TheCameraTurnsPerspectiveOnAPortraitScreenAndLevelElevenTiltsTheView()
    {
        // android: true matters because the stub Screen swaps width and height on a portrait
        // orientation only on the Android platform.
        Play.Start(new[] { "settingsAutoFire=0", "settingsTrainingLevel=0" }, android: true);
        Play.Do("click Play", "wait 0.1");
        Assert.True(Camera.main.orthographic);
        Assert.True(Backgrounds.localScale == GameController.bkgScaleVectorOrthographic);
        // Choosing Portrait must make the screen taller than wide, the camera perspective and the
        // backgrounds take the perspective scale; choosing Landscape turns the camera back to
        // orthographic.
        Play.Do("press Pause", "click Settings", "wait 0.02", "click Portrait", "wait 0.02");
        Assert.True(Screen.height > Screen.width);
        Assert.False(Camera.main.orthographic);
        Assert.True(Backgrounds.localScale == GameController.bkgScaleVectorPerspective);
        Play.Do("click Landscape", "wait 0.02");
        Assert.True(Screen.width > Screen.height);
        Assert.True(Camera.main.orthographic);
        Play.Do("click Back", "wait 0.02", "click Resume");

        InGame.Controller.ActivateShield(1000);
        // Level 10 with no enemies left; after 5 s, level 11 must tilt the ship and the close
        // stars to between 50° and 61° about x.
        GameController.level = 10;
        foreach (GameObject enemy in GameObject.FindGameObjectsWithTag("Enemy")) Object.Destroy(enemy);
        GameController.totalEnemies = 0;
        Play.Do("wait 5");
        Assert.Equal(11, GameController.level);
        Assert.False(Camera.main.orthographic);
        Assert.Equal(PlayerMovement.unexpectedAsteroidsRotationAngle, GameController.playerRotationX);
        Assert.InRange(Play.Ship.transform.eulerAngles.x, 50, 61);
        Assert.InRange(GameObject.Find("BackgroundStarsClose").transform.eulerAngles.x, 50, 61);
        Assert.True(Play.Count("Star(Clone)") > 50);
    }

    [Fact]
    public void BackgroundsScrollTimedObjectsGoAndSoundsAndMusicFollowTheirSwitches()
    {
        InGame.Begin("settingsTrainingLevel=0");
        Play.Do("wait 1");
        Vector2 scroll = ((Renderer)GameObject.Find("BackgroundStarsClose").renderer).material.GetTextureOffset("_MainTex");
        // The close stars scroll 0.05 texture units per second of level time, checked to three
        // decimals.
        Assert.Equal(0.05f * Time.timeSinceLevelLoad, scroll.y, 3);
        Assert.True(InGame.Part<AudioSource>(InGame.Controller.gameMusic).isPlaying);
        Assert.Contains(Engine.sceneObjects, o => o.name == "PlayerFireSound(Clone)");
        Assert.True(Play.Count("Laser(Clone)") > 0);

        GameObject explosion = InGame.Spawn(InGame.Part<Enemy1Collision>(InGame.Controller.enemies[0]).explosion, 4, 5);
        // The explosion must last longer than 0.9 s and be gone by 1.1 s.
        Play.Do("wait 0.9");
        Assert.True(explosion);
        Play.Do("wait 0.2");
        Assert.False(explosion);

        GameController.settingsAutoFire = false;
        Play.Do("wait 1");
        // With auto-fire off and no button held, no laser is left after 1 s.
        Assert.Equal(0, Play.Count("Laser(Clone)"));

        AudioSource engine = InGame.Part<AudioSource>(GameObject.Find("EngineSound(Clone)"));
        Assert.True(engine.isPlaying);
        Play.Do("press Pause", "click Settings", "wait 0.02");
        // Turning music off stops the game music at once; turning sounds off stops the engine
        // sound by the next frame.
        Play.ToggleBeside("Music:");
        Assert.False(InGame.Part<AudioSource>(InGame.Controller.gameMusic).isPlaying);
        Play.ToggleBeside("Sounds:");
        Play.Do("wait 0.02");
        Assert.False(engine.isPlaying);

        Play.Restart();
        Play.Do("click Play", "wait 0.02");
        // The music switch still holds after Restart.
        Assert.False(InGame.Part<AudioSource>(InGame.Controller.gameMusic).isPlaying);
        InGame.Begin("settingsSounds=0", "settingsTrainingLevel=0");
        // With settingsSounds=0, firing and a hit must leave no sound object other than the engine
        // sound.
        Play.Do("hold Fire1", "wait 1");
        InGame.Hit(InGame.Enemy(0, 4, 5));
        Assert.DoesNotContain(Engine.sceneObjects, o => o.name.Contains("Sound(Clone)") && o.name != "EngineSound(Clone)");
    }
}
