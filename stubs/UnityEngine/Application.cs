// Stand-in for UnityEngine.Application: the data folders (set by the host), the platform, the log
// event, the frame-rate setting and the scene loads. The player's folders are the host's to choose.
// A scene load happens at the end of the frame (see Host.Levels): what is not DontDestroyOnLoad is
// destroyed and nothing is created; Host.LevelLoaded lets the host build the new scene's objects.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;

        /// <summary>The host may turn the console copy of the log off (tests do).</summary>
        public static bool WriteLogToConsole = true;

        private static string s_PersistentDataPath = Path.Combine(Path.GetTempPath(), "StandIn", "persistent");
        public static string persistentDataPath
        {
            get { return s_PersistentDataPath; }
            set { s_PersistentDataPath = value; }
        }
        public static string temporaryCachePath { get; set; } = Path.Combine(Path.GetTempPath(), "StandIn", "cache");
        public static string dataPath { get; set; } = AppContext.BaseDirectory;
        public static string streamingAssetsPath { get { return Path.Combine(dataPath, "StreamingAssets"); } }

        public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
        public static bool isEditor { get { return platform == RuntimePlatform.WindowsEditor || platform == RuntimePlatform.OSXEditor || platform == RuntimePlatform.LinuxEditor; } }
        public static bool isPlaying { get { return true; } }
        public static int targetFrameRate { get; set; } = -1;

        /// <summary>The scene loaded last (Host.Levels[0] at start).</summary>
        public static string loadedLevelName { get; internal set; } = Host.Levels[0];
        public static int levelCount { get { return Host.Levels.Length; } }
        public static void LoadLevel(string name) { Scene.RequestLevel(name, null); }
        public static void LoadLevel(int index)
        {
            if (index < 0 || index >= Host.Levels.Length) Debug.LogError("Level index " + index + " is out of range: it has not been added to the build settings.");
            else LoadLevel(Host.Levels[index]);
        }
        public static AsyncOperation LoadLevelAsync(string name)
        {
            var op = new AsyncOperation();
            Scene.RequestLevel(name, op);
            return op;
        }

        /// <summary>No Unity Pro licence stands behind the stand-in.</summary>
        public static bool HasProLicense() { return false; }
        /// <summary>Nothing leaves the machine: the address is only logged.</summary>
        public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }
        /// <summary>Sends OnApplicationQuit at the end of the frame and sets Host.QuitRequested.</summary>
        public static void Quit() { Host.QuitRequested = true; }

        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            logMessageReceived?.Invoke(condition, stackTrace, type);
        }
    }
}
