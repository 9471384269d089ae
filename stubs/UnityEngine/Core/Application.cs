// Stand-ins for UnityEngine.Application and SceneManagement.SceneManager. The program runs as the Windows
// player: its data folder is "<program folder>/<program>_Data", persistent data lives in the user's local
// application data. Scenes are not written: loading one records its name and loads nothing.
using System;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXPlayer,
        WindowsPlayer,
        IPhonePlayer
    }

    public enum SystemLanguage
    {
        Chinese,
        English,
        German,
        Italian,
        Portuguese,
        Spanish,
        Swedish,
        Unknown
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        static readonly string folder = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/', '\\').Replace('\\', '/');
        static readonly string product = (Assembly.GetEntryAssembly() ?? typeof(Application).Assembly).GetName().Name;

        internal static string loadedScene = "";

        public static RuntimePlatform platform { get { return RuntimePlatform.WindowsPlayer; } }
        // The first version that the program's own version checks name (VersionUtils compares three parts).
        public static string version { get { return "5.5.0"; } }
        public static string dataPath { get { return folder + "/" + product + "_Data"; } }
        public static string streamingAssetsPath { get { return dataPath + "/StreamingAssets"; } }
        public static string loadedLevelName { get { return loadedScene; } }
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }

        public static string persistentDataPath
        {
            get { return Directory.CreateDirectory(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "SolneVan")).FullName.Replace('\\', '/'); }
        }

        public static SystemLanguage systemLanguage
        {
            get
            {
                CultureInfo c = CultureInfo.CurrentUICulture;
                SystemLanguage language;
                return Enum.TryParse((c.IsNeutralCulture ? c : c.Parent).EnglishName.Split(' ')[0], out language) ? language : SystemLanguage.Unknown;
            }
        }

        // The loop ends after the frame in which Quit is called, unless OnApplicationQuit cancels it.
        public static void Quit() { PlayerLoop.quitting = true; }
        public static void CancelQuit() { PlayerLoop.quitting = false; }

        public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }

        public static void LoadLevel(string name) { SceneManagement.SceneManager.LoadSceneAsync(name); }

        internal static void Notify(string condition, string stackTrace, LogType type)
        {
            if (logMessageReceived != null)
                logMessageReceived(condition, stackTrace, type);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            Debug.Log("Scene '" + sceneName + "' loaded (scenes are not part of this build; it brings no objects)");
            Application.loadedScene = sceneName;
            return new AsyncOperation();
        }
    }
}
