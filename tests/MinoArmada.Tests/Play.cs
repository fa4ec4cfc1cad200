using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// Tests share the engine's statics and scene, so they must not run in parallel.
/// </summary>
[CollectionDefinition("engine", DisableParallelization = true)]
public class EngineCollection { }

// Starts the game as examples/Play does, as a fresh program would, and plays typed commands.
static class Play
{
    public static readonly StringWriter output = new StringWriter();
    public static string prefsFile;

    // Every static of the game's scripts as a new program starts with it, taken before any test runs.
    static readonly List<(FieldInfo field, object value)> initialStatics =
        typeof(GameController).Assembly.GetTypes()
            .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            .Where(f => !f.IsLiteral && !f.IsInitOnly)
            .Select(f => (f, f.GetValue(null))).ToList();

    /// <summary>
    /// Puts back the values taken before any test ran. Constants and readonly fields were never
    /// taken, since they cannot be set back. Reference values come back as the same objects, so
    /// changes made inside those objects stay.
    /// </summary>
    static void FreshStatics()
    {
        foreach ((FieldInfo field, object value) in initialStatics) field.SetValue(null, value);
    }

    public static void Start(string[] prefs, bool android = false)
    {
        // Statics go back first, so no earlier test's state reaches the new scene.
        FreshStatics();
        Application.platform = android ? RuntimePlatform.Android : RuntimePlatform.LinuxPlayer;
        // The tests' pixel ranges and the orientation flip assume this 1280 by 752 landscape
        // screen.
        Screen.width = 1280;
        Screen.height = 752;
        Screen.orientation = ScreenOrientation.LandscapeLeft;
        // Each start gets its own prefs file, and Restart reads back what this run saved into it.
        prefsFile = Path.GetTempFileName();
        File.WriteAllLines(prefsFile, prefs);
        PlayerPrefs.Open(prefsFile);
        // A fixed seed makes random level orders and drop rolls the same on every run.
        UnityEngine.Random.InitState(7);
        output.GetStringBuilder().Clear();
        Scenes.Register();
        Engine.Start("FirstScene");
        // One frame draws the first menu, so Texts has something to read.
        Engine.Frame();
    }

    public static void Start(params string[] prefs) => Start(prefs, false);

    // A new run of the program with the prefs the last one saved.
    public static void Restart() => Start(File.ReadAllLines(prefsFile));

    public static void Do(params string[] commands)
    {
        foreach (string c in commands) Commands.Execute(c, output);
    }

    public static List<string> Texts => GUI.drawn.Select(r => r.text).ToList();

    public static GUIRecord Control(string text) => GUI.drawn.FirstOrDefault(r => r.text == text);

    // Clicks the first toggle drawn after the label with the given text, as a player clicks beside a label.
    public static void ToggleBeside(string label)
    {
        // With no such label, FindIndex gives -1 and Skip(-1) skips nothing, so the first toggle
        // on screen is clicked.
        int at = GUI.drawn.FindIndex(r => r.text == label);
        // First throws when no toggle follows the label.
        GUI.Click(GUI.drawn.Skip(at).First(r => r.kind == "Toggle").rect.center);
        // A frame lets the game act on the click.
        Engine.Frame();
    }

    public static int Count(string name) => Engine.sceneObjects.Count(o => o.name == name);

    public static GameObject Ship => GameObject.FindWithTag("Player");

    public static Vector3 OnScreen(GameObject go) => Camera.main.WorldToScreenPoint(go.transform.position);

    /// <summary>
    /// Each line is split at '='. A key written twice makes ToDictionary throw.
    /// </summary>
    public static Dictionary<string, string> SavedPrefs =>
        File.ReadAllLines(prefsFile).Select(l => l.Split('=')).ToDictionary(p => p[0], p => p[1]);
}

// The Game scene's own objects, for tests that set up a moment of play.
static class InGame
{
    // Starts the program, saved prefs given, clicks Play and runs the Game scene's first frame.
    public static void Begin(params string[] prefs)
    {
        Play.Start(prefs);
        Play.Do("click Play");
        Engine.Frame();
    }

    public static GameController Controller => (GameController)GameObject.Find("GameController").GetComponent(typeof(GameController));

    public static GameObject Spawn(GameObject prefab, Vector3 at) => (GameObject)Object.Instantiate(prefab, at, Quaternion.identity);

    public static GameObject Spawn(GameObject prefab, float x, float z) => Spawn(prefab, new Vector3(x, GameController.optimalYHeightForObjects, z));

    public static GameObject Enemy(int kind, float x, float z) =>
        (GameObject)Object.Instantiate(Controller.enemies[kind], new Vector3(x, GameController.optimalYHeightForObjects, z), GameController.enemiesRotationVector);

    // Player lasers where the target is, as a volley may bring them: they hit on the next frame.
    public static void Hit(GameObject target, int lasers = 1)
    {
        for (int i = 0; i < lasers; i++) Spawn(((FireScript)Controller.player.GetComponent(typeof(FireScript))).laserObj, target.transform.position);
        Engine.Frame();
    }

    public static T Part<T>(GameObject go) where T : Component => (T)go.GetComponent(typeof(T));
}
