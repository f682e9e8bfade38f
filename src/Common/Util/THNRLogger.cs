using System.Diagnostics;
using Kies.Interface.Util;

namespace Kies.Common.Util
{
    /// <summary>
    /// The shell's log: Log writes to the Kies log, OutputDebugString to the debug output only.
    /// </summary>
    public static class THNRLogger
    {
        public static void Log(string message)
        {
            KiesLogger.Log(message);
        }

        public static void OutputDebugString(string message)
        {
            Debug.WriteLine(message);
        }
    }

    /// <summary>
    /// The logger the host hands to plugins; it writes to the Kies log.
    /// </summary>
    public class LogManager : ILogger
    {
        public void Log(string message)
        {
            KiesLogger.Log(message);
        }
    }
}
