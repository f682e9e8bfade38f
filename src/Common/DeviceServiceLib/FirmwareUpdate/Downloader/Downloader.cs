using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Kies.Common.DeviceServiceLib.FirmwareUpdate.Common;
using Kies.Interface.Device;
using Microsoft.Win32;

namespace Kies.Common.DeviceServiceLib.FirmwareUpdate.Downloader
{
    public class FileDownloaderFromServer : IFUSFileDownloaderFromServer
    {
        public FileDownloaderFromServer()
        {
        }

        public FileDownloaderFromServer(IFUSUpdateDeviceInfo updateDeviceInfo)
        {
        }
    }

    /// <summary>
    /// Checks devices against the firmware server, and writes firmware to a device of a platform.
    /// </summary>
    public class DeviceDownloader : IFUSDeviceDownloader
    {
        private DeviceDownloader(string devicePlatform, IFUSUpdateDeviceInfo updateDeviceInfo, IDeviceHelper deviceHelper)
        {
            DevicePlatform = devicePlatform;
            UpdateDeviceInfo = updateDeviceInfo;
            DeviceHelper = deviceHelper;
        }

        public string DevicePlatform { get; private set; }

        public IFUSUpdateDeviceInfo UpdateDeviceInfo { get; private set; }

        public IDeviceHelper DeviceHelper { get; private set; }

        /// <summary>
        /// Asks the firmware server for the newest firmware of the device's model; true when it
        /// has one. A phone's plugin knows the phone's version and compares it itself.
        /// </summary>
        public static bool CheckUpdateDevice(IDeviceInfo deviceInfo, out UpdateDeviceInfo updateDeviceInfo, out FirmwareUpdateInfo.FirmwareException firmwareException)
        {
            updateDeviceInfo = null;
            firmwareException = new FirmwareUpdateInfo.FirmwareException(ErrorType.FIRMWARE_NO_ERROR, "");

            List<string> versions;
            try
            {
                versions = FirmwareServer.GetReleases(deviceInfo.ModelName).Select(r => (string)r.Attribute("Version")).ToList();
            }
            catch (Exception e)
            {
                firmwareException = new FirmwareUpdateInfo.FirmwareException(ErrorType.FIRMWARE_SERVER_ERROR, e.Message);
                return false;
            }

            if (versions.Count == 0)
            {
                firmwareException = new FirmwareUpdateInfo.FirmwareException(ErrorType.FIRMWARE_NOT_FOUND, deviceInfo.ModelName);
                return false;
            }

            updateDeviceInfo = new UpdateDeviceInfo();
            updateDeviceInfo.ModelName = deviceInfo.ModelName;
            updateDeviceInfo.NewVersion = versions.Aggregate((a, b) => DownloaderUtil.CompareVersion(b, a) > 0 ? b : a);
            return true;
        }

        /// <summary>
        /// As CheckUpdateDevice, for an MP3 player, whose version is read from the connected
        /// player: true when the server's firmware is newer.
        /// </summary>
        public static bool CheckUpdateDevice_MP3(IDeviceInfo deviceInfo, IDeviceCenter deviceCenter, out UpdateDeviceInfo updateDeviceInfo, out FirmwareUpdateInfo.FirmwareException firmwareException)
        {
            string currentVersion = GetMP3Version(deviceInfo, deviceCenter);
            if (string.IsNullOrEmpty(currentVersion))
            {
                updateDeviceInfo = null;
                firmwareException = new FirmwareUpdateInfo.FirmwareException(ErrorType.FIRMWARE_DEVICE_NOT_CONNECTED, deviceInfo.ModelName);
                return false;
            }

            if (!CheckUpdateDevice(deviceInfo, out updateDeviceInfo, out firmwareException))
            {
                return false;
            }

            updateDeviceInfo.CurrentVersion = currentVersion;
            if (DownloaderUtil.CompareVersion(updateDeviceInfo.NewVersion, currentVersion) <= 0)
            {
                firmwareException = new FirmwareUpdateInfo.FirmwareException(ErrorType.FIRMWARE_LATEST_VERSION, currentVersion);
                return false;
            }
            return true;
        }

        /// <summary>
        /// The firmware version of the connected device deviceInfo describes; empty when it is
        /// not connected.
        /// </summary>
        public static string GetMP3Version(IDeviceInfo deviceInfo, IDeviceCenter deviceCenter)
        {
            IDeviceHelper deviceHelper = deviceCenter.GetDeviceHelper(deviceInfo);
            return deviceHelper == null ? string.Empty : deviceHelper.Device.FirmwareVersion;
        }

        public static object GetDeviceDownloader(string devicePlatform, IFUSUpdateDeviceInfo updateDeviceInfo, IDeviceHelper deviceHelper)
        {
            return new DeviceDownloader(devicePlatform, updateDeviceInfo, deviceHelper);
        }
    }

    /// <summary>
    /// A failed firmware update recorded for recovery.
    /// </summary>
    public class RecoveryInfo
    {
        public string DeviceID { get; set; }

        public string DevicePlatform { get; set; }

        /// <summary>
        /// The downloaded firmware file the recovery writes again.
        /// </summary>
        public string FilePath { get; set; }
    }

    public static class DownloaderUtil
    {
        /// <summary>
        /// The recovery list: a value per device under the FUS key, holding platform and file.
        /// </summary>
        public const string RecoveryKey = FirmwareUpdateInfo.FUSKey + @"\Recovery";

        /// <summary>
        /// Records a failed update of the device for recovery (isFail), or forgets the device's
        /// record once its update succeeded.
        /// </summary>
        public static void WriteRecoveryRegInfo(string devicePlatform, string deviceID, string downFilePath, bool isFail)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(RecoveryKey))
            {
                if (isFail)
                {
                    key.SetValue(deviceID, new[] { devicePlatform, downFilePath }, RegistryValueKind.MultiString);
                    FirmwareUpdateInfo.SetFirstTimeAfterRecovery();
                }
                else
                {
                    key.DeleteValue(deviceID, false);
                }
            }
        }

        public static List<RecoveryInfo> GetRecoveryList()
        {
            List<RecoveryInfo> recoveryList = new List<RecoveryInfo>();
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(RecoveryKey))
            {
                if (key != null)
                {
                    foreach (string deviceID in key.GetValueNames())
                    {
                        string[] entry = (string[])key.GetValue(deviceID);
                        recoveryList.Add(new RecoveryInfo { DeviceID = deviceID, DevicePlatform = entry[0], FilePath = entry[1] });
                    }
                }
            }
            return recoveryList;
        }

        /// <summary>
        /// Compares two versions: by number when both are dotted numbers (1.10 after 1.9), else
        /// as text (firmware names such as PH100B2).
        /// </summary>
        public static int CompareVersion(string version, string otherVersion)
        {
            Version number;
            Version otherNumber;
            if (Version.TryParse(version, out number) && Version.TryParse(otherVersion, out otherNumber))
            {
                return number.CompareTo(otherNumber);
            }
            return string.CompareOrdinal(version, otherVersion);
        }
    }

    /// <summary>
    /// The firmware server (the FirmwareServerUrl setting, taken from Kies' folder when relative):
    /// an XML document with the newest agent, &lt;Agent Version="" File=""/&gt;, and the firmware
    /// of each model, &lt;Firmware Model="" Version="" OS=""/&gt;.
    /// </summary>
    internal static class FirmwareServer
    {
        public static Uri Location
        {
            get { return new Uri(new Uri(AppDomain.CurrentDomain.BaseDirectory), Properties.Settings.Default.FirmwareServerUrl); }
        }

        public static XElement Read()
        {
            return XDocument.Load(Location.AbsoluteUri).Root;
        }

        public static List<XElement> GetReleases(string modelName)
        {
            return Read().Elements("Firmware").Where(r => string.Equals((string)r.Attribute("Model"), modelName, StringComparison.OrdinalIgnoreCase)).ToList();
        }

        /// <summary>
        /// The OS version the model's firmware runs; empty when the server does not know it.
        /// </summary>
        public static string GetOSVersion(string modelName, string firmwareVersion)
        {
            XElement release = GetReleases(modelName).FirstOrDefault(r => (string)r.Attribute("Version") == firmwareVersion);
            return release == null ? string.Empty : (string)release.Attribute("OS");
        }
    }
}
