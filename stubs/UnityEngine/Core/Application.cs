// Stand-in for the Unity engine: Application, Screen, Display and QualitySettings.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        WindowsEditor = 7,
        Android = 11
    }

    public enum SystemLanguage
    {
        Chinese = 6,
        English = 10,
        ChineseSimplified = 40,
        ChineseTraditional = 41
    }

    public static class Application
    {
        /// <summary>
        /// Platform and language are fixed values in this stub, unlike Unity, which reports the
        /// device the player runs on and the user's system language.
        /// </summary>
        internal static RuntimePlatform s_Platform = RuntimePlatform.Android;
        internal static SystemLanguage s_Language = SystemLanguage.English;

        public static RuntimePlatform platform
        {
            get { return s_Platform; }
        }

        public static SystemLanguage systemLanguage
        {
            get { return s_Language; }
        }

        /// <summary>The Assets folder that the build copies beside the program.</summary>
        public static string dataPath
        {
            get { return Path.Combine(AppContext.BaseDirectory, "Assets").Replace('\\', '/'); }
        }

        public static string streamingAssetsPath
        {
            get { return dataPath + "/StreamingAssets"; }
        }

        public static string persistentDataPath
        {
            get { return Path.Combine(AppContext.BaseDirectory, "PersistentData").Replace('\\', '/'); }
        }

        public static string unityVersion
        {
            get { return "2019.4.40f1"; }
        }

        public static int targetFrameRate = -1;
        public static bool runInBackground;

        /// <summary>Ends the host's loop after this frame; scripts get OnApplicationQuit.</summary>
        public static void Quit()
        {
            Engine.s_QuitRequested = true;
        }
    }

    public enum ScreenOrientation
    {
        Portrait = 1,
        LandscapeLeft = 3
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Screen
    {
        /// <summary>
        /// Screen size is a fixed value in this stub; Unity reports the real screen or window
        /// resolution.
        /// </summary>
        internal static int s_Width = 2560;
        internal static int s_Height = 1440;

        public static int width
        {
            get { return s_Width; }
        }

        public static int height
        {
            get { return s_Height; }
        }

        public static ScreenOrientation orientation = ScreenOrientation.LandscapeLeft;
        public static int sleepTimeout = SleepTimeout.SystemSetting;
    }

    public class Display
    {
        internal static Display[] s_Displays = new Display[] { new Display() };

        public static Display[] displays
        {
            get { return s_Displays; }
        }
    }

    public static class QualitySettings
    {
        public static int vSyncCount = 1;
    }
}
