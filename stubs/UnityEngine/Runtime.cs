// Plain stand-in of the Unity engine (Unity is not on these machines): time, input fed by the host,
// PlayerPrefs in memory, the application and its scene loads, the log, the screen and the system.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1;
        internal static void Advance(float dt)
        {
            unscaledDeltaTime = dt;
            deltaTime = dt * timeScale; time += deltaTime;
        }
        internal static void Reset() { time = deltaTime = unscaledDeltaTime = 0; timeScale = 1; }
    }

    public enum KeyCode
    {
        None, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow, LeftShift = 304, Mouse0 = 323, Mouse1, Mouse2
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>(), nextPressed = new HashSet<KeyCode>();
        static bool click, nextClick, wasClick;
        static Vector3 mouse;
        public static Vector3 mousePosition => mouse;
        /// <summary>
        /// Touch is always reported as supported in this stub, unlike Unity, where it depends on
        /// the device.
        /// </summary>
        public static bool touchSupported => true;

        public static bool GetKeyDown(KeyCode k) => pressed.Contains(k);
        public static bool GetKey(KeyCode k) => pressed.Contains(k);
        /// <summary>
        /// GetKeyUp is true on the frame a key is pressed in this stub, unlike Unity, where it is
        /// true on the frame the key is released.
        /// </summary>
        public static bool GetKeyUp(KeyCode k) => pressed.Contains(k);
        // Clicks in successive frames are one press held down (a drag): down only on its first frame.
        public static bool GetMouseButtonDown(int b) => b == 0 && click && !wasClick;
        public static bool GetMouseButton(int b) => b == 0 && click;
        /// <summary>
        /// GetMouseButtonUp is true on every clicked frame in this stub, unlike Unity, where it is
        /// true on the frame the button is released.
        /// </summary>
        public static bool GetMouseButtonUp(int b) => b == 0 && click;
        // Axes follow the arrow keys and WASD pressed this frame.
        public static float GetAxis(string name) =>
            name == "Horizontal" ? (GetKey(KeyCode.RightArrow) || GetKey(KeyCode.D) ? 1 : 0) - (GetKey(KeyCode.LeftArrow) || GetKey(KeyCode.A) ? 1 : 0)
            : name == "Vertical" ? (GetKey(KeyCode.UpArrow) || GetKey(KeyCode.W) ? 1 : 0) - (GetKey(KeyCode.DownArrow) || GetKey(KeyCode.S) ? 1 : 0) : 0;

        internal static void Press(KeyCode k) => nextPressed.Add(k);
        internal static void Click(Vector2 p) { nextClick = true; mouse = p; }
        // The host's input given before this frame becomes this frame's.
        internal static void BeginFrame()
        {
            pressed.Clear(); pressed.UnionWith(nextPressed); nextPressed.Clear();
            wasClick = click; click = nextClick; nextClick = false;
        }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Prefs live only in this dictionary and are lost when the process ends, unlike Unity,
        /// which keeps them on disk between runs.
        /// </summary>
        static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();
        public static void SetInt(string key, int value) => prefs[key] = value;
        public static void SetFloat(string key, float value) => prefs[key] = value;
        public static void SetString(string key, string value) => prefs[key] = value;
        public static int GetInt(string key, int defaultValue = 0) => prefs.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => prefs.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => prefs.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static bool HasKey(string key) => prefs.ContainsKey(key);
        public static void DeleteAll() => prefs.Clear();
    }

    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17 }
    public enum ThreadPriority { Low = 0, BelowNormal = 1, Normal = 2, High = 4 }
    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        internal static void Logged(string message, string trace, LogType type) => logMessageReceived?.Invoke(message, trace, type);

        /// <summary>The platform; the host may set it (the stand-in runs as the Linux player).</summary>
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
        public static bool isEditor => platform == RuntimePlatform.WindowsEditor || platform == RuntimePlatform.OSXEditor || platform == RuntimePlatform.LinuxEditor;
        public static bool isMobilePlatform => platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer;
        public static bool isWebPlayer => false;
        public static bool isPlaying => true;
        public static bool isQuitting { get; private set; }
        public static ThreadPriority backgroundLoadingPriority { get; set; } = ThreadPriority.BelowNormal;
        public static string loadedLevelName { get; internal set; } = "";
        public static string persistentDataPath
        {
            get
            {
                var dir = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(dir)) dir = Path.Combine(Path.GetTempPath(), "unity-persistent-data");
                Directory.CreateDirectory(dir);
                return dir;
            }
        }
        /// <summary>
        /// Quit only sets isQuitting in this stub, unlike Unity, where it ends the player.
        /// </summary>
        public static void Quit() => isQuitting = true;
        public static void LoadLevel(string name) => SceneManagement.SceneManager.LoadScene(name);
        public static void LoadLevel(int index) => SceneManagement.SceneManager.LoadScene(index);
        public static AsyncOperation LoadLevelAsync(string name) => SceneManagement.SceneManager.LoadSceneAsync(name);
        public static AsyncOperation LoadLevelAsync(int index) => SceneManagement.SceneManager.LoadSceneAsync(index);
        internal static void Reset() { loadedLevelName = ""; isQuitting = false; platform = RuntimePlatform.LinuxPlayer; }
    }

    /// <summary>A scene load in progress: its progress grows each frame; when done the scene is loaded at the end of that frame.</summary>
    public class AsyncOperation : YieldInstruction
    {
        static readonly List<AsyncOperation> running = new List<AsyncOperation>();
        readonly Action complete;
        public float progress { get; private set; }
        public bool isDone { get; private set; }
        internal AsyncOperation(Action complete) { this.complete = complete; running.Add(this); }
        internal static void StepAll()
        {
            foreach (var op in running.ToList())
            {
                op.progress = Math.Min(1f, op.progress + 0.25f);
                if (op.progress >= 1f) { op.isDone = true; running.Remove(op); op.complete(); }
            }
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Application.Logged(message?.ToString() ?? "Null", "", LogType.Log);
        public static void Log(object message, Object context) => Log(message);
        public static void LogError(object message) => Application.Logged(message?.ToString(), "", LogType.Error);
        public static void LogError(object message, Object context) => LogError(message);
        public static void LogException(Exception ex) => Application.Logged(ex.GetType().Name + ": " + ex.Message, ex.StackTrace, LogType.Exception);
    }

    public static class Screen
    {
        /// <summary>
        /// The screen size is fixed at 1280 by 720 in this stub, unlike Unity, which reports the
        /// real display.
        /// </summary>
        public static int width => 1280;
        public static int height => 720;
    }


    public static class SystemInfo
    {
        public static int graphicsShaderLevel => 30;
        public static int graphicsPixelFillrate => -1;
    }

    public struct LayerMask
    {
        /// <summary>The project's layer names (index = layer), as the tag manager's settings hold them: the "layers:" list of
        /// ProjectSettings/TagManager.asset beside the program when it is shipped, else Unity's defaults; the host may set them.</summary>
        public static string[] layerNames = ReadLayerNames(Path.Combine(AppContext.BaseDirectory, "ProjectSettings", "TagManager.asset"));
        static readonly string[] projectLayerNames = layerNames;
        internal static void Reset() => layerNames = projectLayerNames.ToArray();
        static string[] ReadLayerNames(string file)
        {
            if (!File.Exists(file)) return new[] { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
            var lines = File.ReadAllLines(file).Select(l => l.Trim()).SkipWhile(l => l != "layers:").Skip(1);
            return lines.TakeWhile(l => l.StartsWith("-")).Select(l => l.Substring(1).Trim()).ToArray();
        }
        public int value;
        public static implicit operator int(LayerMask m) => m.value;
        public static implicit operator LayerMask(int v) => new LayerMask { value = v };
        public static int NameToLayer(string name) => Array.IndexOf(layerNames, name);
        public static int GetMask(params string[] names) => names.Select(NameToLayer).Where(l => l >= 0).Aggregate(0, (m, l) => m | 1 << l);
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string name) => UnityEngine.Scene.pendingLoad = name;
        /// <summary>
        /// The index is loaded as a scene named by its digits in this stub, unlike Unity, which
        /// loads the scene at that build index.
        /// </summary>
        public static void LoadScene(int index) => LoadScene(index.ToString());
        public static AsyncOperation LoadSceneAsync(string name) => new AsyncOperation(() => LoadScene(name));
        public static AsyncOperation LoadSceneAsync(int index) => new AsyncOperation(() => LoadScene(index));
    }
}
