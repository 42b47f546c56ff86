// Stand-in for UnityEngine.Application: a phone build (not the editor); URLs opened are recorded; paths and
// language settable by the host and tests.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        static string sPersistentDataPath = Path.Combine(Directory.GetCurrentDirectory(), "PersistentData");

        public static bool isEditor => false;
        public static string identifier { get; set; } = "com.examplestudio.fancydogs";
        public static string version { get; set; } = "1.2.2";
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static int targetFrameRate { get; set; } = -1;
        public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");

        // Where PlayerPrefs.json lives; setting it saves pending PlayerPrefs first and reads the new folder's on next use.
        public static string persistentDataPath
        {
            get => sPersistentDataPath;
            set
            {
                PlayerPrefs.DropCache();
                sPersistentDataPath = value;
            }
        }

        // Stand-in only: the last URL the game asked to open.
        public static string lastOpenedURL { get; internal set; }

        // Stand-in only: set by Quit; the host ends the run when it sees it.
        public static bool quitRequested { get; internal set; }

        public static void Quit()
        {
            quitRequested = true;
            Debug.Log("Application.Quit");
        }

        public static void OpenURL(string url)
        {
            lastOpenedURL = url;
            Debug.Log("Application.OpenURL: " + url);
        }
    }
}
