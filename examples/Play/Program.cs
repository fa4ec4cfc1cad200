using System;
using System.IO;
using UnityEngine;

// The host's part: registers the scenes, loads "FirstScene", then plays the commands read from
// standard input until they end or the game quits. Settings and high score persist in MinoArmada.prefs.
public static class Program
{
    public static void Main(string[] args)
    {
        if (Array.IndexOf(args, "--android") >= 0) Application.platform = RuntimePlatform.Android;
        PlayerPrefs.Open(Path.Combine(Directory.GetCurrentDirectory(), "MinoArmada.prefs"));
        Scenes.Register();
        Engine.Start("FirstScene");
        Engine.Frame();
        string line;
        while (!Application.isQuitting && (line = Console.ReadLine()) != null)
            Commands.Execute(line, Console.Out);
        if (Application.isQuitting) Console.WriteLine("The game has quit.");
    }
}
