/*
 * Checks the in-game HUD, the game-over and win screens, and the pause menu with its Settings and
 * Background pages. It also checks how choices persist across runs. Most tests start in the Game
 * scene, then change GameController statics or click controls. They read the drawn texts and the
 * prefs file written by PlayerPrefs. Play.Restart starts a new program from what the last run
 * saved, which is how reading settings back is verified.
 */
using System.Linq;
using UnityEngine;
using Xunit;

[Collection("engine")]
public class ScreenTests
{
    /// <summary>
    /// These prefs skip the training level and stop automatic firing, so the board changes only
    /// through test actions.
    /// </summary>
    static readonly string[] quickStart = { "settingsAutoFire=0", "settingsTrainingLevel=0" };

    [Fact]
    public void TheHudShowsScoreLivesShieldTimeAndFramesPerSecond()
    {
        InGame.Begin(quickStart);
        Play.Do("wait 1");
        Assert.Contains("0", Play.Texts);
        Assert.Contains("lives3", Play.Texts);
        Assert.Contains("Shield Up: 2", Play.Texts);
        Assert.Contains("50.00 fps", Play.Texts);
        // One kill raises the score text to 50. The lives text follows the lives static on the
        // next frame.
        InGame.Hit(InGame.Enemy(0, 4, 5));
        GameController.lives = 1;
        Engine.Frame();
        Assert.Contains("50", Play.Texts);
        Assert.Contains("lives1", Play.Texts);
    }

    [Fact]
    public void GameOverOffersARestartAndAWinSavesTheHighScoreForTheNextRun()
    {
        InGame.Begin(quickStart);
        Play.Do("wait 3.1");
        // With no lives left, an enemy projectile placed on the ship ends the game within 0.1
        // seconds.
        GameController.lives = 0;
        InGame.Spawn(InGame.Part<Enemy1Fire>(InGame.Controller.enemies[0]).projectile, Play.Ship.transform.position);
        Play.Do("wait 0.1");
        Assert.True(GameController.gameOver);
        GameController.score = 700;
        // Restart puts lives back to 3 and score to 0, and the 700 score is already saved as the
        // high score.
        Play.Do("click Restart", "wait 0.02");
        Assert.False(GameController.gameOver);
        Assert.Equal(3, GameController.lives);
        Assert.Equal(0, GameController.score);
        Assert.Equal("700", Play.SavedPrefs["highScore"]);

        GameController.score = 4321;
        // A win saves the score and a gamesCompleted of 1 straight away. The restarted program
        // then shows both on its menu.
        GameController.isWin = GameController.gameOver = true;
        Engine.Frame();
        Assert.Contains("You Win!", Play.Texts);
        Assert.Contains("High Score: 4321 (1)", Play.Texts);
        Assert.Contains("GAMES COMPLETED: 1", Play.Texts);
        Assert.Equal("4321", Play.SavedPrefs["highScore"]);
        Assert.Equal("1", Play.SavedPrefs["gamesCompleted"]);

        Play.Restart();
        Assert.Contains("High Score: 4321 (1)", Play.Texts);
    }

    [Fact]
    public void PauseStopsGameTimeAndItsMenuResumesRestartsAndQuits()
    {
        InGame.Begin(quickStart);
        Play.Do("press Pause");
        Assert.True(GameController.gameIsPaused);
        float time = Time.time;
        Play.Do("wait 1");
        // Game time stands still while paused and advances again only after Resume.
        Assert.Equal(time, Time.time);
        Assert.Equal(new[] { "Resume", "Restart", "Background", "Settings", "Quit" },
            GUI.drawn.Where(r => r.kind == "Button").Select(r => r.text));
        Play.Do("click Resume", "wait 0.1");
        Assert.False(GameController.gameIsPaused);
        Assert.True(Time.time > time);

        Play.Do("press Pause", "click Settings", "wait 0.02");
        Assert.Contains("Auto Fire:", Play.Texts);
        Play.Do("click Back", "wait 0.02", "click Background", "wait 0.02");
        Assert.Contains("Random Background On Win:", Play.Texts);
        Play.Do("click Back", "wait 0.02");
        Assert.Contains("Resume", Play.Texts);

        GameController.score = 300;
        // Restarting from the pause menu also clears the pause and restores timeScale to 1.
        Play.Do("click Restart", "wait 0.02");
        Assert.Equal(0, GameController.score);
        Assert.False(GameController.gameIsPaused);
        Assert.Equal(1, Time.timeScale);

        Play.Do("press Pause", "click Quit");
        Assert.True(Application.isQuitting);
    }

    [Fact]
    public void EachSettingChangesTheGameIsSavedAndReadBackByTheNextRun()
    {
        InGame.Begin();
        Play.Do("press Pause", "click Settings", "wait 0.02");
        // Each of these settings starts on, and one click beside its label turns it off.
        foreach (string label in new[] { "Play Training Level:", "Random Level On Win:", "Allow Vibrate:", "Auto Fire:", "Sounds:", "Music:" })
            Play.ToggleBeside(label);
        // The slider click leaves settingsVolume at 5 and AudioListener.volume at 0.5, a tenth of
        // it.
        Play.Do("click Mouse", "click Portrait", "click HorizontalSlider");
        Assert.False(GameController.settingsTrainingLevel || GameController.settingsRandomLevels || GameController.settingsVibrate
            || GameController.settingsAutoFire || GameController.settingsSounds || GameController.settingsMusic);
        Assert.True(GameController.settingsMouse && GameController.settingsScreenOrientationPortrait);
        Assert.False(GameController.settingsScreenOrientationAuto);
        Assert.Equal(5, GameController.settingsVolume, 2);
        Assert.Equal(0.5f, AudioListener.volume, 2);
        Play.Do("click Back", "wait 0.02");
        Assert.Contains("Resume", Play.Texts);

        // The menu of the next run already applies volume, mouse, sounds and music, and the rest
        // apply once Play is clicked. With training off, the game begins at level 2.
        Play.Restart();
        Assert.Equal(0.5f, AudioListener.volume, 2);
        Assert.True(GameController.settingsMouse);
        Assert.False(GameController.settingsSounds || GameController.settingsMusic);
        Play.Do("click Play", "wait 0.02");
        Assert.Equal(2, GameController.level);
        Assert.False(GameController.settingsAutoFire || GameController.settingsVibrate || GameController.settingsRandomLevels);
        Assert.True(GameController.settingsScreenOrientationPortrait);
    }

    [Fact]
    public void OnAndroidTiltOrDragStaysOnAndTiltWaitsForTheCalibration()
    {
        Play.Start(new string[0], android: true);
        Assert.Contains("Tap Screen", Play.Texts);
        Play.Do("click Play", "wait 0.02", "press Pause", "click Settings", "wait 0.02");
        Assert.Contains("Tilt", Play.Texts);
        Assert.DoesNotContain("Mouse", Play.Texts);
        // On Android the page offers Tilt and Drag. Clicking Drag turns drag off and leaves tilt
        // on.
        Play.Do("click Drag");
        Assert.True(GameController.settingsTilt);
        Assert.False(GameController.settingsDrag);
        Play.Do("click Back", "wait 0.02", "click Resume", "wait 0.02");
        // Resuming with tilt on shows the calibration message. The message is gone 3.1 seconds
        // later, once calibratedHorizontal is set, and tilt is saved as 1.
        Assert.Contains("Hold Still, Calibrating Ship Position..", Play.Texts);
        Play.Do("wait 3.1");
        Assert.True(GameController.calibratedHorizontal);
        Assert.DoesNotContain("Hold Still, Calibrating Ship Position..", Play.Texts);
        Assert.Equal("1", Play.SavedPrefs["settingsTilt"]);
    }

    [Fact]
    public void ChoosingABackgroundShowsItHidesTheLastAndIsSaved()
    {
        InGame.Begin(quickStart);
        Assert.True(GameObject.Find("BackgroundStarsFar1").renderer.enabled);
        Play.Do("press Pause", "click Background", "wait 0.02");
        // Galaxy is the third choice, index 2, which is the value saved as settingsBkgSelItem.
        Assert.Equal(new[] { "No Background", "Nebula", "Galaxy", "Planet" },
            GUI.drawn.Where(r => r.kind == "SelectionGrid").Select(r => r.text));
        Play.Do("click Galaxy");
        Assert.True(GameObject.Find("BackgroundStarsFar2").renderer.enabled);
        Assert.False(GameObject.Find("BackgroundStarsFar1").renderer.enabled);
        Play.ToggleBeside("Random Background On Win:");
        Assert.False(GameController.settingsRandomBkgs);
        Assert.Equal("2", Play.SavedPrefs["settingsBkgSelItem"]);
        Assert.Equal("0", Play.SavedPrefs["settingsRandomBkgs"]);

        Play.Restart();
        Play.Do("click Play", "wait 0.02");
        // The next run shows the saved background as soon as the Game scene loads, with the
        // default stars hidden.
        Assert.True(GameObject.Find("BackgroundStarsFar2").renderer.enabled);
        Assert.False(GameObject.Find("BackgroundStarsFar1").renderer.enabled);
    }
}
