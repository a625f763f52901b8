// Stand-in for UnityEngine.Application: the player's folders, set by the player program (stubs/Player) or a test.
namespace UnityEngine
{
    public static class Application
    {
        public static string streamingAssetsPath { get; set; }

        public static string persistentDataPath { get; set; }

        public static string temporaryCachePath { get; set; }
    }
}
