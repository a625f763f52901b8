// Stand-in for the game server: the game data it serves, i.e. the client's shipped data with a patch folder over it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Newtonsoft.Json;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.ConfigDataLoader;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Protocol;

namespace GameServer
{
    /// <summary>
    /// The live data: every file under the shipped DataRoot, a file of the patch folder (same
    /// relative path) standing in for the shipped one. The design tables, the config check and the
    /// update's file list all come from it.
    /// </summary>
    public class ServerData
    {
        public const string ConfigDataDir = "DataRoot/ConfigData/";

        public readonly string ClientVersion;
        private readonly string _shippedDir;
        private readonly string _patchDir;
        private readonly Dictionary<string, object> _tables = new Dictionary<string, object>();

        public ServerData(string clientVersion, string streamingAssetsDir, string patchDir)
        {
            this.ClientVersion = clientVersion;
            this._shippedDir = streamingAssetsDir;
            this._patchDir = patchDir;
        }

        /// <summary>
        /// Relative paths ("DataRoot/ConfigData/CardInfo.json") of every data file, sorted.
        /// </summary>
        public List<string> GetDataFiles()
        {
            SortedSet<string> files = new SortedSet<string>(StringComparer.Ordinal);
            foreach (string root in new string[] { this._shippedDir, this._patchDir })
            {
                if (root != null && Directory.Exists(Path.Combine(root, "DataRoot")))
                {
                    foreach (string file in Directory.GetFiles(Path.Combine(root, "DataRoot"), "*", SearchOption.AllDirectories))
                    {
                        files.Add(file.Substring(root.Length).TrimStart('/', '\\').Replace('\\', '/'));
                    }
                }
            }
            return files.ToList();
        }

        /// <summary>
        /// The live copy of a data file, or null when there is none.
        /// </summary>
        public string GetFilePath(string relativePath)
        {
            if (this._patchDir != null && File.Exists(Path.Combine(this._patchDir, relativePath)))
            {
                return Path.Combine(this._patchDir, relativePath);
            }
            string shipped = Path.Combine(this._shippedDir, relativePath);
            return File.Exists(shipped) ? shipped : null;
        }

        /// <summary>
        /// A design table by its file name, read the way the client's loader reads tables; parsed
        /// again only when its live file changes.
        /// </summary>
        public Dictionary<TKey, T> LoadTable<TKey, T>(string fileName)
        {
            string path = GetFilePath(ConfigDataDir + fileName);
            string key = path + "|" + File.GetLastWriteTimeUtc(path).Ticks + "|" + typeof(Dictionary<TKey, T>);
            lock (this._tables)
            {
                object table;
                if (!this._tables.TryGetValue(key, out table))
                {
                    table = this._tables[key] = ClientConfigDataLoader.LoadJson<TKey, T>(File.ReadAllText(path, Encoding.UTF8));
                }
                return (Dictionary<TKey, T>)table;
            }
        }

        /// <summary>
        /// The Value of a ConfigableConst.json row.
        /// </summary>
        public int GetConst(ConfigableConstId id)
        {
            return LoadTable<ConfigableConstId, ConfConfigableConst>("ConfigableConst.json")[id].Value;
        }

        public ConfigDataMD5Ntf MakeConfigDataMD5Ntf()
        {
            ConfigDataMD5Ntf ntf = new ConfigDataMD5Ntf();
            foreach (string file in GetDataFiles().Where(path => path.StartsWith(ConfigDataDir, StringComparison.Ordinal)))
            {
                ntf.FileList.Add(new ProConfigDataMD5 { FileName = file.Substring(ConfigDataDir.Length), MD5 = QuaterexDownloadManager.GetMD5(File.ReadAllBytes(GetFilePath(file))) });
            }
            return ntf;
        }

        /// <summary>
        /// The update's file list; its Seq changes whenever a data file does.
        /// </summary>
        public string MakeFileList()
        {
            QuaterexDownloadManager.FileListInfo list = new QuaterexDownloadManager.FileListInfo();
            foreach (string file in GetDataFiles())
            {
                byte[] data = File.ReadAllBytes(GetFilePath(file));
                list.Files.Add(new QuaterexDownloadManager.FileItem { Path = file, MD5 = QuaterexDownloadManager.GetMD5(data), Size = data.Length });
            }
            string allMD5 = QuaterexDownloadManager.GetMD5(Encoding.UTF8.GetBytes(string.Join(",", list.Files.Select(file => file.MD5))));
            list.Seq = Convert.ToInt32(allMD5.Substring(0, 7), 16);
            list.ClientVersion = this.ClientVersion;
            list.ClientVersionSeq = this.ClientVersion + "." + list.Seq;
            return JsonConvert.SerializeObject(list);
        }
    }
}
