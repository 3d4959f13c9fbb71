// Stand-in for the Unity engine: Application and Screen. What the game asks of the platform is
// kept in Host (OpenedUrls, ExternalCalls, QuitRequested); the host may set the platform values.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform { IPhonePlayer, Android }

    public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static RuntimePlatform platform;
        public static NetworkReachability internetReachability;
        public static string absoluteURL;
        public static string bundleIdentifier;

        /// <summary>
        /// Taken from UNITY_PREFS_DIR, or else a unity-host folder under the temp path, and created
        /// on every read; Unity gives a fixed folder per application.
        /// </summary>
        public static string persistentDataPath
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("UNITY_PREFS_DIR");
                if (string.IsNullOrEmpty(dir)) dir = Path.Combine(Path.GetTempPath(), "unity-host");
                Directory.CreateDirectory(dir);
                return dir;
            }
        }

        public static string temporaryCachePath
        {
            get
            {
                string dir = Path.Combine(persistentDataPath, "cache");
                Directory.CreateDirectory(dir);
                return dir;
            }
        }

        internal static void ResetSettings()
        {
            platform = RuntimePlatform.Android;
            internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            absoluteURL = "http://localhost/game/game.unity3d";
            bundleIdentifier = "com.example.slots";
        }

        static Application() { ResetSettings(); }

        public static void Quit() { Host.QuitRequested = true; }

        public static void OpenURL(string url) { Host.OpenedUrls.Add(url); }

        /// <summary>
        /// Nothing runs here, unlike Unity, which calls a function in the hosting web page; the
        /// call is only kept as text such as f(1,x).
        /// </summary>
        public static void ExternalCall(string functionName, params object[] args)
        {
            Host.ExternalCalls.Add(functionName + "(" + string.Join(",", args) + ")");
        }
    }

    public static class Screen
    {
        public static int width;
        public static int height;
        public static int sleepTimeout;

        internal static void ResetSettings()
        {
            width = 960;
            height = 640;
            sleepTimeout = 0;
        }

        static Screen() { ResetSettings(); }
    }
}
