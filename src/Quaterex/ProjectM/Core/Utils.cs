/*
 * Platform helpers: a label for the running platform, and file paths under the persistent data
 * folder.
 */
using System.IO;
using UnityEngine;

namespace Quaterex.ProjectM.Core
{
    public static class Utils
    {
        /// <summary>
        /// "iPhone" on iOS, else the engine's platform name.
        /// </summary>
        public static string GetCurrentPlatform()
        {
            return Application.platform == RuntimePlatform.IPhonePlayer ? "iPhone" : Application.platform.ToString();
        }

        public static string GetFilePersistentPath(string file)
        {
            // Leading slashes are trimmed because Path.Combine returns a rooted second part as it
            // is, which would drop the data folder.
            return Path.Combine(Application.persistentDataPath, file.TrimStart('/', '\\'));
        }
    }
}
