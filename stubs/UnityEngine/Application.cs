// Stand-in for the Unity engine (UnityEngine): Application, Time, Screen and SystemInfo.
using System;

namespace UnityEngine
{
    public static class Application
    {
        public static string streamingAssetsPath { get; set; }
        public static string persistentDataPath { get; set; }
        public static string temporaryCachePath { get; set; }
        /// <summary>
        /// Settable here and LinuxPlayer by default, while Unity's Application.platform is
        /// read-only and reports the platform the player really runs on.
        /// </summary>
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
        public static bool isPlaying { get { return true; } }
        public static int targetFrameRate { get; set; } = -1;
        // Set by Quit; the player stops when it sees it.
        public static bool quitRequested { get; internal set; }
        /// <summary>
        /// Only sets quitRequested and logs, unlike Unity, where Quit closes the running player.
        /// </summary>
        public static void Quit() { quitRequested = true; Debug.Log("Application.Quit"); }
        public static void OpenURL(string url) { Debug.Log("Application.OpenURL " + url); }
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
    }

    public static class Time
    {
        private static float m_deltaTime;
        internal static bool inFixedStep;
        public static float time { get; internal set; }
        public static float deltaTime { get { return inFixedStep ? fixedDeltaTime : m_deltaTime; } internal set { m_deltaTime = value; } }
        public static int frameCount { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;

        internal static void Reset()
        {
            time = m_deltaTime = 0f;
            frameCount = 0;
        }
    }

    public static class Screen
    {
        public static int width { get; set; } = 960;
        public static int height { get; set; } = 640;
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier { get { return Environment.MachineName; } }
    }
}
