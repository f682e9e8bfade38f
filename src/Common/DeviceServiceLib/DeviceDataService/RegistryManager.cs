using Kies.Common.Util;
using Microsoft.Win32;

namespace Kies.Common.DeviceServiceLib.DeviceDataService
{
    /// <summary>
    /// Where the device services keep their options in the registry.
    /// </summary>
    public static class RegistryManager
    {
        /// <summary>
        /// Makes Kies start with Windows (its /s start, waiting for a device) or not: the current
        /// user's Run key value that EnvironVar.IsAutoRun reads.
        /// </summary>
        public static void SetAutoStartWhenDeviceConnect(bool isAutoStart)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(EnvironVar.RunKey))
            {
                if (isAutoStart)
                {
                    key.SetValue(EnvironVar.RunValueName, "\"" + Kies.Common.Util.RegistryManager.InstallPath.TrimEnd('\\') + "\\Kies.exe\" /s");
                }
                else
                {
                    key.DeleteValue(EnvironVar.RunValueName, false);
                }
            }
        }
    }
}
