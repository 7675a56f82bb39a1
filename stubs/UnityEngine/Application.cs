// Stand-in for Unity's Application, Debug, PlayerPrefs, Screen, Input and SystemInfo; settable where a device would decide.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum LogType { Error, Assert, Warning, Log, Exception }
    public enum UserAuthorization { WebCam = 1, Microphone = 2 }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public enum KeyCode { None = 0, Escape = 27, Space = 32, A = 97, D = 100, Q = 113, S = 115, W = 119, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Home = 278 }
    public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        internal static void RaiseLog(string message, string stack, LogType type) => logMessageReceived?.Invoke(message, stack, type);

        // Settings of the start program (and of each test), fixed by the device or the build in Unity.
        public static string persistentDataPath
        {
            get => s_persistent;
            set { s_persistent = value; Directory.CreateDirectory(value); PlayerPrefs.Reload(); }
        }
        static string s_persistent = Path.Combine(Path.GetTempPath(), "game-data");
        public static string dataPath { get; set; } = "Assets";
        public static string streamingAssetsPath { get; set; } = "Assets/StreamingAssets";
        /// <summary>
        /// Gives the system temp folder here; Unity gives a cache folder that belongs to this
        /// application.
        /// </summary>
        public static string temporaryCachePath => Path.GetTempPath();
        public static string version { get; set; } = "1.0";
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        /// <summary>
        /// Always true here; Unity gives false while the editor is not in play mode.
        /// </summary>
        public static bool isPlaying => true;
        public static bool isMobilePlatform => platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer;
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }

        /// <summary>Ends the game: OnApplicationQuit on every behaviour, then the start program stops its loop.</summary>
        public static void Quit()
        {
            if (Engine.QuitRequested) return;
            Debug.Log("[engine] Application.Quit");
            foreach (Component c in Engine.AllComponents(true).ToArray())
                if (c is MonoBehaviour mb) Engine.Call(mb, "OnApplicationQuit");
            Engine.QuitRequested = true;
        }

        // No permission dialog here: what is asked for is granted.
        static readonly HashSet<UserAuthorization> s_granted = new HashSet<UserAuthorization>();
        public static AsyncOperation RequestUserAuthorization(UserAuthorization mode)
        {
            s_granted.Add(mode);
            AsyncOperation op = new AsyncOperation();
            op.Finish();
            return op;
        }
        public static bool HasUserAuthorization(UserAuthorization mode) => s_granted.Contains(mode);
    }

    public static class Debug
    {
        /// <summary>Where log lines go (the console by default).</summary>
        public static TextWriter Writer { get; set; } = Console.Out;
        static void Write(object message, LogType type, string stack = "")
        {
            string text = message?.ToString() ?? "Null";
            Writer?.WriteLine((type == LogType.Log ? "" : type + ": ") + text +
                (type == LogType.Exception && stack != null ? "\n" + string.Join("\n", stack.Split('\n').Take(4)) : ""));
            Application.RaiseLog(text, stack, type);
        }
        public static void Log(object message) => Write(message, LogType.Log);
        /// <summary>
        /// The context object is ignored here; in Unity it links the message to that object in the
        /// editor console.
        /// </summary>
        public static void Log(object message, Object context) => Write(message, LogType.Log);
        public static void LogWarning(object message) => Write(message, LogType.Warning);
        public static void LogWarning(object message, Object context) => Write(message, LogType.Warning);
        public static void LogError(object message) => Write(message, LogType.Error);
        public static void LogError(object message, Object context) => Write(message, LogType.Error);
        public static void LogException(Exception e) => Write(e.GetType().Name + ": " + e.Message, LogType.Exception, e.StackTrace);
        /// <summary>
        /// Draws nothing here; in Unity the line shows in the editor's Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color = default(Color), float duration = 0) { }
    }

    // Kept in a file under Application.persistentDataPath, written at each change, so saves survive a restart.
    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> s_values;
        static string File => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
        static Dictionary<string, JsonElement> Values
        {
            get
            {
                if (s_values == null)
                    s_values = System.IO.File.Exists(File)
                        ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(System.IO.File.ReadAllText(File))
                        : new Dictionary<string, JsonElement>();
                return s_values;
            }
        }
        internal static void Reload() => s_values = null;
        static void Set(string key, object value)
        {
            Values[key] = JsonSerializer.SerializeToElement(value);
            Save();
        }
        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            System.IO.File.WriteAllText(File, JsonSerializer.Serialize(Values));
        }
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value ?? "");
        public static int GetInt(string key, int defaultValue = 0) =>
            Values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.Number ? (e.TryGetInt32(out int i) ? i : (int)e.GetDouble()) : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) =>
            Values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.Number ? (float)e.GetDouble() : defaultValue;
        public static string GetString(string key, string defaultValue = "") =>
            Values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.String ? e.GetString() : defaultValue;
        public static bool HasKey(string key) => Values.ContainsKey(key);
    }

    public static class Screen
    {
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
        /// <summary>
        /// Fixed at 320 here; Unity reports the device's screen density, or 0 when it is unknown.
        /// </summary>
        public static float dpi => 320;
        public static int sleepTimeout { get; set; }
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
        public int tapCount { get; set; }
    }

    // Keys, mouse and touches are set by the start program or a test; "down" and "up" compare with the last frame.
    public static class Input
    {
        static readonly HashSet<KeyCode> s_keys = new HashSet<KeyCode>(), s_lastKeys = new HashSet<KeyCode>();
        static readonly bool[] s_mouse = new bool[3], s_lastMouse = new bool[3];
        static Vector3 s_lastMousePosition;
        static Touch[] s_touches = new Touch[0];

        public static Vector3 mousePosition { get; set; }
        public static bool multiTouchEnabled { get; set; } = true;
        public static void SetMouseButton(int button, bool down) => s_mouse[button] = down;

        public static bool GetKey(KeyCode key) => s_keys.Contains(key);
        public static bool GetKeyDown(KeyCode key) => s_keys.Contains(key) && !s_lastKeys.Contains(key);
        public static bool GetMouseButton(int button) => s_mouse[button];
        public static bool GetMouseButtonDown(int button) => s_mouse[button] && !s_lastMouse[button];
        public static bool GetMouseButtonUp(int button) => !s_mouse[button] && s_lastMouse[button];
        // "Mouse X": the pointer's move across since the last frame, at the usual 0.1 sensitivity.
        public static float GetAxis(string name) => name == "Mouse X" ? (mousePosition.x - s_lastMousePosition.x) * 0.1f : 0;
        public static int touchCount => s_touches.Length;
        public static Touch[] touches => (Touch[])s_touches.Clone();
        public static Touch GetTouch(int index) => s_touches[index];

        internal static void EndFrame()
        {
            s_lastKeys.Clear(); s_lastKeys.UnionWith(s_keys);
            Array.Copy(s_mouse, s_lastMouse, 3);
            s_lastMousePosition = mousePosition;
        }
        internal static void Clear()
        {
            s_keys.Clear(); s_lastKeys.Clear();
            Array.Clear(s_mouse, 0, 3); Array.Clear(s_lastMouse, 0, 3);
            s_touches = new Touch[0]; mousePosition = s_lastMousePosition = Vector3.zero;
        }
    }

    public static class SystemInfo
    {
        /// <summary>
        /// Gives the machine name here; Unity gives an identifier that is unique to the device.
        /// </summary>
        public static string deviceUniqueIdentifier => Environment.MachineName;
        /// <summary>
        /// A fixed text here; Unity reports the device's model name.
        /// </summary>
        public static string deviceModel => "stand-in";
        public static string deviceName => Environment.MachineName;
        public static string operatingSystem => Environment.OSVersion.ToString();
    }
}
