/*
 * Redirects Console output once at startup. Initlize either sets Console.Out to the console or to
 * a null writer, or wraps it with a file writer in a TeeWriter so that each character goes to
 * both. Later Console writes reach whatever Initlize installed.
 */
using System;
using System.IO;
using System.Text;

namespace Quaterex.ProjectM.Log
{
    /// <summary>
    /// The engine logs to standard output; this copies that output into a file "{prefix}_{date}.txt" under the
    /// log folder.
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

        /// <summary>
        /// With useUnityLog false the log goes to the file only.
        /// </summary>
        public void Initlize(bool useUnityLog, bool toFile, string dir, string prefix)
        {
            // Chosen before the early return, so that without a file, turning off useUnityLog
            // silences Console entirely.
            TextWriter console = useUnityLog ? Console.Out : TextWriter.Null;
            if (!toFile)
            {
                Console.SetOut(console);
                return;
            }
            Directory.CreateDirectory(dir);
            // The name is the prefix plus the local date and time to the second.
            string file = Path.Combine(dir, string.Format("{0}_{1:yyyyMMdd_HHmmss}.txt", prefix, DateTime.Now));
            // Append mode, so two runs started in the same second share one file; AutoFlush writes
            // each call through at once.
            StreamWriter writer = new StreamWriter(file, true);
            writer.AutoFlush = true;
            Console.SetOut(new TeeWriter(console, writer));
        }

        /// <summary>
        /// Only the char and string writes are overridden; the other TextWriter overloads fall back
        /// to these, so every write reaches both targets in order.
        /// </summary>
        private class TeeWriter : TextWriter
        {
            private readonly TextWriter _first;
            private readonly TextWriter _second;

            public TeeWriter(TextWriter first, TextWriter second)
            {
                _first = first;
                _second = second;
            }

            public override Encoding Encoding
            {
                get { return _second.Encoding; }
            }

            public override void Write(char value)
            {
                _first.Write(value);
                _second.Write(value);
            }

            public override void Write(string value)
            {
                _first.Write(value);
                _second.Write(value);
            }
        }
    }
}
