// Stand-in for Unity's runtime services: Time, Debug, Input (set by the start), PlayerPrefs (in memory, saved to a
// file on Save), Application, Screen, SystemInfo, SceneManager and the inspector attributes. Nothing is rendered.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>Game time advances this fixed step a frame.</summary>
        public static float Step = 0.02f;
        public static float timeScale = 1f;
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get { return Step; } }
        /// <summary>
        /// The setter ignores the value and the step stays Step, unlike Unity, where this sets the
        /// fixed update interval.
        /// </summary>
        public static float fixedDeltaTime { get { return Step; } set { } }
        /// <summary>
        /// Counts game steps, not wall-clock time as in Unity.
        /// </summary>
        public static float realtimeSinceStartup { get { return unscaledTime; } }
        public static float timeSinceLevelLoad { get { return time; } }
        public static int frameCount { get; private set; }

        internal static void Advance()
        {
            // Every frame lasts Step scaled by timeScale, unlike Unity, where deltaTime is the
            // measured frame time; with Step 0.02 and timeScale 0.5, time grows 0.01 a frame.
            deltaTime = Step * timeScale;
            time += deltaTime;
            unscaledTime += Step;
            frameCount++;
        }
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public interface ILogger
    {
        bool logEnabled { get; set; }
    }

    class Logger : ILogger
    {
        public bool logEnabled { get; set; } = true;
    }

    public static class Debug
    {
        static readonly Logger log = new Logger();

        public static ILogger logger { get { return log; } }

        public static ILogger unityLogger { get { return log; } }

        /// <summary>Where the game's log goes (standard output); the tests may listen here.</summary>
        public static event Action<LogType, string> Logged;

        static void Write(LogType type, object message)
        {
            if (!log.logEnabled) return;
            string text = message == null ? "Null" : message.ToString();
            Console.WriteLine(type == LogType.Log ? text : "[" + type + "] " + text);
            Logged?.Invoke(type, text);
        }

        public static void Log(object message) { Write(LogType.Log, message); }

        public static void Log(object message, Object context) { Write(LogType.Log, message); }

        public static void LogFormat(string format, params object[] args) { Write(LogType.Log, string.Format(format, args)); }

        public static void LogWarning(object message) { Write(LogType.Warning, message); }

        public static void LogWarning(object message, Object context) { Write(LogType.Warning, message); }

        public static void LogError(object message) { Write(LogType.Error, message); }

        public static void LogError(object message, Object context) { Write(LogType.Error, message); }

        public static void LogErrorFormat(string format, params object[] args) { Write(LogType.Error, string.Format(format, args)); }

        public static void LogException(Exception exception) { Write(LogType.Exception, exception); }

        public static void DrawLine(Vector3 start, Vector3 end) { }

        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }

        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }

        public static void DrawRay(Vector3 start, Vector3 dir) { }

        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }

        /// <summary>
        /// Logs as an error, unlike Unity, which logs a failed assertion with LogType.Assert.
        /// </summary>
        public static void Assert(bool condition) { if (!condition) LogError("Assertion failed"); }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public Vector2 deltaPosition;
        public TouchPhase phase;
        public int tapCount;
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> up = new HashSet<KeyCode>();
        static readonly List<Touch> touchList = new List<Touch>();
        public static Vector3 mousePosition;
        public static Vector2 mouseScrollDelta;
        public static bool multiTouchEnabled = true;

        /// <summary>The start presses and releases keys (mouse buttons are KeyCode.Mouse0..6).</summary>
        public static void Press(KeyCode key)
        {
            if (held.Add(key)) down.Add(key);
        }

        public static void Release(KeyCode key)
        {
            if (held.Remove(key)) up.Add(key);
        }

        public static void SetTouches(params Touch[] touches)
        {
            touchList.Clear();
            touchList.AddRange(touches);
        }

        internal static void EndFrame()
        {
            down.Clear();
            up.Clear();
        }

        public static bool GetKey(KeyCode key) { return held.Contains(key); }

        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }

        public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }

        public static bool GetKey(string name) { return GetKey(ParseKey(name)); }

        public static bool GetKeyDown(string name) { return GetKeyDown(ParseKey(name)); }

        public static bool GetKeyUp(string name) { return GetKeyUp(ParseKey(name)); }

        static KeyCode ParseKey(string name)
        {
            KeyCode k;
            // An unknown name reads as KeyCode.None and so as not pressed, unlike Unity, which
            // throws; names are parsed as enum names, so Unity names with spaces such as "left
            // shift" are unknown here.
            return Enum.TryParse(name, true, out k) ? k : KeyCode.None;
        }

        public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }

        public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }

        public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }

        public static bool anyKey { get { return held.Count > 0; } }

        public static bool anyKeyDown { get { return down.Count > 0; } }

        public static int touchCount { get { return touchList.Count; } }

        public static Touch[] touches { get { return touchList.ToArray(); } }

        public static Touch GetTouch(int index) { return touchList[index]; }

        /// <summary>
        /// Always 0, unlike Unity, which reads the configured axes from keys, mouse and sticks.
        /// </summary>
        public static float GetAxis(string axis) { return 0f; }

        public static float GetAxisRaw(string axis) { return 0f; }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, object> values = new Dictionary<string, object>();

        /// <summary>The file Save writes to and the start reads from; null keeps them in memory only.</summary>
        public static string FilePath;

        public static void Load(string path)
        {
            FilePath = path;
            values = new Dictionary<string, object>();
            if (path == null || !File.Exists(path)) return;
            foreach (var pair in JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(path)))
                values[pair.Key] = pair.Value is long l ? (object)(int)l : pair.Value is double d ? (object)(float)d : pair.Value;
        }

        public static void Save()
        {
            if (FilePath != null) File.WriteAllText(FilePath, JsonConvert.SerializeObject(values));
        }

        public static void DeleteAll() { values.Clear(); }

        public static void DeleteKey(string key) { values.Remove(key); }

        public static bool HasKey(string key) { return values.ContainsKey(key); }

        public static void SetInt(string key, int value) { values[key] = value; }

        public static void SetFloat(string key, float value) { values[key] = value; }

        public static void SetString(string key, string value) { values[key] = value; }

        public static int GetInt(string key) { return GetInt(key, 0); }

        public static int GetInt(string key, int defaultValue)
        {
            object v;
            return values.TryGetValue(key, out v) && v is int i ? i : defaultValue;
        }

        public static float GetFloat(string key) { return GetFloat(key, 0f); }

        public static float GetFloat(string key, float defaultValue)
        {
            object v;
            return values.TryGetValue(key, out v) && v is float f ? f : defaultValue;
        }

        public static string GetString(string key) { return GetString(key, ""); }

        public static string GetString(string key, string defaultValue)
        {
            object v;
            return values.TryGetValue(key, out v) && v is string s ? s : defaultValue;
        }
    }

    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17 }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public enum SystemLanguage { Afrikaans = 0, Arabic = 1, Basque = 2, Belarusian = 3, Bulgarian = 4, Catalan = 5, Chinese = 6, Czech = 7, Danish = 8, Dutch = 9, English = 10, Estonian = 11, Faroese = 12, Finnish = 13, French = 14, German = 15, Greek = 16, Hebrew = 17, Hungarian = 18, Icelandic = 19, Indonesian = 20, Italian = 21, Japanese = 22, Korean = 23, Latvian = 24, Lithuanian = 25, Norwegian = 26, Polish = 27, Portuguese = 28, Romanian = 29, Russian = 30, SerboCroatian = 31, Slovak = 32, Slovenian = 33, Spanish = 34, Swedish = 35, Thai = 36, Turkish = 37, Ukrainian = 38, Vietnamese = 39, ChineseSimplified = 40, ChineseTraditional = 41, Unknown = 42 }

    public static class Application
    {
        /// <summary>Set by the start: the game's src/Assets folder.</summary>
        public static string dataPath = "Assets";
        public static RuntimePlatform platform = RuntimePlatform.WindowsEditor;
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static SystemLanguage systemLanguage = SystemLanguage.English;
        public static int targetFrameRate = -1;
        public static bool runInBackground;
        public static string version = "1.0";

        public static string streamingAssetsPath { get { return Path.Combine(dataPath, "StreamingAssets"); } }

        /// <summary>
        /// A fixed folder in the system temp directory, unlike Unity's folder per company and
        /// product.
        /// </summary>
        public static string persistentDataPath { get { return Path.Combine(Path.GetTempPath(), "duel-game"); } }

        public static bool isPlaying { get { return true; } }

        public static bool isMobilePlatform { get { return platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer; } }

        /// <summary>
        /// Only WindowsEditor counts, so with OSXEditor or LinuxEditor set this is false, unlike
        /// Unity, where it is true in any editor.
        /// </summary>
        public static bool isEditor { get { return platform == RuntimePlatform.WindowsEditor; } }

        public static bool QuitRequested { get; private set; }

        public static void Quit()
        {
            Debug.Log("[Engine] Application.Quit");
            QuitRequested = true;
            Engine.ApplicationQuit();
        }

        /// <summary>
        /// Only logs the address, while Unity opens it.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("[Engine] OpenURL " + url); }
    }

    public static class Screen
    {
        public static int width = 1920;
        public static int height = 1080;
        public static int sleepTimeout;
        public static bool fullScreen = true;
        public static ScreenOrientation orientation = ScreenOrientation.LandscapeLeft;
    }

    public enum ScreenOrientation { Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5 }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier = "device-" + Environment.MachineName;
        public static string deviceModel = "stand-in";
        public static string deviceName = Environment.MachineName;
        public static string operatingSystem = Environment.OSVersion.ToString();
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class HideInInspector : Attribute { }

    /// <summary>
    /// These attributes drop their arguments, unlike Unity's, which keep them as fields such as
    /// HeaderAttribute.header.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SpaceAttribute : Attribute { public SpaceAttribute() { } public SpaceAttribute(float height) { } }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class TextAreaAttribute : Attribute { public TextAreaAttribute() { } public TextAreaAttribute(int min, int max) { } }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute { public RequireComponent(Type type) { } public RequireComponent(Type a, Type b) { } }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class DisallowMultipleComponent : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class ContextMenu : Attribute { public ContextMenu(string itemName) { } }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name;
        public int buildIndex;

        public bool isLoaded { get { return name != null; } }

        public bool IsValid() { return name != null; }

        public GameObject[] GetRootGameObjects()
        {
            return Engine.AllSceneObjects().Where(g => g.transform.parent == null).ToArray();
        }
    }

    public static class SceneManager
    {
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() { return new Scene { name = Engine.activeScene, buildIndex = Engine.activeSceneIndex }; }

        /// <summary>
        /// Always 1, and sceneCountInBuildSettings below is 0 or 1 by whether scene 0 has a name,
        /// unlike Unity, which counts all loaded and all listed scenes.
        /// </summary>
        public static int sceneCount { get { return 1; } }

        public static int sceneCountInBuildSettings { get { return Engine.SceneName(0) == null ? 0 : 1; } }

        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }

        /// <summary>
        /// The mode is ignored and an additive load is requested the same way as a single one,
        /// unlike Unity, which adds the scene for Additive.
        /// </summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            Engine.RequestScene(sceneName);
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            string name = Engine.SceneName(sceneBuildIndex);
            if (name == null) Debug.Log("[Engine] LoadScene(" + sceneBuildIndex + "): no such scene");
            else LoadScene(name);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            LoadScene(sceneName);
            var op = new AsyncOperation();
            // The operation is finished at once, unlike Unity, where it reports progress while the
            // scene loads.
            op.Finish();
            return op;
        }

        internal static void RaiseLoaded()
        {
            sceneLoaded?.Invoke(GetActiveScene(), LoadSceneMode.Single);
        }
    }
}
