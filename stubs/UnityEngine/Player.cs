// Stand-in for the Unity engine's player services: Time, Input, Screen, Application, PlayerPrefs, Resources, Debug, SystemInfo.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity's player services for a host that runs frames itself: the host steps Time
    /// through Advance and feeds Input, whose one-frame sets EndFrame clears, while Application,
    /// PlayerPrefs and Resources work on files under Engine's folders.
    /// </summary>
    public static class Time
    {
        static float sTimeScale = 1;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static float timeScale { get { return sTimeScale; } set { sTimeScale = Math.Max(0, value); } }
        internal static void Reset() { sTimeScale = 1; deltaTime = unscaledDeltaTime = time = realtimeSinceStartup = 0; }
        internal static void Advance(float step)
        {
            unscaledDeltaTime = step;
            deltaTime = step * sTimeScale;
            time += deltaTime;
            realtimeSinceStartup += step;
        }
    }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
    }

    /// <summary>Fed by the host: keys and buttons pressed for one frame, the mouse position in screen pixels.</summary>
    public static class Input
    {
        static HashSet<KeyCode> sKeysDown = new HashSet<KeyCode>();
        internal static HashSet<int> sButtons = new HashSet<int>(), sButtonsDown = new HashSet<int>(), sButtonsUp = new HashSet<int>();
        public static Vector3 mousePosition;
        /// <summary>
        /// No touch is ever reported in this stub, unlike Unity, which returns the touches
        /// currently on the screen.
        /// </summary>
        public static Touch[] touches { get { return new Touch[0]; } }

        public static bool GetKeyDown(KeyCode key) { return sKeysDown.Contains(key); }
        public static bool GetMouseButton(int button) { return sButtons.Contains(button); }
        public static bool GetMouseButtonDown(int button) { return sButtonsDown.Contains(button); }
        public static bool GetMouseButtonUp(int button) { return sButtonsUp.Contains(button); }

        public static void PressKey(KeyCode key) { sKeysDown.Add(key); }
        public static void SetMouseButton(int button, bool down)
        {
            if (down == sButtons.Contains(button)) return;
            if (down) { sButtons.Add(button); sButtonsDown.Add(button); }
            else { sButtons.Remove(button); sButtonsUp.Add(button); }
        }
        internal static void EndFrame() { sKeysDown.Clear(); sButtonsDown.Clear(); sButtonsUp.Clear(); }
    }

    public static class Screen
    {
        /// <summary>
        /// Plain settable fields with a fixed starting size here, unlike Unity, where width and
        /// height are read-only and follow the actual window.
        /// </summary>
        public static int width = 960, height = 640;
        public static int sleepTimeout;
    }

    public delegate void LogCallback(string condition, string stackTrace, LogType type);

    public static class Application
    {
        internal static LogCallback sLogCallback;
        /// <summary>
        /// Always LinuxPlayer in this stub, unlike Unity, which reports the platform the player
        /// really runs on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static string dataPath { get { return Path.GetFullPath(Engine.DataFolder).Replace('\\', '/'); } }
        /// <summary>
        /// Same folder as dataPath here, while in Unity the two are separate locations.
        /// </summary>
        public static string persistentDataPath { get { return dataPath; } }
        public static SystemLanguage systemLanguage = SystemLanguage.English;
        public static int targetFrameRate;
        public static bool CanStreamedLevelBeLoaded(string levelName) { return Engine.HasScene(levelName); }
        public static AsyncOperation LoadLevelAsync(string levelName) { return Engine.LoadScene(levelName, false); }
        public static AsyncOperation LoadLevelAdditiveAsync(string levelName) { return Engine.LoadScene(levelName, true); }
        /// <summary>
        /// Only prints the URL in this stub; Unity hands it to the system to open.
        /// </summary>
        public static void OpenURL(string url) { Engine.Print("OpenURL " + url); }
        public static void Quit() { PlayerPrefs.Save(); Engine.QuitRequested = true; }
        public static void RegisterLogCallback(LogCallback handler) { sLogCallback = handler; }
        internal static void Callback(string condition, string stackTrace, LogType type)
        {
            LogCallback handler = sLogCallback;
            if (handler != null) handler(condition, stackTrace, type);
        }
    }

    public class AsyncOperation
    {
        public bool isDone { get; internal set; }
    }

    /// <summary>Kept as JSON in PlayerPrefs.json in the data folder, written on each change so it lasts from run to run.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> sValues = new Dictionary<string, string>();
        static string FilePath { get { return Path.Combine(Engine.DataFolder, "PlayerPrefs.json"); } }

        internal static void Load()
        {
            sValues = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) : new Dictionary<string, string>();
        }
        public static void Save() { File.WriteAllText(FilePath, JsonSerializer.Serialize(sValues)); }
        static void Set(string key, string value) { sValues[key] = value; Save(); }
        static string Get(string key) { string v; return sValues.TryGetValue(key, out v) ? v : null; }

        public static bool HasKey(string key) { return sValues.ContainsKey(key); }
        public static void SetInt(string key, int value) { Set(key, value.ToString()); }
        public static void SetFloat(string key, float value) { Set(key, value.ToString("R", System.Globalization.CultureInfo.InvariantCulture)); }
        public static void SetString(string key, string value) { Set(key, value); }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { int v; return int.TryParse(Get(key), out v) ? v : defaultValue; }
        public static float GetFloat(string key) { return GetFloat(key, 0); }
        public static float GetFloat(string key, float defaultValue)
        {
            float v;
            return float.TryParse(Get(key), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out v) ? v : defaultValue;
        }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { return Get(key) ?? defaultValue; }
    }

    /// <summary>Registered assets first, then files under the output's Resources/ folder (.txt, .wav, .png).</summary>
    public static class Resources
    {
        internal static Dictionary<string, Object> sCache = new Dictionary<string, Object>();
        public static string Folder = Path.Combine(AppContext.BaseDirectory, "Resources");

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static Object Load(string path, Type type)
        {
            Object asset;
            if (!Engine.sAssets.TryGetValue(path, out asset) && !sCache.TryGetValue(path, out asset))
            {
                asset = LoadFile(path);
                if (asset != null) sCache[path] = asset;
            }
            return asset != null && type.IsInstanceOfType(asset) ? asset : null;
        }
        /// <summary>
        /// Does nothing here, unlike Unity, which unloads assets that are no longer referenced.
        /// </summary>
        public static void UnloadUnusedAssets() { }

        static Object LoadFile(string path)
        {
            string file = Path.Combine(Folder, path);
            string name = Path.GetFileName(path);
            if (File.Exists(file + ".txt")) return new TextAsset { name = name, text = File.ReadAllText(file + ".txt", Encoding.UTF8) };
            if (File.Exists(file + ".wav"))
            {
                byte[] wav = File.ReadAllBytes(file + ".wav");
                int byteRate = BitConverter.ToInt32(wav, 28), dataSize = BitConverter.ToInt32(wav, 40);
                return new AudioClip { name = name, length = byteRate == 0 ? 0 : (float)dataSize / byteRate };
            }
            if (File.Exists(file + ".png"))
            {
                byte[] png = File.ReadAllBytes(file + ".png");
                return new Texture { name = name, width = BigEndian(png, 16), height = BigEndian(png, 20) };
            }
            return null;
        }
        static int BigEndian(byte[] b, int i) { return (b[i] << 24) | (b[i + 1] << 16) | (b[i + 2] << 8) | b[i + 3]; }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            string text = message == null ? "Null" : message.ToString();
            Engine.Print(text);
            Application.Callback(text, "", LogType.Log);
        }
        public static void LogError(object message)
        {
            Engine.ErrorCount++;
            Engine.Print("Error: " + message);
            Application.Callback(message == null ? "Null" : message.ToString(), "", LogType.Error);
        }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier
        {
            get
            {
                string id = File.Exists("/etc/machine-id") ? File.ReadAllText("/etc/machine-id").Trim() : Environment.MachineName;
                return Convert.ToHexString(System.Security.Cryptography.MD5.HashData(Encoding.UTF8.GetBytes(id))).ToLowerInvariant();
            }
        }
    }

    public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer }
    public enum SystemLanguage { Chinese, English, Unknown }
    public enum LogType { Error, Assert, Warning, Log, Exception }
    public enum PlayMode { StopSameLayer, StopAll }
    public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
    public enum KeyCode
    {
        None, Escape, Space, Return,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9
    }
}
