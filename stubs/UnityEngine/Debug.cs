// Stand-in for the Unity engine (UnityEngine): log and random source, as far as the client calls them.
namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) { System.Console.WriteLine(message); }
        public static void LogWarning(object message) { System.Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { System.Console.WriteLine("Error: " + message); }
        public static void Log(object message, Object context) { Log(message); }
        public static void LogException(System.Exception exception) { System.Console.WriteLine("Exception: " + exception); }
    }

    public static class Random
    {
        private static readonly System.Random s_random = new System.Random();

        /// <summary>An int in [min, max).</summary>
        public static int Range(int min, int max) { return max <= min ? min : s_random.Next(min, max); }
    }
}
