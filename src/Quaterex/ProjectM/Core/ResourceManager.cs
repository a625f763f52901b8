using System.IO;
using System.Text;

namespace Quaterex.ProjectM.Core
{
    /// <summary>
    /// Reads the files the client ships. A data path such as "/DataRoot/ConfigData/CardInfo.json" or
    /// "DataRoot/ConfigData/CardInfo.json" is taken relative to Application.streamingAssetsPath.
    /// </summary>
    public class ResourceManager
    {
        private static ResourceManager _instance;

        public static ResourceManager instance
        {
            get
            {
                return _instance ?? (_instance = new ResourceManager());
            }
        }

        /// <summary>
        /// Throws FileNotFoundException when the file is not shipped.
        /// </summary>
        public string LoadTextFile(string path)
        {
            return File.ReadAllText(this.GetShippedFilePath(path), Encoding.UTF8);
        }

        public byte[] LoadBytesFile(string path)
        {
            return File.ReadAllBytes(this.GetShippedFilePath(path));
        }

        private string GetShippedFilePath(string path)
        {
            return Path.Combine(UnityEngine.Application.streamingAssetsPath, path.TrimStart('/', '\\'));
        }
    }
}
