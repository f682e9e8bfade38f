using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Reflection;
using System.Security.Principal;
using Kies.Common.DeviceServiceLib.FirmwareUpdate.Downloader;
using Kies.Interface.Device;
using Microsoft.Win32;

namespace Kies.Common.DeviceServiceLib.FirmwareUpdate.Common
{
    public enum ErrorType
    {
        FIRMWARE_NO_ERROR,
        /// <summary>The firmware server could not be read.</summary>
        FIRMWARE_SERVER_ERROR,
        /// <summary>The firmware server has no firmware for the model.</summary>
        FIRMWARE_NOT_FOUND,
        /// <summary>The device is not connected, so its version cannot be read.</summary>
        FIRMWARE_DEVICE_NOT_CONNECTED,
        /// <summary>The device already has the newest firmware.</summary>
        FIRMWARE_LATEST_VERSION
    }

    public class FirmwareUpdateInfo : IFUSFirmwareUpdateInfo
    {
        /// <summary>
        /// The firmware-update agent's key under HKEY_CURRENT_USER.
        /// </summary>
        public const string FUSKey = @"Software\Quavilor\FUS";

        private const string FirstTimeAfterRecoveryValue = "FirstTimeAfterRecovery";

        public class FirmwareException : Exception, IFUSFirmwareException
        {
            public FirmwareException(ErrorType errorType, string message)
                : base(message)
            {
                ErrorType = errorType;
            }

            public ErrorType ErrorType { get; private set; }
        }

        /// <summary>
        /// Whether updating an Android model from firmwareVersion to newVersion takes it from
        /// Eclair (Android 2.0/2.1) to Froyo (2.2), by the Android versions the firmware server
        /// gives for the two.
        /// </summary>
        public static bool IsFromEclairToFroyoUpdate(string modelName, string devicePlatform, string firmwareVersion, string newVersion)
        {
            if (!string.Equals(devicePlatform, "Android", StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }
            string fromOS = FirmwareServer.GetOSVersion(modelName, firmwareVersion);
            string toOS = FirmwareServer.GetOSVersion(modelName, newVersion);
            return (fromOS.StartsWith("2.0") || fromOS.StartsWith("2.1")) && toOS.StartsWith("2.2");
        }

        /// <summary>
        /// Whether a failed firmware update is recorded for recovery.
        /// </summary>
        public static bool NeedFirmwareUpdateRecovery()
        {
            return DownloaderUtil.GetRecoveryList().Count > 0;
        }

        /// <summary>
        /// True once after a failed firmware update was recorded: the first time it is asked.
        /// </summary>
        public static bool IsFirstTimeAfterRecoveryFUS()
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(FUSKey, true))
            {
                if (key == null || key.GetValue(FirstTimeAfterRecoveryValue) == null)
                {
                    return false;
                }
                key.DeleteValue(FirstTimeAfterRecoveryValue);
                return true;
            }
        }

        internal static void SetFirstTimeAfterRecovery()
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(FUSKey))
            {
                key.SetValue(FirstTimeAfterRecoveryValue, "true");
            }
        }
    }

    /// <summary>
    /// What a firmware check found for a device.
    /// </summary>
    public class UpdateDeviceInfo : IFUSUpdateDeviceInfo
    {
        public string ModelName { get; set; }

        /// <summary>
        /// The device's version, where the check read it (MP3 players).
        /// </summary>
        public string CurrentVersion { get; set; }

        public string NewVersion { get; set; }
    }

    public class Log : IFUSLog
    {
    }

    public static class PCInfo
    {
        public static bool IsAdministrator()
        {
            return new WindowsPrincipal(WindowsIdentity.GetCurrent()).IsInRole(WindowsBuiltInRole.Administrator);
        }

        /// <summary>
        /// True when Kies has administrator rights; otherwise starts Kies again with them (the
        /// user confirms) and returns whether that start was accepted, the caller then ending this
        /// instance.
        /// </summary>
        public static bool GetAuthorityAsAdmin()
        {
            if (IsAdministrator())
            {
                return true;
            }
            try
            {
                Process.Start(new ProcessStartInfo(Assembly.GetEntryAssembly().Location) { UseShellExecute = true, Verb = "runas" });
                return true;
            }
            catch (Win32Exception)
            {
                // The user declined.
                return false;
            }
        }
    }
}
