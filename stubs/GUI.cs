// Stand-in for Unity's immediate-mode GUI: nothing is drawn; every control of a frame's pass is
// recorded (kind, rect, text or texture name, value) so the host can print the screen, and a click
// the host gives (top-left origin) is seen by the next pass.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object { }

    public class Texture2D : Texture { }

    public enum TextAnchor { UpperLeft, MiddleCenter }

    public class GUIStyle
    {
        public readonly string name;
        public TextAnchor alignment;
        public GUIStyle(string name) { this.name = name; }

        public static implicit operator GUIStyle(string styleName) => GUI.skin.GetStyle(styleName);
    }

    public class GUISkin : Object
    {
        readonly Dictionary<string, GUIStyle> styles = new Dictionary<string, GUIStyle>();

        // Host: a skin with the named styles.
        public GUISkin(params string[] styleNames)
        {
            foreach (string s in styleNames) styles[s] = new GUIStyle(s);
        }

        public GUIStyle GetStyle(string styleName) => styles.TryGetValue(styleName, out GUIStyle s) ? s : null;
    }

    public class Event
    {
        public Vector2 mousePosition;
        public static Event current { get; } = new Event();
    }

    // One control drawn in a frame.
    public class GUIRecord
    {
        public string kind, text, value;
        public Rect rect;
        public override string ToString() => value == null ? $"{kind} {text}" : $"{kind} {text} = {value}";
    }

    public static class GUI
    {
        static readonly GUISkin defaultSkin = new GUISkin("Label");
        static GUISkin current = defaultSkin;
        static Vector2? click, pendingClick;
        static List<GUIRecord> drawing = new List<GUIRecord>();

        // Host: the controls of the last finished pass.
        public static List<GUIRecord> drawn { get; private set; } = new List<GUIRecord>();

        // Host: a click at a point (top-left origin), seen by the next pass.
        public static void Click(Vector2 point) => pendingClick = point;

        public static GUISkin skin { get => current; set => current = value ?? defaultSkin; }
        public static Color color = Color.white;

        internal static void Reset()
        {
            click = pendingClick = null;
            drawn = new List<GUIRecord>();
            current = defaultSkin;
        }

        internal static void BeginPass()
        {
            click = pendingClick;
            pendingClick = null;
            Event.current.mousePosition = click ?? new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
            drawing = new List<GUIRecord>();
            color = Color.white;
        }

        internal static void EndPass()
        {
            drawn = drawing;
            click = null;
        }

        static bool Clicked(Rect r) => click.HasValue && r.Contains(click.Value);

        static void Record(string kind, Rect rect, string text, object value = null) =>
            drawing.Add(new GUIRecord { kind = kind, rect = rect, text = text, value = value?.ToString() });

        public static void Label(Rect position, string text) => Record("Label", position, text);
        /// <summary>
        /// The style is ignored here; in Unity it sets how the label looks.
        /// </summary>
        public static void Label(Rect position, string text, GUIStyle style) => Record("Label", position, text);
        public static void Box(Rect position, string text) => Record("Box", position, text);
        public static void DrawTexture(Rect position, Texture image) => Record("DrawTexture", position, image?.name);

        public static bool Button(Rect position, string text)
        {
            Record("Button", position, text);
            return Clicked(position);
        }

        public static bool Toggle(Rect position, bool value, string text)
        {
            if (Clicked(position)) value = !value;
            Record("Toggle", position, text, value);
            return value;
        }

        public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue)
        {
            if (Clicked(position))
                value = leftValue + (click.Value.x - position.x) / position.width * (rightValue - leftValue);
            Record("HorizontalSlider", position, "", value);
            return value;
        }

        // Records one cell a texture; a click returns the index of the cell under it.
        public static int SelectionGrid(Rect position, int selected, Texture[] texts, int xCount)
        {
            int rows = (texts.Length + xCount - 1) / xCount;
            float w = position.width / xCount, h = position.height / rows;
            Rect Cell(int i) => new Rect(position.x + i % xCount * w, position.y + i / xCount * h, w, h);
            for (int i = 0; i < texts.Length; i++)
                if (Clicked(Cell(i))) selected = i;
            for (int i = 0; i < texts.Length; i++)
                Record("SelectionGrid", Cell(i), texts[i].name, i == selected);
            return selected;
        }

        /// <summary>
        /// Returns scrollPosition unchanged and clips nothing, while Unity returns the position as
        /// the user has scrolled it.
        /// </summary>
        public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect) => scrollPosition;

        public static void EndScrollView() { }
    }
}
