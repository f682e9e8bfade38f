using System;

namespace Kies.Common.DeviceServiceLib.Interface.DeviceManagement
{
    public class DeviceManagementEventArgs : EventArgs
    {
        /// <summary>
        /// 1 when Kies was started by the Wi-Fi tray agent to take a Wi-Fi connection.
        /// </summary>
        public static int mWiFiLaunch = 0;
    }

    /// <summary>
    /// A device's PC link connection.
    /// </summary>
    public interface IDeviceConnection
    {
    }

    public interface IDeviceConnectionInfo
    {
        int DeviceConnectionID { get; }
    }
}
