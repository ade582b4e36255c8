// Stand-in for the Unity engine's Application: the data paths (under EngineHost.DataPath), the device's language, the frame rate asked for (kept; the host steps the frames), URLs and quitting.
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        static string Under(string folder)
        {
            string path = Path.Combine(EngineHost.DataPath, folder);
            Directory.CreateDirectory(path);
            return path;
        }

        public static int targetFrameRate { get; set; } = -1;

        public static string persistentDataPath
        {
            get { return Under("persistent"); }
        }

        public static string dataPath
        {
            get { return Under("app"); }
        }

        public static string streamingAssetsPath
        {
            get { return Under("StreamingAssets"); }
        }

        public static string temporaryCachePath
        {
            get { return Under("cache"); }
        }

        public static string version
        {
            // Always 1.0.0 here, where Unity gives the version set in the project's Player
            // Settings.
            get { return "1.0.0"; }
        }

        public static bool isPlaying
        {
            get { return true; }
        }

        public static bool isEditor
        {
            get { return false; }
        }

        // The tamper check is not available off the device.
        public static bool genuineCheckAvailable
        {
            get { return false; }
        }

        public static bool genuine
        {
            get { return true; }
        }

        public static SystemLanguage systemLanguage
        {
            // Fixed at Japanese whatever machine this runs on, unlike Unity, which reports the
            // operating system's language.
            get { return SystemLanguage.Japanese; }
        }

        public static void OpenURL(string url)
        {
            // Only logs the URL, where Unity hands it to the system to open.
            Debug.Log("Application.OpenURL: " + url);
        }

        public static void Quit()
        {
            EngineHost.QuitRequested = true;
        }

        public static void LoadLevel(string name)
        {
            SceneManagement.SceneManager.LoadScene(name);
        }

        public static AsyncOperation LoadLevelAsync(string levelName)
        {
            return SceneManagement.SceneManager.LoadSceneAsync(levelName);
        }

        public static void CaptureScreenshot(string filename, int superSize)
        {
            Debug.Log("Application.CaptureScreenshot: no screen to capture for " + filename);
        }

        internal static void NotifyLog(string condition, string stackTrace, LogType type)
        {
            if (logMessageReceived != null)
            {
                logMessageReceived(condition, stackTrace, type);
            }
        }
    }
}
