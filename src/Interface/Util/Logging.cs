using System;
using System.Diagnostics;
using System.IO;

namespace Kies.Interface.Util
{
    public interface ILogger
    {
        void Log(string message);
    }

    /// <summary>
    /// The log: each message goes to Trace and is appended, time-stamped, to Kies.log under the
    /// user's application-data folder, while the log level (registry LogLevel) is above zero.
    /// </summary>
    public static class KiesLogger
    {
        private static readonly object _lock = new object();
        private static int _logLevel = 1;

        public static string LogFilePath
        {
            get { return Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Kies"), "Kies.log"); }
        }

        public static void InitLogLevel(int logLevel)
        {
            _logLevel = logLevel;
        }

        public static void Log(string message)
        {
            if (_logLevel <= 0)
            {
                return;
            }

            Trace.WriteLine(message);
            try
            {
                lock (_lock)
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(LogFilePath));
                    File.AppendAllText(LogFilePath, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " " + message + Environment.NewLine);
                }
            }
            catch (IOException)
            {
            }
            catch (UnauthorizedAccessException)
            {
            }
        }
    }
}
