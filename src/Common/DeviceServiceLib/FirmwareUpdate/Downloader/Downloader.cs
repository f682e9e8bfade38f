using System;
using Kies.Common.DeviceServiceLib.FirmwareUpdate.Common;
using Kies.Interface.Device;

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

    public static class DeviceDownloader
    {
        public static bool CheckUpdateDevice(IDeviceInfo deviceInfo, out UpdateDeviceInfo updateDeviceInfo, out FirmwareUpdateInfo.FirmwareException firmwareException) { throw new NotImplementedException(); }
        public static bool CheckUpdateDevice_MP3(IDeviceInfo deviceInfo, IDeviceCenter deviceCenter, out UpdateDeviceInfo updateDeviceInfo, out FirmwareUpdateInfo.FirmwareException firmwareException) { throw new NotImplementedException(); }
        public static string GetMP3Version(IDeviceInfo deviceInfo, IDeviceCenter deviceCenter) { throw new NotImplementedException(); }
        public static object GetDeviceDownloader(string devicePlatform, IFUSUpdateDeviceInfo updateDeviceInfo, IDeviceHelper deviceHelper) { throw new NotImplementedException(); }
    }

    public static class DownloaderUtil
    {
        public static void WriteRecoveryRegInfo(string devicePlatform, string deviceID, string downFilePath, bool isFail) { throw new NotImplementedException(); }
    }
}
