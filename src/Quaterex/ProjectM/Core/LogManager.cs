using System;
using System.IO;
using UnityEngine;

namespace Quaterex.ProjectM.Log
{
    /// <summary>
    /// Copies every engine log message into a file "{prefix}_{date}.txt" under the log folder.
    /// </summary>
    public class LogManager
    {
        private static LogManager _instance;

        public static LogManager Instance
        {
            get
            {
                return _instance ?? (_instance = new LogManager());
            }
        }

        private StreamWriter _writer;

        /// <summary>
        /// useUnityLog false turns the engine's log off, and with it what reaches the file.
        /// </summary>
        public void Initlize(bool useUnityLog, bool toFile, string dir, string prefix)
        {
            UnityEngine.Debug.unityLogger.logEnabled = useUnityLog;
            if (!toFile || _writer != null)
            {
                return;
            }
            Directory.CreateDirectory(dir);
            string file = Path.Combine(dir, string.Format("{0}_{1:yyyyMMdd_HHmmss}.txt", prefix, DateTime.Now));
            _writer = new StreamWriter(file, true);
            _writer.AutoFlush = true;
            Application.logMessageReceived += OnLogMessageReceived;
        }

        private void OnLogMessageReceived(string condition, string stackTrace, LogType type)
        {
            _writer.WriteLine(string.Format("{0:HH:mm:ss.fff} {1} {2}", DateTime.Now, type, condition));
        }
    }
}
