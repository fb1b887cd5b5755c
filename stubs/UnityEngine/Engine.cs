// Stand-in for the Unity engine (not Unity's code): the frame loop, levels, time, input, screen,
// preferences and resources. Engine is the host's part: it is not Unity's API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Object> dying = new List<Object>();
        static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static int frame, pendingLevel = -1;
        static bool inFrame;

        class Routine { public MonoBehaviour owner; public IEnumerator body; public int frame; public float until; }

        public static void AddScene(string name, Action build) => scenes.Add((name, build));

        public static void Reset()
        {
            objects.Clear(); dying.Clear(); scenes.Clear(); routines.Clear(); Physics.touching.Clear();
            PlayerPrefs.values.Clear(); Input.axes.Clear();
            QualitySettings.SetQualityLevel(5);
            Time.timeScale = 1; Time.time = 0; pendingLevel = -1;
            Input.acceleration = Vector3.zero; Input.touches = new Touch[0];
            Application.platform = RuntimePlatform.LinuxPlayer; Application.loadedLevel = 0; Application.loadedLevelName = "";
            Screen.width = 1280; Screen.height = 720; Screen.dpi = 96;
        }

        internal static int SceneIndex(string name) => scenes.FindIndex(s => s.name == name);
        internal static bool HasScene(int index) => index >= 0 && index < scenes.Count;

        internal static void Load(int index)
        {
            if (!HasScene(index)) Debug.LogError("Level " + index + " is not in the build list");
            else if (inFrame) pendingLevel = index;
            else LoadNow(index);
        }

        static void LoadNow(int index)
        {
            foreach (GameObject g in objects) g.destroyed = true;
            objects.Clear(); routines.Clear(); Physics.touching.Clear();
            Application.loadedLevel = index;
            Application.loadedLevelName = scenes[index].name;
            scenes[index].build();
            Send(Scripts(), "OnLevelWasLoaded", index);
        }

        internal static IEnumerable<T> Components<T>() =>
            objects.Where(g => g.Active).SelectMany(g => g.components.OfType<T>()).ToList();

        static List<MonoBehaviour> Scripts() => Components<MonoBehaviour>().Where(Live).ToList();
        static bool Live(MonoBehaviour b) => !b.Dead && b.enabled && b.gameObject.Active;

        public static void Frame()
        {
            inFrame = true;
            frame++;
            // Every frame lasts 0.02 s of game time times timeScale, unlike Unity, where deltaTime
            // follows the real frame time.
            Time.deltaTime = 0.02f * Time.timeScale;
            Time.time += Time.deltaTime;
            List<MonoBehaviour> waiting() => Scripts().Where(b => !b.started).ToList();
            // Only Start is sent to new scripts; Awake and OnEnable are never called here, unlike
            // Unity, so work a script does in them does not happen.
            for (var fresh = waiting(); fresh.Count > 0; fresh = waiting())
                foreach (MonoBehaviour b in fresh) { b.started = true; Call(b, "Start", null); }
            List<MonoBehaviour> running() => Scripts().Where(b => b.started).ToList();
            if (Time.timeScale > 0)
            {
                // FixedUpdate runs exactly once per frame, unlike Unity, which may run it zero or
                // several times per frame.
                Send(running(), "FixedUpdate", null);
                Physics.Step(Time.deltaTime);
            }
            Send(running(), "Update", null);
            foreach (Routine r in routines.ToList())
                if (!Live(r.owner)) routines.Remove(r);
                else if (frame > r.frame && Time.time >= r.until - 1e-5f) Advance(r);
            Send(running(), "LateUpdate", null);
            foreach (Object o in dying.ToList()) Kill(o);
            dying.Clear();
            inFrame = false;
            if (pendingLevel >= 0) { int level = pendingLevel; pendingLevel = -1; LoadNow(level); }
        }

        public static void Quit() => Send(Scripts(), "OnApplicationQuit", null);

        static void Kill(Object o)
        {
            o.destroyed = true;
            if (o is GameObject g)
            {
                foreach (Transform child in g.transform.children.ToList()) Kill(child.gameObject);
                g.transform.parent = null;
                objects.Remove(g);
            }
            else if (o is Component c) c.gameObject.components.Remove(c);
        }

        internal static void Send(IEnumerable<MonoBehaviour> to, string message, object arg)
        {
            foreach (MonoBehaviour b in to)
                if (Live(b)) Call(b, message, arg);
        }

        static void Call(MonoBehaviour b, string message, object arg)
        {
            var key = (b.GetType(), message);
            if (!methods.TryGetValue(key, out MethodInfo m))
                methods[key] = m = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m == null) return;
            try
            {
                if (m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { arg }) is IEnumerator e) StartRoutine(b, e);
            }
            catch (TargetInvocationException x) { Debug.LogError(x.InnerException); }
        }

        internal static void StartRoutine(MonoBehaviour owner, IEnumerator body)
        {
            var r = new Routine { owner = owner, body = body };
            routines.Add(r);
            Advance(r);
        }

        static void Advance(Routine r)
        {
            try
            {
                if (!r.body.MoveNext()) { routines.Remove(r); return; }
            }
            catch (Exception x) { routines.Remove(r); Debug.LogError(x); return; }
            r.frame = frame;
            r.until = r.body.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
        }
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer, WP8Player }

    public static class Application
    {
        public static RuntimePlatform platform;
        public static int loadedLevel { get; internal set; }
        public static string loadedLevelName { get; internal set; } = "";
        public static void LoadLevel(string name) => Engine.Load(Engine.SceneIndex(name));
        public static void LoadLevel(int index) => Engine.Load(index);
        /// <summary>
        /// Loads as LoadLevel does and returns nothing, unlike Unity, which loads in the background
        /// and returns an AsyncOperation.
        /// </summary>
        public static void LoadLevelAsync(int index) => Engine.Load(index);
        public static bool CanStreamedLevelBeLoaded(int index) => Engine.HasScene(index);
        public static float GetStreamProgressForLevel(int index) => Engine.HasScene(index) ? 1 : 0;
        /// <summary>
        /// Only prints the address, unlike Unity, which opens it.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("OpenURL " + url);
    }

    /// <summary>
    /// Values live in memory only and are lost when the process ends, unlike Unity, which keeps
    /// them between runs.
    /// </summary>
    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
        public static void SetInt(string key, int value) => values[key] = value;
        public static void SetFloat(string key, float value) => values[key] = value;
        public static void DeleteAll() => values.Clear();
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public static class Resources
    {
        /// <summary>
        /// Only finds .txt files under Assets/Resources on disk, as text assets, unlike Unity,
        /// which loads any resource type from the built game.
        /// </summary>
        public static Object Load(string path)
        {
            string file = Path.Combine("Assets", "Resources", path + ".txt");
            return File.Exists(file) ? new TextAsset { name = path, text = File.ReadAllText(file) } : null;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public static class QualitySettings
    {
        static int level = 5;
        public static int GetQualityLevel() => level;
        public static void SetQualityLevel(int index) => level = Math.Clamp(index, 0, 5);
    }

    public struct Touch
    {
        public Vector2 position;
    }

    public static class Input
    {
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static Vector3 acceleration;
        public static Touch[] touches = new Touch[0];
        public static float GetAxis(string name) => axes.TryGetValue(name, out float v) ? v : 0;
        public static void SetAxis(string name, float value) => axes[name] = value;
    }

    public static class Screen
    {
        public static int width = 1280, height = 720;
        public static float dpi = 96;
    }
}
