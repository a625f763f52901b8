using System;
using System.Collections;
using System.IO;
using System.Text;
using UnityEngine;

namespace Quaterex.ProjectM.Core
{
    /// <summary>
    /// Loads assets and reads the files the client ships. A data path such as "/DataRoot/ConfigData/CardInfo.json"
    /// or "DataRoot/ConfigData/CardInfo.json" is taken relative to Application.streamingAssetsPath; persistent
    /// files lie under Application.persistentDataPath. Assets come from the engine's Resources: "Assets/X/Y.prefab"
    /// is loaded as "X/Y.prefab", whose extension tells the engine the asset's type.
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
        /// The flags choose among asset bundles and the editor's Resources; this client has only Resources, so
        /// they change nothing.
        /// </summary>
        public bool Initialize(bool fromBuildPath, bool fromDownloadPath, bool fromResourcesInEditor, bool restoreDependence, bool workWithPreRestoreRes)
        {
            return true;
        }

        public bool InitlizeForGameStart()
        {
            return true;
        }

        /// <summary>
        /// Loads run when their caller steps them, so there is nothing to advance here.
        /// </summary>
        public void Tick()
        {
        }

        public void Destroy()
        {
        }

        /// <summary>
        /// Loads on the first step and hands the asset (null when none) to onLoaded.
        /// </summary>
        public IEnumerator LoadAsset(string path, Action<string, UnityEngine.Object> onLoaded)
        {
            UnityEngine.Object asset = LoadAssetNow(path);
            if (onLoaded != null)
            {
                onLoaded(path, asset);
            }
            yield break;
        }

        internal UnityEngine.Object LoadAssetNow(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return null;
            }
            return Resources.Load(path.StartsWith("Assets/") ? path.Substring("Assets/".Length) : path);
        }

        /// <summary>
        /// Throws FileNotFoundException when the file is not shipped.
        /// </summary>
        public string LoadTextFile(string path)
        {
            return File.ReadAllText(GetShippedFilePath(path), Encoding.UTF8);
        }

        public byte[] LoadBytesFile(string path)
        {
            return File.ReadAllBytes(GetShippedFilePath(path));
        }

        /// <summary>
        /// Null when the file does not exist.
        /// </summary>
        public string LoadTextFileInPersistent(string path)
        {
            string file = Utils.GetFilePersistentPath(path);
            return File.Exists(file) ? File.ReadAllText(file, Encoding.UTF8) : null;
        }

        public void SaveTextFileInPersistent(string path, string text)
        {
            string file = Utils.GetFilePersistentPath(path);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, text, Encoding.UTF8);
        }

        /// <summary>
        /// A data file that the update downloaded (QuaterexDownloadManager) stands in for the shipped one.
        /// </summary>
        internal static string GetShippedFilePath(string path)
        {
            string relativePath = path.TrimStart('/', '\\');
            string downloaded = Application.persistentDataPath == null ? null : Path.Combine(Application.persistentDataPath, relativePath);
            return File.Exists(downloaded) ? downloaded : Path.Combine(Application.streamingAssetsPath, relativePath);
        }
    }
}
