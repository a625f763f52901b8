/*
 * Runs the login's two download jobs, the server list and the data-file update, as a state
 * machine. Each network step runs on a worker task, and the main loop reacts to its result. Each
 * Start method goes through Post, which records the state, the error for failure, the work and its
 * continuation. Tick starts that work, later collects its result, and then either runs the
 * continuation, which may Post the next step, or sets ErrCode. The update goes from the MD5 text,
 * to the checked file list and its changed files, then after StartDownloadDataFiles to each
 * changed file, and finally stores the list's Seq in PlayerPrefs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using Newtonsoft.Json;

namespace Quaterex.ProjectM.Core
{
    /// <summary>
    /// Downloads over HTTP what the login needs: the server list, and the update of the data files.
    /// Start* only sets the state; the owner's Tick starts the download on a worker thread and, on a
    /// later Tick, moves to the next state, so every state is seen by at least one Tick.
    /// Under the download root the server keeps FileListMD5.txt (the MD5 of FileList.txt),
    /// FileList.txt (a FileListInfo in JSON) and the data files at their paths; changed files are
    /// written under Application.persistentDataPath at the same paths.
    /// </summary>
    public class QuaterexDownloadManager
    {
        /// <summary>
        /// After a failed step State stays at that step, so callers must read ErrCode to tell
        /// waiting from failure.
        /// </summary>
        public enum StateId
        {
            None,
            Inited,
            DownloadMD5ForMD5File,
            DownloadMD5ListFile,
            WaitForStartDownLoadDataFiles,
            DownLoadDataFiles,
            DataUpdateComplete,
            DownloadServerList,
            DownloadServerListOk,
        }

        /// <summary>
        /// Tick sets the value that the failed step's Post chose, and the next Post clears it to
        /// None.
        /// </summary>
        public enum ErrorId
        {
            None,
            DownloadMD5ForMD5FileFail,
            DownloadMD5ListFileFail,
            DownloadDataFilesFail,
            DownloadServerListFail,
        }

        /// <summary>
        /// Filled by Json.NET from the JSON at the preferences' ServerListUrl, matched by field
        /// name.
        /// </summary>
        public class ServerListInfo
        {
            public string Announcement;
            public int RecommendServerId;
            public List<ServerListItem> ServerItemList = new List<ServerListItem>();
        }

        /// <summary>
        /// Json.NET form of FileList.txt; each FileItem's MD5 is compared as an exact string
        /// against lower-case hex.
        /// </summary>
        public class FileListInfo
        {
            public string ClientVersion;
            public string ClientVersionSeq;
            public int Seq;
            public List<FileItem> Files = new List<FileItem>();
        }

        public class FileItem
        {
            public string Path;
            public string MD5;
            public long Size;
        }

        private const string PrefKeyForDownloadSeq = "DownloadSeq";

        private static QuaterexDownloadManager _instance;

        public static QuaterexDownloadManager Instance
        {
            get { return _instance ?? (_instance = new QuaterexDownloadManager()); }
        }

        public StateId State { get; private set; }
        public ErrorId ErrCode { get; private set; }
        public ServerListInfo DownloadedServerListInfo { get; private set; }

        /// <summary>
        /// ByteWaitForDownload sums the list's Size values for the changed files and is not
        /// measured; ByteDownloaded plus ByteDownloading is the progress against it.
        /// </summary>
        public long ByteWaitForDownload { get; private set; }
        public long ByteDownloaded { get { return Interlocked.Read(ref this._byteDownloaded); } }
        public long ByteDownloading { get { return Interlocked.Read(ref this._byteDownloading); } }

        /// <summary>
        /// Written by the worker and read by the main loop, so they are only touched through
        /// Interlocked; _byteDownloading counts the file in progress and moves into _byteDownloaded
        /// once that file is saved.
        /// </summary>
        private long _byteDownloaded;
        private long _byteDownloading;
        private DateTime _dataFilesStartTime;
        private string _rootUrl;
        private string _fileListMD5;
        private FileListInfo _fileList;
        private List<FileItem> _changedFiles = new List<FileItem>();

        /// <summary>
        /// Post fills _pendingWork, Tick moves it into _runningWork, and the Tick that finds it
        /// finished runs _onWorkDone or reports _errorOnFail.
        /// </summary>
        private Func<bool> _pendingWork;
        private System.Threading.Tasks.Task<bool> _runningWork;
        private Action _onWorkDone;
        private ErrorId _errorOnFail;

        public void Initlize(string rootUrl)
        {
            this._rootUrl = rootUrl.TrimEnd('/');
            // A task still running is not stopped, but once _runningWork is cleared Tick never
            // reads its result.
            this._pendingWork = null;
            this._runningWork = null;
            this.ErrCode = ErrorId.None;
            this.State = StateId.Inited;
        }

        /// <summary>
        /// Checks for an update: the MD5 of the file list, then the list, then the local files.
        /// </summary>
        public void StartDownload()
        {
            Post(StateId.DownloadMD5ForMD5File, ErrorId.DownloadMD5ForMD5FileFail, () =>
            {
                // Trimmed so a trailing newline does not break the exact comparison with the
                // list's computed MD5.
                this._fileListMD5 = DownloadText(this._rootUrl + "/FileListMD5.txt").Trim();
                return true;
            }, () => Post(StateId.DownloadMD5ListFile, ErrorId.DownloadMD5ListFileFail, LoadFileList, OnFileListLoaded));
        }

        public void StartDownloadDataFiles()
        {
            // _byteDownloading is not reset here because DownloadDataFiles zeroes it after each
            // file.
            Interlocked.Exchange(ref this._byteDownloaded, 0);
            this._dataFilesStartTime = DateTime.Now;
            Post(StateId.DownLoadDataFiles, ErrorId.DownloadDataFilesFail, DownloadDataFiles, OnDataUpdateComplete);
        }

        public void StartDownloadServerList()
        {
            // Set on the worker and read in the continuation, which Tick runs only after the task
            // has completed.
            ServerListInfo info = null;
            Post(StateId.DownloadServerList, ErrorId.DownloadServerListFail, () =>
            {
                info = JsonConvert.DeserializeObject<ServerListInfo>(DownloadText(GameClient.instance.preferences.ServerListUrl));
                // A JSON body of "null" returns false, so ErrCode becomes DownloadServerListFail
                // with nothing logged.
                return info != null;
            }, () =>
            {
                this.DownloadedServerListInfo = info;
                this.State = StateId.DownloadServerListOk;
            });
        }

        public void Tick()
        {
            // Starting and collecting happen in separate calls, so a result is never handled in
            // the Tick that started its task.
            if (this._pendingWork != null)
            {
                this._runningWork = System.Threading.Tasks.Task.Run(this._pendingWork);
                this._pendingWork = null;
                return;
            }
            if (this._runningWork == null || !this._runningWork.IsCompleted)
            {
                return;
            }
            // A faulted task fails like one that returned false; only a fault carries a message to
            // log.
            bool ok = this._runningWork.Status == System.Threading.Tasks.TaskStatus.RanToCompletion && this._runningWork.Result;
            if (!ok && this._runningWork.Exception != null)
            {
                Debug.LogError("QuaterexDownloadManager: " + this._runningWork.Exception.InnerException.Message);
            }
            this._runningWork = null;
            if (ok)
            {
                // The continuation may call Post again, and the next Tick starts that work.
                this._onWorkDone();
            }
            else
            {
                // State is left unchanged, so calling the same Start method again retries the
                // step.
                this.ErrCode = this._errorOnFail;
            }
        }

        /// <summary>
        /// Kilobytes per second since the data files started downloading.
        /// </summary>
        public float GetDataFilesDownLoadSpeed()
        {
            // Example: 2,048,000 bytes after 10 seconds gives 2,048,000 / 1024 / 10 = 200 KB/s.
            double seconds = (DateTime.Now - this._dataFilesStartTime).TotalSeconds;
            return seconds <= 0 ? 0f : (float)((ByteDownloaded + ByteDownloading) / 1024.0 / seconds);
        }

        /// <summary>
        /// The client version the downloaded file list names; null before a list was downloaded.
        /// </summary>
        public string GetDownloadClientVersion()
        {
            return this._fileList == null ? null : this._fileList.ClientVersion;
        }

        public string GetDownloadClientVersionSeq()
        {
            return this._fileList == null ? null : this._fileList.ClientVersionSeq;
        }

        /// <summary>
        /// The sequence number of the data files last updated on this device, 0 if never.
        /// </summary>
        public int GetDwonloadSeq()
        {
            return UnityEngine.PlayerPrefs.GetInt(PrefKeyForDownloadSeq, 0);
        }

        public ServerListItem GetServerListItem(int serverId)
        {
            // Find returns the first item with that id, or null if there is none.
            return this.DownloadedServerListInfo == null ? null : this.DownloadedServerListInfo.ServerItemList.Find(item => item.ServerId == serverId);
        }

        /// <summary>
        /// The server the list recommends, else its first one.
        /// </summary>
        public ServerListItem GetRecommendServerListItem()
        {
            if (this.DownloadedServerListInfo == null || this.DownloadedServerListInfo.ServerItemList.Count == 0)
            {
                return null;
            }
            // Example: if RecommendServerId is 5 and no item has id 5, the first item is returned.
            return GetServerListItem(this.DownloadedServerListInfo.RecommendServerId) ?? this.DownloadedServerListInfo.ServerItemList[0];
        }

        public string GetCommonServerListAnnouncement()
        {
            return this.DownloadedServerListInfo == null ? null : this.DownloadedServerListInfo.Announcement;
        }

        /// <summary>
        /// MD5 in lower-case hex, as the file list and the design table check give it.
        /// </summary>
        public static string GetMD5(byte[] data)
        {
            using (MD5 md5 = MD5.Create())
            {
                // BitConverter gives "AB-01-…", and dropping the dashes and lowering gives
                // "ab01…", the form the list's MD5 strings are compared against.
                return BitConverter.ToString(md5.ComputeHash(data)).Replace("-", string.Empty).ToLowerInvariant();
            }
        }

        /// <summary>
        /// Nothing runs here; the work starts on the next Tick, on a pool thread.
        /// </summary>
        private void Post(StateId state, ErrorId errorOnFail, Func<bool> work, Action onWorkDone)
        {
            this.ErrCode = ErrorId.None;
            this.State = state;
            this._errorOnFail = errorOnFail;
            this._pendingWork = work;
            this._onWorkDone = onWorkDone;
        }

        private bool LoadFileList()
        {
            string text = DownloadText(this._rootUrl + "/FileList.txt");
            // The hash covers the text after UTF-8 decoding and re-encoding. A mismatch throws,
            // which Tick logs and reports as DownloadMD5ListFileFail.
            if (GetMD5(Encoding.UTF8.GetBytes(text)) != this._fileListMD5)
            {
                throw new InvalidDataException("FileList.txt does not match FileListMD5.txt");
            }
            this._fileList = JsonConvert.DeserializeObject<FileListInfo>(text);
            // A file counts as changed when no copy exists at its path, or when the copy
            // GetShippedFilePath picks has a different MD5. A copy downloaded earlier is checked
            // before the shipped one.
            this._changedFiles = this._fileList.Files.FindAll(file => !File.Exists(ResourceManager.GetShippedFilePath(file.Path)) || GetMD5(File.ReadAllBytes(ResourceManager.GetShippedFilePath(file.Path))) != file.MD5);
            return true;
        }

        private void OnFileListLoaded()
        {
            this.ByteWaitForDownload = 0;
            foreach (FileItem file in this._changedFiles)
            {
                this.ByteWaitForDownload += file.Size;
            }
            // With nothing to fetch, the update completes here and skips
            // WaitForStartDownLoadDataFiles and StartDownloadDataFiles.
            if (this._changedFiles.Count == 0)
            {
                OnDataUpdateComplete();
                return;
            }
            // Stays here until the owner calls StartDownloadDataFiles, for example after showing
            // ByteWaitForDownload.
            this.State = StateId.WaitForStartDownLoadDataFiles;
        }

        private bool DownloadDataFiles()
        {
            // One 16 KB buffer serves every read of every file.
            byte[] buffer = new byte[16 * 1024];
            foreach (FileItem file in this._changedFiles)
            {
                // The whole file is kept in memory so it can be checked before anything is
                // written.
                MemoryStream data = new MemoryStream();
                using (WebResponse response = WebRequest.Create(this._rootUrl + "/" + file.Path).GetResponse())
                using (Stream stream = response.GetResponseStream())
                {
                    int read;
                    while ((read = stream.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        data.Write(buffer, 0, read);
                        Interlocked.Add(ref this._byteDownloading, read);
                    }
                }
                // A mismatch throws before writing, so that file is not saved, while files saved
                // before it remain.
                if (GetMD5(data.ToArray()) != file.MD5)
                {
                    throw new InvalidDataException("Downloaded file does not match the file list: " + file.Path);
                }
                string path = Path.Combine(UnityEngine.Application.persistentDataPath, file.Path);
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                File.WriteAllBytes(path, data.ToArray());
                Interlocked.Exchange(ref this._byteDownloading, 0);
                Interlocked.Add(ref this._byteDownloaded, data.Length);
            }
            return true;
        }

        private void OnDataUpdateComplete()
        {
            // Recording Seq lets GetDwonloadSeq report which file list the local files now match.
            UnityEngine.PlayerPrefs.SetInt(PrefKeyForDownloadSeq, this._fileList.Seq);
            UnityEngine.PlayerPrefs.Save();
            this.State = StateId.DataUpdateComplete;
        }

        /// <summary>
        /// WebClient throws on HTTP error responses, and Tick turns that into the step's error.
        /// </summary>
        private static string DownloadText(string url)
        {
            using (WebClient client = new WebClient())
            {
                client.Encoding = Encoding.UTF8;
                return client.DownloadString(url);
            }
        }
    }
}
