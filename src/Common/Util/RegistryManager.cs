using System;
using Microsoft.Win32;

namespace Kies.Common.Util
{
    /// <summary>
    /// The program's values under HKEY_CURRENT_USER\Software\Quavilor\Kies2.0; an empty subKey is
    /// that key itself, another one a key below it.
    /// </summary>
    public static class RegistryManager
    {
        public const string KiesKey = @"Software\Quavilor\Kies2.0";

        public static string GetValue(string subKey, string name, string defaultValue)
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(KeyPath(subKey)))
            {
                object value = key == null ? null : key.GetValue(name);
                return value == null ? defaultValue : value.ToString();
            }
        }

        public static void SetValue<T>(string subKey, string name, T value, RegistryValueKind valueKind)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(KeyPath(subKey)))
            {
                key.SetValue(name, value, valueKind);
            }
        }

        /// <summary>
        /// The log level (LogLevel); 1 when it is not set.
        /// </summary>
        public static int LogLevel
        {
            get
            {
                int level;
                return int.TryParse(GetValue(string.Empty, "LogLevel", "1"), out level) ? level : 1;
            }
        }

        /// <summary>
        /// The folder Kies runs in (WorkingFolder).
        /// </summary>
        public static string InstallPath
        {
            get { return GetValue(string.Empty, "WorkingFolder", string.Empty); }
        }

        private static string KeyPath(string subKey)
        {
            return string.IsNullOrEmpty(subKey) ? KiesKey : KiesKey + "\\" + subKey;
        }
    }
}
