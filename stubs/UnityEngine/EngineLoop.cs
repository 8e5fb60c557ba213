// Stand-in for the Unity player loop (EngineLoop is the stand-in's own driver API, used by host/ and tests/) and for
// the engine's static state: Time, Input, KeyCode, Screen, QualitySettings, Application, Debug, SceneManager.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class EngineLoop
    {
        public const float FrameTime = 1f / 60f;
        public static event Action FrameUpdate;
        public static Action<string> SceneBuilder;
        public static string DataPath = Env("UNITY_DATA_PATH") ?? AppContext.BaseDirectory;
        static string s_PersistentDataPath;
        public static string PersistentDataPath
        {
            get { return s_PersistentDataPath ?? Env("PERSISTENT_DATA_PATH") ?? Path.Combine(DataPath, "persistent"); }
            set { s_PersistentDataPath = value; }
        }

        internal sealed class Invocation
        {
            public MonoBehaviour Owner;
            public string Name;
            public double Due;
        }

        internal static readonly List<GameObject> s_Objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> s_Invokes = new List<Invocation>();
        internal static readonly List<Object> s_ToDestroy = new List<Object>();
        internal static string s_PendingScene;
        internal static int s_Frame;
        internal static double Now { get { return s_Frame * (double)FrameTime; } }

        static string Env(string name)
        {
            var v = Environment.GetEnvironmentVariable(name);
            return string.IsNullOrEmpty(v) ? null : v;
        }

        public static IEnumerable<GameObject> Roots
        {
            get { return s_Objects.Where(g => !g.m_Destroyed && !g.m_Prefab && g.transform.m_Parent is null).ToArray(); }
        }

        public static GameObject NewPrefab(string name) { return new GameObject(name) { m_Prefab = true }; }
        public static void SetKey(KeyCode key, bool down) { Input.Set(key, down); }
        public static void SetAxis(string name, float value) { Input.s_Axes[name] = value; }
        public static void SetScreen(int width, int height)
        {
            Screen.width = width;
            Screen.height = height;
        }

        public static void Run(float seconds)
        {
            for (int n = (int)Math.Ceiling(seconds / FrameTime - 1e-4); n > 0; n--) Step();
        }

        public static void Step()
        {
            s_Frame++;
            Input.NextFrame();
            for (int i = 0; i < s_Behaviours.Count; i++)
            {
                var b = s_Behaviours[i];
                if (b.m_On && !b.m_Started)
                {
                    b.m_Started = true;
                    b.Call(MonoBehaviour.StartIdx);
                }
            }
            // FixedUpdate runs exactly once per Step here, right before Update, whereas Unity runs
            // it zero or more times per frame on its own fixed timestep.
            Each(MonoBehaviour.FixedUpdateIdx);
            Each(MonoBehaviour.UpdateIdx);
            for (int i = 0, n = s_Coroutines.Count; i < n; i++)
            {
                var c = s_Coroutines[i];
                if (c.m_Done) continue;
                bool ready;
                try { ready = c.Ready; }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    c.m_Done = true;
                    continue;
                }
                if (ready) c.Advance();
            }
            s_Coroutines.RemoveAll(c => c.m_Done);
            foreach (var inv in s_Invokes.Where(i => i.Due <= Now + 1e-6).OrderBy(i => i.Due).ToArray())
            {
                if (!s_Invokes.Remove(inv)) continue;
                var m = MonoBehaviour.FindMethod(inv.Owner.GetType(), inv.Name);
                if (m == null) Debug.LogError("Trying to Invoke method: " + inv.Owner.GetType().Name + "." + inv.Name + " couldn't be called.");
                else inv.Owner.Run(m);
            }
            if (FrameUpdate != null)
                foreach (Action a in FrameUpdate.GetInvocationList())
                {
                    try { a(); }
                    catch (Exception e) { Debug.LogException(e); }
                }
            Each(MonoBehaviour.LateUpdateIdx);
            EndOfFrame();
        }

        static void Each(int which)
        {
            for (int i = 0, n = s_Behaviours.Count; i < n; i++)
            {
                var b = s_Behaviours[i];
                if (b.m_On && b.m_Started) b.Call(which);
            }
        }

        static void EndOfFrame()
        {
            while (s_ToDestroy.Count > 0)
            {
                var list = s_ToDestroy.ToArray();
                s_ToDestroy.Clear();
                foreach (var o in list) o.DestroyNow();
            }
            if (s_PendingScene != null)
            {
                var scene = s_PendingScene;
                s_PendingScene = null;
                foreach (var g in Roots) if (!g.m_KeepOnLoad) g.DestroyNow();
                try { SceneBuilder?.Invoke(scene); }
                catch (Exception e) { Debug.LogException(e); }
            }
            s_Behaviours.RemoveAll(b => b.m_Destroyed);
            s_Objects.RemoveAll(g => g.m_Destroyed);
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (var c in s_Coroutines) if (ReferenceEquals(c.m_Owner, owner)) c.m_Done = true;
        }

        public static void Reset()
        {
            foreach (var g in s_Objects.ToArray()) if (g.transform.m_Parent is null) g.DestroyNow();
            s_Objects.Clear();
            s_Behaviours.Clear();
            s_Coroutines.Clear();
            s_Invokes.Clear();
            s_ToDestroy.Clear();
            s_PendingScene = null;
            s_Frame = 0;
            Input.Clear();
            PlayerPrefs.s_Prefs = null;
            Debug.LoggedExceptions.Clear();
        }
    }

    /// <summary>
    /// Every frame lasts exactly FrameTime, and time is the frame count times FrameTime, with no
    /// wall clock or timeScale; Unity measures real frame durations and defaults fixedDeltaTime to
    /// 0.02, not 1/60.
    /// </summary>
    public static class Time
    {
        public static float time { get { return (float)EngineLoop.Now; } }
        public static float deltaTime { get { return EngineLoop.FrameTime; } }
        public static float unscaledDeltaTime { get { return EngineLoop.FrameTime; } }
        public static float fixedDeltaTime { get { return EngineLoop.FrameTime; } }
        public static int frameCount { get { return EngineLoop.s_Frame; } }
    }

    /// <summary>
    /// Only None and LeftControl are defined, with Unity's values; no other Unity key name exists
    /// here.
    /// </summary>
    public enum KeyCode { None = 0, LeftControl = 306 }

    public static class Input
    {
        static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>(), s_Down = new HashSet<KeyCode>(), s_Up = new HashSet<KeyCode>(),
            s_NextDown = new HashSet<KeyCode>(), s_NextUp = new HashSet<KeyCode>();
        internal static readonly Dictionary<string, float> s_Axes = new Dictionary<string, float>();

        public static bool GetKey(KeyCode key) { return s_Held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return s_Down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return s_Up.Contains(key); }
        /// <summary>
        /// Returns the raw value set through EngineLoop.SetAxis with no smoothing, and an axis
        /// never set reads 0 instead of the ArgumentException Unity throws for an axis that isn't
        /// set up.
        /// </summary>
        public static float GetAxis(string axisName) { return GetAxisRaw(axisName); }
        public static float GetAxisRaw(string axisName) { return s_Axes.TryGetValue(axisName, out var v) ? v : 0f; }

        internal static void Set(KeyCode key, bool down)
        {
            if (down ? s_Held.Add(key) : s_Held.Remove(key)) (down ? s_NextDown : s_NextUp).Add(key);
        }
        internal static void NextFrame()
        {
            s_Down.Clear();
            s_Down.UnionWith(s_NextDown);
            s_NextDown.Clear();
            s_Up.Clear();
            s_Up.UnionWith(s_NextUp);
            s_NextUp.Clear();
        }
        internal static void Clear()
        {
            foreach (var s in new[] { s_Held, s_Down, s_Up, s_NextDown, s_NextUp }) s.Clear();
            s_Axes.Clear();
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Starts at 720 by 1280 and changes only through EngineLoop.SetScreen, not with any real
        /// window.
        /// </summary>
        public static int width { get; internal set; } = 720;
        public static int height { get; internal set; } = 1280;
    }

    public static class QualitySettings
    {
        /// <summary>
        /// Only stored; frame pacing here ignores it, as it ignores Application.targetFrameRate.
        /// </summary>
        public static int vSyncCount { get; set; }
    }

    public static partial class Application
    {
        public static string dataPath { get { return EngineLoop.DataPath; } }
        public static string persistentDataPath { get { return EngineLoop.PersistentDataPath; } }
        public static int targetFrameRate { get; set; } = -1;
    }

    public static class Debug
    {
        public static Action<string> Output = Console.WriteLine;
        public static readonly List<Exception> LoggedExceptions = new List<Exception>();

        public static void Log(object message) { Output?.Invoke(message == null ? "Null" : message.ToString()); }
        public static void LogWarning(object message) { Output?.Invoke("Warning: " + message); }
        public static void LogError(object message) { Output?.Invoke("Error: " + message); }
        public static void LogException(Exception exception)
        {
            LoggedExceptions.Add(exception);
            Output?.Invoke("Exception: " + exception);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// The scene is built at the end of the current Step by EngineLoop.SceneBuilder, and the
        /// name is not checked against any list of scenes.
        /// </summary>
        public static void LoadScene(string sceneName) { EngineLoop.s_PendingScene = sceneName; }
    }
}
