using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

// The typed commands that stand in for a player's input: one command a line.
public static class Commands
{
    static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

    // The places of the words that must be numbers, by command.
    static readonly Dictionary<string, int[]> numberWords = new Dictionary<string, int[]>
    {
        ["wait"] = new[] { 1 }, ["axis"] = new[] { 2 }, ["mouse"] = new[] { 1, 2 }, ["tilt"] = new[] { 1, 2 }, ["drag"] = new[] { 1, 2 },
    };

    public static void Execute(string line, TextWriter output)
    {
        // Splits on spaces only. A blank line does nothing.
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        // Every listed place must exist and parse as a number in the invariant culture, or nothing
        // runs. This is why the Number calls below cannot throw. For example, "mouse 10" reports
        // and does nothing because place 2 is missing.
        if (numberWords.TryGetValue(words[0], out int[] at) && !at.All(i => i < words.Length && float.TryParse(words[i], CultureInfo.InvariantCulture, out _)))
        {
            output.WriteLine($"Missing numbers: {line.Trim()}");
            return;
        }
        // Everything after the command word, with inner spaces kept, so a button or control name
        // may contain spaces. For example, "click Start Game" gives "Start Game".
        string rest = line.Trim().Substring(words[0].Length).Trim();
        switch (words[0])
        {
            case "wait": Engine.Run(Number(words[1])); break;
            case "click": Click(rest, output); break;
            case "hold": Input.SetButton(rest, true); break;
            case "release": Input.SetButton(rest, false); break;
            // Holds for one frame and releases for one, so both the press and the release are seen
            // by the game.
            case "press":
                Input.SetButton(rest, true);
                Engine.Frame();
                Input.SetButton(rest, false);
                Engine.Frame();
                break;
            case "axis": Input.SetAxis(words[1], Number(words[2])); break;
            case "mouse": Input.mousePosition = new Vector3(Number(words[1]), Number(words[2]), 0); break;
            case "tilt": Input.acceleration = new Vector3(Number(words[1]), Number(words[2]), -1); break;
            case "drag": Drag(Number(words[1]), Number(words[2])); break;
            case "screen":
                foreach (GUIRecord r in GUI.drawn) output.WriteLine(r);
                break;
            case "objects":
                // Ordinal ordering keeps the listing the same whatever the current culture is.
                foreach (var g in Engine.sceneObjects.GroupBy(o => o.name).OrderBy(g => g.Key, StringComparer.Ordinal))
                    output.WriteLine($"{g.Key}: {g.Count()}");
                break;
            default: output.WriteLine($"Unknown command: {line.Trim()}"); break;
        }
    }

    // Clicks the middle of the control drawn last frame whose text is TEXT, or, for a control with no text, whose kind is TEXT
    // ("TEXT #N": the N-th of them),
    // then runs one frame more, so that what is drawn next shows what the click did.
    static void Click(string text, TextWriter output)
    {
        // The " #N" suffix only counts when it follows at least one character and N parses.
        // Otherwise the whole text is the name. For example, "Play #2" picks the second control
        // titled "Play".
        int nth = 1, mark = text.LastIndexOf(" #", StringComparison.Ordinal);
        if (mark > 0 && int.TryParse(text.Substring(mark + 2), out nth)) text = text.Substring(0, mark);
        // An N of zero or below is treated as 1.
        GUIRecord control = GUI.drawn.Where(r => r.text == text || r.text == "" && r.kind == text).Skip(Math.Max(nth, 1) - 1).FirstOrDefault();
        if (control == null)
        {
            output.WriteLine($"No control \"{text}\" on screen.");
            return;
        }
        GUI.Click(control.rect.center);
        Engine.Frame();
        Engine.Frame();
    }

    // One finger put down in the middle of the screen, then moved by DX, DY pixels over ten frames.
    static void Drag(float dx, float dy)
    {
        Vector2 at = new Vector2(Screen.width / 2f, Screen.height / 2f);
        Input.SetTouch(new Touch { phase = TouchPhase.Moved, position = at });
        Engine.Frame();
        // Each step is a tenth of the whole drag, so the ten moves add up to DX, DY. For example,
        // 100, -50 gives steps of 10, -5. The first frame puts the finger down with no delta.
        Vector2 step = new Vector2(dx / 10, dy / 10);
        for (int i = 0; i < 10; i++)
        {
            at = new Vector2(at.x + step.x, at.y + step.y);
            Input.SetTouch(new Touch { phase = TouchPhase.Moved, position = at, deltaPosition = step });
            Engine.Frame();
        }
        // Lifting the finger ends the touch, so later frames see no touch.
        Input.SetTouch(null);
    }
}
