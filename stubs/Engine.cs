// Stand-in for the Unity engine's frame loop and host services: MonoBehaviour messages called by
// name, Invoke, coroutines, trigger checks, Time, Application (scene loading through builders the
// host registers), Screen, Input, PlayerPrefs and Handheld. Headless; the host drives it through Engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Coroutine : YieldInstruction
    {
        internal IEnumerator body;
        internal int yieldFrame;
        internal float resumeTime;
    }

    public class MonoBehaviour : Behaviour
    {
        class Invocation
        {
            public MethodInfo method;
            public float time, repeatRate;
        }

        bool started;
        List<Invocation> invocations = new List<Invocation>();
        List<Coroutine> coroutines = new List<Coroutine>();

        internal override Component CopyTo(GameObject owner)
        {
            MonoBehaviour b = (MonoBehaviour)base.CopyTo(owner);
            b.started = false;
            b.invocations = new List<Invocation>();
            b.coroutines = new List<Coroutine>();
            return b;
        }

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
            return methods[(type, name)] = found;
        }

        // Calls a message by name, public or private; an exception is written out and the frame goes on.
        internal void Send(string message, params object[] args)
        {
            MethodInfo m = FindMethod(GetType(), message);
            if (m != null && m.GetParameters().Length == args.Length) Call(m, args);
        }

        void Call(MethodInfo m, object[] args)
        {
            try { m.Invoke(this, args); }
            catch (TargetInvocationException e) { Engine.Report(e.InnerException); }
        }

        public void Invoke(string methodName, float time) => Schedule(methodName, time, -1);

        public void InvokeRepeating(string methodName, float time, float repeatRate) => Schedule(methodName, time, repeatRate);

        void Schedule(string methodName, float time, float repeatRate)
        {
            MethodInfo m = FindMethod(GetType(), methodName);
            if (m == null) throw new MissingMethodException(GetType().Name, methodName);
            invocations.Add(new Invocation { method = m, time = Time.time + time, repeatRate = repeatRate });
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine c = new Coroutine { body = routine };
            if (Step(c)) coroutines.Add(c);
            return c;
        }

        public Coroutine StartCoroutine_Auto(IEnumerator routine) => StartCoroutine(routine);

        // Runs a coroutine up to its next yield; false once it has ended.
        static bool Step(Coroutine c)
        {
            bool more;
            try { more = c.body.MoveNext(); }
            catch (Exception e) { Engine.Report(e); return false; }
            if (!more) return false;
            c.yieldFrame = Engine.frameCount;
            // Any yielded value other than WaitForSeconds, a Coroutine included, resumes on the
            // next frame; Unity instead waits for a yielded Coroutine to finish.
            c.resumeTime = c.body.Current is WaitForSeconds w ? Time.time + w.seconds : float.MinValue;
            return true;
        }

        internal void FrameUpdate()
        {
            if (!started)
            {
                started = true;
                Send("Start");
            }
            if (this) Send("Update");
        }

        internal void RunInvocations()
        {
            foreach (Invocation i in invocations.ToList())
            {
                if (!this) return;
                if (Time.time < i.time) continue;
                if (i.repeatRate >= 0) i.time += i.repeatRate;
                else invocations.Remove(i);
                Call(i.method, null);
            }
        }

        internal void RunCoroutines()
        {
            foreach (Coroutine c in coroutines.ToList())
            {
                if (!this) return;
                if (c.yieldFrame >= Engine.frameCount || Time.time < c.resumeTime) continue;
                if (!Step(c)) coroutines.Remove(c);
            }
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float timeSinceLevelLoad { get; internal set; }
        public static float timeScale { get; set; } = 1;
    }

    public enum RuntimePlatform { WindowsEditor, WindowsPlayer, LinuxPlayer, Android }

    public static class Application
    {
        internal static string pendingLevel;

        public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
        public static string loadedLevelName { get; internal set; }
        public static bool isQuitting { get; internal set; }

        public static void LoadLevel(string name) => pendingLevel = name;

        public static void Quit() => isQuitting = true;
    }

    public enum ScreenOrientation { Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Screen
    {
        static ScreenOrientation current = ScreenOrientation.LandscapeLeft;

        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 752;
        public static int sleepTimeout;
        public static bool showCursor = true;

        // AutoRotation keeps the way the device is held; on an Android host a portrait orientation
        // makes the screen taller than wide and a landscape one wider.
        public static ScreenOrientation orientation
        {
            get => current;
            set
            {
                // AutoRotation is ignored here and the orientation stays as it was, whereas Unity
                // turns on automatic rotation.
                if (value == ScreenOrientation.AutoRotation) return;
                current = value;
                bool portrait = value == ScreenOrientation.Portrait || value == ScreenOrientation.PortraitUpsideDown;
                if (Application.platform == RuntimePlatform.Android && portrait == width > height)
                    (width, height) = (height, width);
            }
        }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position, deltaPosition;
    }

    public static class Input
    {
        static readonly HashSet<string> held = new HashSet<string>(), down = new HashSet<string>(), up = new HashSet<string>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static Touch? touch;

        public static Vector3 mousePosition { get; set; }
        public static Vector3 acceleration { get; set; }

        // Host: presses (true) or lets go of (false) a button; down and up last one frame.
        public static void SetButton(string name, bool pressed)
        {
            if (pressed && held.Add(name)) down.Add(name);
            if (!pressed && held.Remove(name)) up.Add(name);
        }

        // Host: a raw axis value, -1..1.
        public static void SetAxis(string name, float value) => axes[name] = value;

        // Host: the one touch, or none.
        public static void SetTouch(Touch? value) => touch = value;

        public static bool GetButton(string name) => held.Contains(name);
        public static bool GetButtonDown(string name) => down.Contains(name);
        public static bool GetButtonUp(string name) => up.Contains(name);
        public static float GetAxisRaw(string name) => axes.TryGetValue(name, out float v) ? v : 0;
        public static int touchCount => touch.HasValue ? 1 : 0;
        /// <summary>
        /// The index is ignored, so every index gives the one touch, unlike Unity, where each index
        /// gives its own touch.
        /// </summary>
        public static Touch GetTouch(int index) => touch.Value;

        internal static void EndFrame()
        {
            down.Clear();
            up.Clear();
        }

        internal static void Reset()
        {
            held.Clear();
            EndFrame();
            axes.Clear();
            touch = null;
            mousePosition = acceleration = Vector3.zero;
        }
    }

    // Ints and floats by key, kept in a plain key=value text file that the host names.
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        static string file;
        static bool dirty;

        // Host: the file that holds the values; what it holds is read now.
        public static void Open(string path)
        {
            file = path;
            values.Clear();
            if (!File.Exists(path)) return;
            foreach (string line in File.ReadAllLines(path))
            {
                int eq = line.IndexOf('=');
                if (eq < 0) continue;
                string key = line.Substring(0, eq), text = line.Substring(eq + 1);
                if (int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i)) values[key] = i;
                else if (float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out float f)) values[key] = f;
            }
        }

        public static int GetInt(string key) => values.TryGetValue(key, out object v) && v is int i ? i : 0;
        public static float GetFloat(string key) => values.TryGetValue(key, out object v) && v is float f ? f : 0;
        public static bool HasKey(string key) => values.ContainsKey(key);
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);

        static void Set(string key, object value)
        {
            if (values.TryGetValue(key, out object old) && old.Equals(value)) return;
            values[key] = value;
            dirty = true;
        }

        static string Text(object v)
        {
            if (v is int i) return i.ToString(CultureInfo.InvariantCulture);
            string s = ((float)v).ToString("R", CultureInfo.InvariantCulture);
            return s.Contains('.') || s.Contains('E') ? s : s + ".0";
        }

        /// <summary>
        /// Changed values are written to the file at the end of every frame that changed them,
        /// while Unity writes PlayerPrefs on Save or on quitting.
        /// </summary>
        internal static void Flush()
        {
            if (!dirty || file == null) return;
            File.WriteAllLines(file, values.Select(kv => kv.Key + "=" + Text(kv.Value)));
            dirty = false;
        }
    }

    public static class Handheld
    {
        /// <summary>
        /// An empty body here; in Unity this vibrates the handheld device.
        /// </summary>
        public static void Vibrate() { }
    }

    // The host's side of the engine: scene builders, loading, and the frame loop.
    public static class Engine
    {
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static readonly HashSet<(int, int)> touching = new HashSet<(int, int)>();

        public static float frameStep = 0.02f;
        public static int frameCount { get; private set; }
        public static readonly List<Exception> errors = new List<Exception>();

        // The live scene objects, in the order they were made.
        public static IEnumerable<GameObject> sceneObjects => Scene.objects.Where(o => o.Live);

        internal static void Report(Exception e)
        {
            errors.Add(e);
            Console.Error.WriteLine(e);
        }

        public static void RegisterScene(string name, Action build) => builders[name] = build;

        // Starts afresh: no scene, time at 0, no input, then loads the given scene.
        public static void Start(string scene)
        {
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            Time.time = Time.timeSinceLevelLoad = 0;
            Time.timeScale = 1;
            frameCount = 0;
            errors.Clear();
            Input.Reset();
            GUI.Reset();
            Application.isQuitting = false;
            Load(scene);
        }

        // Every scene object goes, statics stay; the builder makes the new scene, then it awakens.
        static void Load(string scene)
        {
            Application.pendingLevel = null;
            Scene.Clear();
            touching.Clear();
            Application.loadedLevelName = scene;
            Time.timeSinceLevelLoad = 0;
            builders[scene]();
            foreach (GameObject o in Scene.objects.ToList())
                if (o) o.Awaken();
        }

        static List<MonoBehaviour> Behaviours() =>
            Scene.objects.Where(o => o.Live).SelectMany(o => o.Behaviours).ToList();

        public static void Frame()
        {
            frameCount++;
            // deltaTime is a fixed frameStep times timeScale rather than Unity's measured frame
            // time; at 0.02 s, "wait 1" runs 50 frames.
            Time.deltaTime = frameStep * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.timeSinceLevelLoad += Time.deltaTime;

            foreach (MonoBehaviour b in Behaviours()) if (b) b.FrameUpdate();
            foreach (MonoBehaviour b in Behaviours()) if (b) b.RunInvocations();
            foreach (MonoBehaviour b in Behaviours()) if (b) b.RunCoroutines();
            CheckTriggers();
            GUI.BeginPass();
            foreach (MonoBehaviour b in Behaviours()) if (b) b.Send("OnGUI");
            GUI.EndPass();
            Scene.DestroyPending();
            PlayerPrefs.Flush();
            Input.EndFrame();
            if (Application.pendingLevel != null) Load(Application.pendingLevel);
        }

        // Runs frames for the given seconds of frame steps, or until the game quits.
        public static void Run(float seconds)
        {
            for (int n = (int)Math.Round(seconds / frameStep); n > 0 && !Application.isQuitting; n--) Frame();
        }

        // Pairs of colliders that have come within the sum of their radii since the frame before; an object
        // destroyed earlier in the frame still takes part until the frame ends, as in Unity.
        static void CheckTriggers()
        {
            List<Collider> colliders = Scene.objects.Where(o => o.Live)
                .SelectMany(o => o.components.OfType<Collider>()).ToList();
            HashSet<(int, int)> now = new HashSet<(int, int)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    if (a.gameObject == b.gameObject) continue;
                    // Any two colliders on different objects within the sum of their radii
                    // trigger, with none of Unity's isTrigger or Rigidbody conditions, and only
                    // OnTriggerEnter is ever sent, no Stay or Exit.
                    float reach = a.radius + b.radius;
                    if ((a.transform.position - b.transform.position).sqrMagnitude > reach * reach) continue;
                    (int, int) pair = (a.gameObject.id, b.gameObject.id);
                    now.Add(pair);
                    if (touching.Contains(pair)) continue;
                    foreach (MonoBehaviour m in a.gameObject.Behaviours.ToList()) m.Send("OnTriggerEnter", b);
                    foreach (MonoBehaviour m in b.gameObject.Behaviours.ToList()) m.Send("OnTriggerEnter", a);
                }
            touching.Clear();
            touching.UnionWith(now);
        }
    }
}
