/*
 * Checks the main menu scene and the ship's controls. Each test starts a fresh program with chosen
 * saved prefs and sends input commands such as axis, mouse, drag, tilt, hold and press. It then
 * reads back the drawn GUI texts, counts of scene objects, and the ship's screen position.
 * Positions come from Play.OnScreen on the 1280 by 752 screen that Play.Start sets up.
 */
using System.Linq;
using UnityEngine;
using Xunit;

[Collection("engine")]
public class MenuAndShipTests
{
    [Fact]
    public void MainMenuShowsTheSavedHighScoreAndTheSavedWayToMove()
    {
        // The saved gamesCompleted value appears in brackets after the high score.
        Play.Start("highScore=1200", "gamesCompleted=3", "settingsDrag=0", "settingsMouse=1");
        Assert.Contains("High Score: 1200 (3)", Play.Texts);
        Assert.Contains("Galaxy Defense War", Play.Texts);
        Assert.Contains("Mouse", Play.Texts);
        Assert.Contains("Space", Play.Texts);
        Assert.Equal("DrawTexture", Play.Control("lives3").kind);
        FirstSceneController menu = (FirstSceneController)GameObject.Find("FirstSceneController").GetComponent(typeof(FirstSceneController));
        Assert.True(((AudioSource)menu.firstSceneMusic.GetComponent(typeof(AudioSource))).isPlaying);
        // Moving the mouse onto the menu's Shield object removes it and shows a shield count of
        // 10.
        Vector3 shield = Play.OnScreen(GameObject.Find("Shield"));
        Play.Do($"mouse {shield.x} {shield.y}", "wait 0.04");
        Assert.Null(GameObject.Find("Shield"));
        Assert.Contains("Shield Up: 10", Play.Texts);

        // A run with no saved score or games shows 0, with 1 in brackets.
        Play.Start("settingsTilt=1");
        Assert.Contains("High Score: 0 (1)", Play.Texts);
        Assert.Contains("Tilt & Drag", Play.Texts);
    }

    [Fact]
    public void PlayLoadsTheGameAndQuitEndsTheProgram()
    {
        Play.Start();
        Play.Do("click Play");
        Assert.Equal("Game", Application.loadedLevelName);
        Assert.NotNull(GameObject.Find("GameController"));
        Assert.Null(GameObject.Find("FirstSceneController"));

        Play.Start();
        Play.Do("click Quit", "wait 1");
        Assert.True(Application.isQuitting);
        // Clicking a label that is not drawn writes a message to Play.output and does not throw.
        Play.Do("click Nothing Here");
        Assert.Contains("No control \"Nothing Here\" on screen.", Play.output.ToString());
    }

    [Fact]
    public void ArrowKeysMoveAndBankTheShipAndItStaysOnScreen()
    {
        Play.Start();
        float startX = Play.Ship.transform.position.x;
        Play.Do("axis Horizontal 1", "wait 0.5");
        Assert.True(Play.Ship.transform.position.x > startX + 1);
        // A right bank leaves the z angle just under 360 degrees, which is why the check is above
        // 300.
        Assert.True(Play.Ship.transform.eulerAngles.z > 300, "banks right");
        Play.Do("axis Vertical 1", "wait 10");
        Vector3 corner = Play.OnScreen(Play.Ship);
        // After 10 seconds of up-right input, the ship rests near the top-right corner, at least
        // 30 and 10 pixels inside the 1280 by 752 edges.
        Assert.InRange(corner.x, 1200, 1280 - 30);
        Assert.InRange(corner.y, 700, 752 - 10);
        Play.Do("axis Horizontal -1", "axis Vertical -1", "wait 10");
        corner = Play.OnScreen(Play.Ship);
        Assert.InRange(corner.x, 50, 60);
        Assert.InRange(corner.y, 65, 75);
    }

    [Fact]
    public void WithTheMouseSettingTheShipFollowsTheMouse()
    {
        Play.Start("settingsDrag=0", "settingsMouse=1");
        Play.Do("mouse 900 500", "wait 0.1");
        Vector3 at = Play.OnScreen(Play.Ship);
        // The third argument compares to one decimal place.
        Assert.Equal(900, at.x, 1);
        Assert.Equal(500, at.y, 1);
    }

    [Fact]
    public void OnAndroidTheShipFollowsAFingerDragAndTheTilt()
    {
        Play.Start(new[] { "settingsTilt=1" }, android: true);
        Vector3 start = Play.OnScreen(Play.Ship);
        Play.Do("drag 200 100");
        Vector3 dragged = Play.OnScreen(Play.Ship);
        // A drag moves the ship by the same number of screen pixels. The tilt afterwards must
        // carry it more than 50 pixels further right within half a second.
        Assert.Equal(start.x + 200, dragged.x, 0);
        Assert.Equal(start.y + 100, dragged.y, 0);
        Play.Do("tilt 0 -0.5", "wait 0.5");
        Assert.True(Play.OnScreen(Play.Ship).x > dragged.x + 50);
    }

    [Fact]
    public void Fire1FiresOneVolleyAnIntervalAndEachLaserTypeItsLasers()
    {
        Play.Start();
        Play.Do("hold Fire1", "wait 2");
        // Holding Fire1 for 2 seconds gives three volleys, one fire sound each.
        Assert.Equal(3, Play.Count("FireSound(Clone)"));
        Play.Do("release Fire1");

        // These are the laser counts for laserType 0 to 6. The one-second wait before each press
        // lets the count cover only the new volley.
        int[] lasers = { 1, 2, 3, 5, 7, 9, 13 };
        for (int type = 0; type < lasers.Length; type++)
        {
            FireScript.laserType = type;
            Play.Do("wait 1", "press Fire1");
            Assert.Equal(lasers[type], Play.Count("Laser(Clone)"));
        }
    }
}
