using System;
using Kies.Interface.Device;

namespace Kies.Common.DeviceServiceLib.FirmwareUpdate.Common
{
    public enum ErrorType
    {
        FIRMWARE_NO_ERROR
    }

    public class FirmwareUpdateInfo : IFUSFirmwareUpdateInfo
    {
        public class FirmwareException : Exception, IFUSFirmwareException
        {
            public FirmwareException(ErrorType errorType, string message)
                : base(message)
            {
                ErrorType = errorType;
            }

            public ErrorType ErrorType { get; private set; }
        }

        public static bool IsFromEclairToFroyoUpdate(string modelName, string devicePlatform, string firmwareVersion, string newVersion) { throw new NotImplementedException(); }
        public static bool NeedFirmwareUpdateRecovery() { throw new NotImplementedException(); }
        public static bool IsFirstTimeAfterRecoveryFUS() { throw new NotImplementedException(); }
    }

    public class UpdateDeviceInfo : IFUSUpdateDeviceInfo
    {
    }

    public class Log : IFUSLog
    {
    }

    public static class PCInfo
    {
        public static bool IsAdministrator() { throw new NotImplementedException(); }
        public static bool GetAuthorityAsAdmin() { throw new NotImplementedException(); }
    }
}
