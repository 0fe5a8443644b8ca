// Stand-in for the Unity engine (Application, Screen, Handheld): the paths point into the checkout and
// StandInSettings.DataFolder; the platform is a fixed desktop one; Quit only raises a flag.
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, WP8Player = 20 }

    public static class Application
    {
        // LinuxPlayer: not Android, so the design tables and word lists are read as plain paths;
        // not the OSX editor, so no editor-only shortcuts run; not Windows, so the pet pools load.
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static string persistentDataPath { get { Directory.CreateDirectory(StandInSettings.DataFolder); return StandInSettings.DataFolder; } }
        public static string dataPath => StandInSettings.SrcFolder;
        public static string streamingAssetsPath => dataPath + "/StreamingAssets";
        public static string identifier => "com.example.farmgame";

        /// <summary>Stand-in extra: set by Quit(); the player reads it and stops.</summary>
        public static bool QuitRequested;
        public static void Quit() { Debug.Log("[Application] Quit"); QuitRequested = true; }
    }

    public enum ScreenOrientation { Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5 }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1, SystemSetting = -2;
    }

    // A 1280x720 phone held in landscape; a portrait orientation turns it.
    public static class Screen
    {
        public static ScreenOrientation orientation = ScreenOrientation.LandscapeLeft;
        static bool Portrait => orientation == ScreenOrientation.Portrait || orientation == ScreenOrientation.PortraitUpsideDown;
        public static int width => Portrait ? 720 : 1280;
        public static int height => Portrait ? 1280 : 720;
        public static int sleepTimeout = SleepTimeout.SystemSetting;
    }

    public static class Handheld
    {
        public static void Vibrate() => Debug.Log("[Handheld] Vibrate");
    }
}
