// Stand-in for Unity's Time, Debug, Application, Screen, PlayerPrefs, Random, SystemInfo and the inspector
// attributes: headless, a desktop player with a fixed landscape screen; PlayerPrefs kept in memory and in a file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static partial class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        /// <summary>
        /// Equal to deltaTime here, with no smoothing across frames as in Unity.
        /// </summary>
        public static float smoothDeltaTime => deltaTime;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        /// <summary>
        /// Reads the scaled clock directly, unlike Unity, where fixedTime moves in steps of
        /// fixedDeltaTime.
        /// </summary>
        public static float fixedTime => time;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }
        public static float realtimeSinceStartup => unscaledTime;
        public static float timeSinceLevelLoad => time;

        internal static void Advance(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt; unscaledTime += dt;
            // Unlike Unity, which clamps deltaTime to Time.maximumDeltaTime, any step given to
            // Advance passes through whole.
            deltaTime = dt * timeScale; time += deltaTime;
        }
    }

    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

    public static partial class Debug
    {
        public static bool isDebugBuild => true;
        static void Write(LogType type, object message)
        {
            var text = message?.ToString() ?? "Null";
            Console.WriteLine((type == LogType.Log ? "" : type + ": ") + text);
            Application.Raise(text, type);
        }
        public static void Log(object message) => Write(LogType.Log, message);
        public static void Log(object message, Object context) => Write(LogType.Log, message);
        public static void LogFormat(string format, params object[] args) => Write(LogType.Log, string.Format(format, args));
        public static void LogWarning(object message) => Write(LogType.Warning, message);
        public static void LogWarning(object message, Object context) => Write(LogType.Warning, message);
        public static void LogWarningFormat(string format, params object[] args) => Write(LogType.Warning, string.Format(format, args));
        public static void LogError(object message) => Write(LogType.Error, message);
        public static void LogError(object message, Object context) => Write(LogType.Error, message);
        public static void LogErrorFormat(string format, params object[] args) => Write(LogType.Error, string.Format(format, args));
        public static void LogException(Exception e) => Write(LogType.Exception, e);
        public static void LogException(Exception e, Object context) => Write(LogType.Exception, e);
        public static void Assert(bool condition) { if (!condition) Write(LogType.Assert, "Assertion failed"); }
        public static void Assert(bool condition, object message) { if (!condition) Write(LogType.Assert, message); }
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void Break() { }
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11,
        LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17
    }
    public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }
    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese,
        Finnish, French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian,
        Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish,
        Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown, Hungarian = 18
    }

    public static partial class Application
    {
        public static RuntimePlatform platform => RuntimePlatform.WindowsPlayer;
        public static bool isEditor => false;
        public static bool isMobilePlatform => false;
        public static bool isPlaying => true;
        public static bool isFocused => true;
        public static string identifier => "com.program.casino";
        public static string bundleIdentifier => identifier;
        public static string productName => "Program";
        public static string companyName => "Program";
        public static string version => "1.0.0";
        public static string unityVersion => "2019.4.0f1";
        public static SystemLanguage systemLanguage => SystemLanguage.English;
        public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }
        /// <summary>
        /// Unlike Unity's fixed per-app folder, the path comes from the PROGRAM_DATA_PATH
        /// environment variable or else a folder under the system temp path, and the folder is
        /// created on each read.
        /// </summary>
        public static string persistentDataPath
        {
            get
            {
                var p = Environment.GetEnvironmentVariable("PROGRAM_DATA_PATH");
                if (string.IsNullOrEmpty(p)) p = Path.Combine(Path.GetTempPath(), "program-data");
                Directory.CreateDirectory(p);
                return p;
            }
        }
        /// <summary>
        /// The same folder as persistentDataPath, whereas Unity keeps a separate cache folder.
        /// </summary>
        public static string temporaryCachePath => persistentDataPath;
        public static string dataPath => AppContext.BaseDirectory;
        public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");

        /// What OpenURL was asked to open, in order.
        public static readonly List<string> OpenedUrls = new List<string>();
        /// <summary>
        /// Nothing is opened, unlike Unity; the URL is recorded in OpenedUrls and logged.
        /// </summary>
        public static void OpenURL(string url) { OpenedUrls.Add(url); Debug.Log("OpenURL " + url); }
        public static bool Quitting { get; private set; }
        /// <summary>
        /// The process keeps running, unlike Unity's player, which exits; only Quitting is set and
        /// the call is logged.
        /// </summary>
        public static void Quit() { Quitting = true; Debug.Log("Application.Quit"); }
        /// <summary>
        /// The exit code is ignored.
        /// </summary>
        public static void Quit(int exitCode) => Quit();

        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        public static event LogCallback logMessageReceivedThreaded;
        /// <summary>
        /// Listeners get an empty stack trace for every log type, unlike Unity, which passes a
        /// stack trace with errors and exceptions.
        /// </summary>
        internal static void Raise(string text, LogType type)
        {
            logMessageReceived?.Invoke(text, "", type);
            logMessageReceivedThreaded?.Invoke(text, "", type);
        }
    }

    public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5, Landscape = 3 }
    public enum DeviceOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, FaceUp = 5, FaceDown = 6 }

    public static partial class Screen
    {
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static float dpi => 96f;
        public static bool fullScreen { get; set; } = true;
        public static int sleepTimeout { get; set; }
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
        public static bool autorotateToPortrait { get; set; }
        public static bool autorotateToPortraitUpsideDown { get; set; }
        public static bool autorotateToLandscapeLeft { get; set; } = true;
        public static bool autorotateToLandscapeRight { get; set; } = true;
        public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
    }

    public static partial class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static partial class SystemInfo
    {
        /// <summary>
        /// Fixed answers instead of the host's own, unlike Unity; only operatingSystem reads the
        /// machine.
        /// </summary>
        public static string deviceUniqueIdentifier => "program-device-0001";
        public static string deviceModel => "Desktop";
        public static string deviceName => "Desktop";
        public static string operatingSystem => Environment.OSVersion.ToString();
        public static int systemMemorySize => 8192;
    }

    /// PlayerPrefs: in memory, and saved as JSON in a file under Application.persistentDataPath.
    public static partial class PlayerPrefs
    {
        static Dictionary<string, JsonElement> values;
        static string FilePath => Path.Combine(Application.persistentDataPath, "playerprefs.json");
        static Dictionary<string, JsonElement> Values
        {
            get
            {
                if (values != null) return values;
                try { values = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath)) : null; }
                catch (Exception) { values = null; }
                return values ??= new Dictionary<string, JsonElement>();
            }
        }
        /// <summary>
        /// Every set writes the whole file at once, whereas Unity writes preferences to disk only
        /// on Save and on quit.
        /// </summary>
        static void Set(string key, object v) { lock (typeof(PlayerPrefs)) { Values[key] = JsonSerializer.SerializeToElement(v); Save(); } }
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value ?? "");
        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) =>
            Values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.Number && v.TryGetInt32(out var i) ? i : defaultValue;
        public static float GetFloat(string key) => GetFloat(key, 0f);
        public static float GetFloat(string key, float defaultValue) =>
            Values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.Number ? v.GetSingle() : defaultValue;
        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) =>
            Values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.String ? v.GetString() : defaultValue;
        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void DeleteKey(string key) { lock (typeof(PlayerPrefs)) { Values.Remove(key); Save(); } }
        public static void DeleteAll() { lock (typeof(PlayerPrefs)) { Values.Clear(); Save(); } }
        public static void Save()
        {
            try { File.WriteAllText(FilePath, JsonSerializer.Serialize(Values)); } catch (IOException) { }
        }
    }

    public static partial class Random
    {
        static System.Random rng = new System.Random();
        public static void InitState(int seed) => rng = new System.Random(seed);
        public static float value => (float)rng.NextDouble();
        public static float Range(float min, float max) => min + (float)rng.NextDouble() * (max - min);
        public static int Range(int min, int max) => max <= min ? min : rng.Next(min, max);
        public static Vector2 insideUnitCircle { get { var a = value * Mathf.PI * 2; var r = Mathf.Sqrt(value); return new Vector2(Mathf.Cos(a) * r, Mathf.Sin(a) * r); } }
        public static Quaternion rotation => Quaternion.Euler(value * 360, value * 360, value * 360);
    }

    // ---- inspector and component attributes: no behaviour beyond what the stand-in reads ----
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.All)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class SpaceAttribute : Attribute { public SpaceAttribute() { } public SpaceAttribute(float height) { } }
    [AttributeUsage(AttributeTargets.Field)] public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    [AttributeUsage(AttributeTargets.Field)] public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Field)] public class TextAreaAttribute : Attribute { public TextAreaAttribute() { } public TextAreaAttribute(int min, int max) { } }
    [AttributeUsage(AttributeTargets.Field)] public class MultilineAttribute : Attribute { public MultilineAttribute() { } public MultilineAttribute(int lines) { } }
    [AttributeUsage(AttributeTargets.Class)] public class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } public AddComponentMenu(string menuName, int order) { } }
    [AttributeUsage(AttributeTargets.Class)] public class DisallowMultipleComponent : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public class ExecuteAlways : Attribute { }
    [AttributeUsage(AttributeTargets.Method)] public class ContextMenu : Attribute { public ContextMenu(string itemName) { } }
    [AttributeUsage(AttributeTargets.Method)] public class RuntimeInitializeOnLoadMethodAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1, m_Type2;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; m_Type2 = requiredComponent3; }
    }
}
