// Stand-in for the Unity engine (UnityEngine): PlayerPrefs kept in a file, Application, Screen, Debug, Time,
// Input, Camera and WebCamTexture.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    /// <summary>Saved preferences, kept as lines "key<TAB>value" in a file under persistentDataPath.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> s_Values;
        static string s_LoadedFrom;

        static string FilePath => Path.Combine(Application.persistentDataPath, "playerprefs.tsv");

        static Dictionary<string, string> Values
        {
            get
            {
                if (s_Values == null || s_LoadedFrom != FilePath)
                {
                    s_LoadedFrom = FilePath;
                    s_Values = new Dictionary<string, string>();
                    if (File.Exists(FilePath))
                        foreach (string line in File.ReadAllLines(FilePath))
                        {
                            int tab = line.IndexOf('\t');
                            if (tab > 0) s_Values[Unescape(line.Substring(0, tab))] = Unescape(line.Substring(tab + 1));
                        }
                }
                return s_Values;
            }
        }

        /// <summary>
        /// A restart of the program: what it set is written first (Unity writes the preferences when the player quits),
        /// then forgotten, so the next read loads the file again.
        /// </summary>
        public static void Reload()
        {
            if (s_Values != null && s_LoadedFrom == FilePath) Save();
            s_Values = null;
        }

        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : defaultValue;
        public static void SetInt(string key, int value) { Values[key] = value.ToString(); }
        public static void DeleteAll() { Values.Clear(); Save(); }

        public static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.WriteAllLines(FilePath, Values.Select(p => Escape(p.Key) + "\t" + Escape(p.Value)));
        }

        static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n");
        static string Unescape(string s) => s.Replace("\\n", "\n").Replace("\\t", "\t").Replace("\\\\", "\\");
    }

    public static class Application
    {
        /// <summary>Where saves go; the SOLLEREN_DATA setting points it at a folder.</summary>
        public static string persistentDataPath { get; set; } =
            Environment.GetEnvironmentVariable("SOLLEREN_DATA") is string d && d.Length > 0
                ? d : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Solleren");

        /// <summary>
        /// Fixed here; Unity reports the device's language.
        /// </summary>
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.Japanese;
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
        public static string identifier { get; set; } = "com.solleren.killcallbye";

        /// <summary>URLs opened, in order (the stand-in has no browser: it records and prints them).</summary>
        public static readonly List<string> OpenedURLs = new List<string>();

        public static void OpenURL(string url)
        {
            OpenedURLs.Add(url);
            Debug.Log("[OpenURL] " + url);
        }
    }

    /// <summary>The device's busy indicator: only its state is kept.</summary>
    public static class Handheld
    {
        public static bool IsActivityIndicatorShown { get; private set; }
        public static void StartActivityIndicator() { IsActivityIndicatorShown = true; }
        public static void StopActivityIndicator() { IsActivityIndicatorShown = false; }
    }

    public static class Screen
    {
        public static int width { get; set; } = 750;
        public static int height { get; set; } = 1334;
        public static bool fullScreen { get; set; } = true;
    }

    public static class Debug
    {
        /// <summary>
        /// Always true in this stub; Unity gives true only in the editor and development builds.
        /// </summary>
        public static bool isDebugBuild => true;
        public static void Log(object message) => Write(message?.ToString() ?? "Null");
        public static void LogFormat(string format, params object[] args) => Write(string.Format(format, args));
        public static void LogWarning(object message) => Write("Warning: " + message);
        public static void LogError(object message) => Write("Error: " + message);
        public static void LogException(Exception e) => Write("Exception: " + e);

        static void Write(string line)
        {
            // Lines go to StandInPlayer.Log, not to a console as in Unity.
            StandInPlayer.Log.Add(line);
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; } = 1f / 30f;
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public enum KeyCode { None = 0, Escape = 27, Space = 32, Return = 13 }

    public static class Input
    {
        internal static bool s_TapPending;
        internal static int s_TapFrame = -1;

        /// <summary>The host's tap: true for the next frame.</summary>
        public static void Tap(Vector2 position)
        {
            mousePosition = position;
            s_TapPending = true;
        }

        public static Vector3 mousePosition { get; private set; }
        public static bool GetMouseButtonDown(int button) => button == 0 && s_TapFrame == Time.frameCount;
        /// <summary>
        /// Always false here; Unity reports whether the key went down this frame.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) => false;
    }

    public class Camera : Behaviour
    {
        public static Camera main => StandInPlayer.AllComponents().OfType<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera"));
        public float orthographicSize { get; set; } = 5f;

        /// <summary>Orthographic: the view is orthographicSize*2 high and centred on the camera.</summary>
        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            float h = orthographicSize * 2f, w = h * Screen.width / Screen.height;
            Vector3 c = transform.position;
            return new Vector3((p.x - c.x) / w + 0.5f, (p.y - c.y) / h + 0.5f, p.z - c.z);
        }
    }

    public struct WebCamDevice
    {
        public string name { get; internal set; }
        public bool isFrontFacing { get; internal set; }
    }

    /// <summary>A camera feed; the stand-in device list has a front and a back camera that show nothing (a test may list them in another order).</summary>
    public class WebCamTexture : Texture
    {
        public static WebCamDevice[] devices { get; set; } = new[]
        {
            new WebCamDevice { name = "Front Camera", isFrontFacing = true },
            new WebCamDevice { name = "Back Camera", isFrontFacing = false },
        };

        public WebCamTexture(string deviceName, int requestedWidth, int requestedHeight)
        {
            this.deviceName = deviceName;
            width = requestedWidth;
            height = requestedHeight;
        }

        public WebCamTexture(string deviceName, int requestedWidth, int requestedHeight, int requestedFPS)
            : this(deviceName, requestedWidth, requestedHeight) { }

        public string deviceName { get; set; }
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = devices.Any(d => d.name == deviceName); }
        public void Stop() { isPlaying = false; }
    }
}

namespace UnityEngine.SocialPlatforms
{
    /// <summary>Unity's social platform API: imported by the boot scene, nothing of it is called.</summary>
    public interface ISocialPlatform { }
}

namespace UnityEngine.iOS
{
    /// <summary>The iOS device API: the in-app review request is only recorded.</summary>
    public static class Device
    {
        public static int ReviewRequests { get; private set; }
        public static void RequestStoreReview() { ReviewRequests++; }
    }
}
