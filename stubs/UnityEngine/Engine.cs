// Stand-in for Unity's player loop (UnityEngine): the frame loop with its fixed 1/60 s frame and
// 0.02 s physics step, scene loading by name and index (the host registers each scene as a
// builder), Time, Application, Input (state set by the host), Screen and Debug.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 1f / 60f;
        internal class Invocation { public string method; public float due, rate; }
        class Scene { public string name; public int index; public Action build; }

        static readonly List<Scene> scenes = new List<Scene>();
        static readonly List<(Object obj, float due)> destroyQueue = new List<(Object, float)>();
        static readonly List<(object level, bool additive)> loadQueue = new List<(object, bool)>();
        static readonly Dictionary<Coroutine, Func<bool>> waits = new Dictionary<Coroutine, Func<bool>>();
        static List<GameObject> building;
        static float fixedAccum;
        public static readonly List<string> loadedScenes = new List<string>();

        public static void RegisterScene(string name, int index, Action build) =>
            scenes.Add(new Scene { name = name, index = index, build = build });

        // Drops every object and scene: a fresh engine, as at the start of a program.
        public static void Reset()
        {
            foreach (GameObject g in GameObject.all.ToList()) g.DestroyNow();
            scenes.Clear(); destroyQueue.Clear(); loadQueue.Clear(); waits.Clear();
            Time.time = Time.deltaTime = fixedAccum = 0; Time.timeScale = 1;
            Application.loadedLevel = -1; Application.loadedLevelName = ""; Application.quitRequested = false;
            loadedScenes.Clear();
            Input.Clear(); GUI.Clear(); AudioListener.volume = 1;
        }

        internal static void Created(GameObject g) => building?.Add(g);

        internal static void Awaken(GameObject g)
        {
            if (building != null) return;
            foreach (Transform t in g.transform.SelfAndDescendants().ToList())
                foreach (var mb in t.gameObject.components.OfType<MonoBehaviour>().ToList())
                    if (!mb.awoken && !mb.destroyed && t.gameObject.activeInHierarchy) { mb.awoken = true; mb.Call("Awake"); }
        }

        public static void LoadNow(object level, bool additive)
        {
            Scene s = level is int i ? scenes.FirstOrDefault(x => x.index == i) : scenes.FirstOrDefault(x => x.name == (string)level);
            if (s == null) { Debug.LogError("Level '" + level + "' is not registered"); return; }
            if (!additive)
            {
                foreach (GameObject g in GameObject.all.ToList())
                    if (g.transform.parent == null && !g.keepOnLoad) { SendAll(g, "OnDestroy"); g.DestroyNow(); }
                Application.loadedLevel = s.index;
                Application.loadedLevelName = s.name;
                loadedScenes.Clear();
            }
            loadedScenes.Add(s.name);
            var made = building = new List<GameObject>();
            try { s.build(); }
            finally { building = null; }
            foreach (GameObject g in made.Where(g => g.transform.parent == null)) Awaken(g);
        }

        static void SendAll(GameObject g, string message)
        {
            foreach (Transform t in g.transform.SelfAndDescendants().ToList())
                foreach (var mb in t.gameObject.components.OfType<MonoBehaviour>().ToList()) if (mb.awoken) mb.Call(message);
        }

        internal static void QueueDestroy(Object o, float t) => destroyQueue.Add((o, Time.time + t));
        internal static void QueueLoad(object level, bool additive) => loadQueue.Add((level, additive));

        static List<MonoBehaviour> Live() => GameObject.all.Where(g => g.activeInHierarchy).ToList()
            .SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(m => m.enabled && !m.destroyed).ToList();

        static void Message(string name)
        {
            foreach (MonoBehaviour mb in Live())
                if (mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy && mb.Has(name)) mb.Call(name);
        }

        // One frame of 1/60 s: Awake and Start of what became active, FixedUpdate and physics,
        // Update, Invokes, coroutines, LateUpdate, OnGUI, then deferred destroys and level loads.
        public static void Frame()
        {
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.time += Time.deltaTime;
            foreach (GameObject g in GameObject.all.Where(g => g.transform.parent == null && g.activeInHierarchy).ToList()) Awaken(g);
            foreach (MonoBehaviour mb in Live()) if (!mb.started && mb.awoken) { mb.started = true; mb.Call("Start"); }

            float frameDelta = Time.deltaTime;
            fixedAccum += frameDelta;
            // Each step covers fixedDeltaTime times timeScale of game time, so at timeScale 0.5
            // the steps are 0.01 s long and come as often as at full speed; Unity keeps 0.02 s
            // steps and runs them half as often.
            while (fixedAccum >= Time.fixedDeltaTime * Time.timeScale - 1e-6f && Time.timeScale > 0)
            {
                fixedAccum -= Time.fixedDeltaTime * Time.timeScale;
                Time.deltaTime = Time.fixedDeltaTime * Time.timeScale;
                Message("FixedUpdate");
                Physics.Step(Time.deltaTime);
            }
            Time.deltaTime = frameDelta;

            Message("Update");
            foreach (MonoBehaviour mb in GameObject.all.ToList().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList())
            {
                foreach (Invocation inv in mb.invokes.Where(i => i.due <= Time.time + 1e-5f).ToList())
                {
                    if (mb.destroyed) break;
                    if (inv.rate > 0) inv.due += inv.rate; else mb.invokes.Remove(inv);
                    mb.Call(inv.method);
                }
                if (mb.gameObject.activeInHierarchy)
                    foreach (Coroutine c in mb.coroutines.ToList()) if (!waits.TryGetValue(c, out var w) || w()) Step(mb, c);
            }
            foreach (Animation a in Object.FindObjectsOfType(typeof(Animation))) a.Tick(Time.deltaTime);
            Message("LateUpdate");
            GUI.BeginFrame();
            Message("OnGUI");
            Input.EndFrame();

            foreach (var d in destroyQueue.Where(d => d.due <= Time.time + 1e-5f).ToList())
            {
                destroyQueue.Remove(d);
                if (d.obj is GameObject g) SendAll(g, "OnDestroy");
                else if (d.obj is MonoBehaviour m && m.awoken) m.Call("OnDestroy");
                if (!d.obj.destroyed) d.obj.DestroyNow();
            }
            var loads = loadQueue.ToList();
            loadQueue.Clear();
            foreach (var l in loads) LoadNow(l.level, l.additive);
        }

        internal static void Step(MonoBehaviour mb, Coroutine c)
        {
            waits.Remove(c);
            bool more;
            try { more = !mb.destroyed && c.routine.MoveNext(); }
            catch (Exception e) { Debug.LogError(mb.GetType().Name + " coroutine: " + e); more = false; }
            if (!more) { mb.coroutines.Remove(c); return; }
            object y = c.routine.Current;
            // Only a WWW holds a coroutine back; any other yielded value, such as one of Unity's
            // timed waits, resumes it the next frame, where Unity would wait.
            if (y is WWW www) waits[c] = () => www.isDone;
        }
    }

    public static class Time
    {
        public static float time, deltaTime, timeScale = 1, fixedDeltaTime = 0.02f;
    }

    public static class Application
    {
        public static int loadedLevel = -1;
        public static string loadedLevelName = "";
        public static bool quitRequested;
        // The folder that stands for the game's data folder; the host sets it.
        public static string dataPath = System.IO.Path.Combine(AppContext.BaseDirectory, "Data");
        public static void LoadLevel(string name) => Engine.QueueLoad(name, false);
        public static void LoadLevelAdditive(string name) => Engine.QueueLoad(name, true);
        public static void LoadLevelAdditive(int index) => Engine.QueueLoad(index, true);
        /// <summary>
        /// Only sets quitRequested for the host to read; Unity's Quit shuts the player down.
        /// </summary>
        public static void Quit() => quitRequested = true;
    }

    // Buttons, keys and mouse buttons ("mouse0", "mouse1") share one set of names; the host
    // presses, holds and releases them and sets the axes.
    public static class Input
    {
        static readonly HashSet<string> held = new HashSet<string>(), down = new HashSet<string>(),
            up = new HashSet<string>(), pressed = new HashSet<string>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static void Hold(string n) { if (held.Add(n)) down.Add(n); }
        public static void Release(string n) { if (held.Remove(n)) up.Add(n); }
        public static void Press(string n) { Hold(n); pressed.Add(n); }
        public static void SetAxis(string n, float v) => axes[n] = v;
        internal static void Clear() { held.Clear(); down.Clear(); up.Clear(); pressed.Clear(); axes.Clear(); }
        internal static void EndFrame()
        {
            down.Clear(); up.Clear();
            foreach (string n in pressed) Release(n);
            pressed.Clear();
        }

        public static float GetAxis(string n) => axes.TryGetValue(n, out float v) ? v : 0;
        public static bool GetButton(string n) => held.Contains(n);
        public static bool GetButtonDown(string n) => down.Contains(n);
        public static bool GetButtonUp(string n) => up.Contains(n);
        public static bool GetKeyDown(string n) => down.Contains(n);
        public static bool GetMouseButton(int b) => held.Contains("mouse" + b);
        public static bool GetMouseButtonDown(int b) => down.Contains("mouse" + b);
    }

    public static class Screen
    {
        /// <summary>
        /// These stay 1280 by 720 unless the host assigns them; Unity reports the real window size.
        /// </summary>
        public static int width = 1280, height = 720;
        /// <summary>
        /// Setting it has no effect here; in Unity it locks and hides the cursor.
        /// </summary>
        public static bool lockCursor;
    }

    public static class Debug
    {
        public static void Log(object m) => Console.WriteLine(m);
        public static void LogError(object m) => Console.WriteLine("ERROR: " + m);
    }
}
