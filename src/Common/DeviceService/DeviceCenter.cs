using System;
using System.Collections.Generic;
using Kies.Interface.Device;
using Kies.Interface.Framework;

namespace Kies.Common.DeviceService
{
    /// <summary>
    /// Finds the connected devices and the machine's audio discs and tells of their coming and
    /// going.
    /// </summary>
    public class DeviceCenter : IDeviceCenter, IDisposable
    {
        public delegate void CDEventhandler(string driveLetter, bool isAudioCD);

        private readonly IPluginHost _pluginHost;

        public DeviceCenter(IPluginHost pluginHost)
        {
            _pluginHost = pluginHost;
        }

        public event DeviceEventHandler OnDeviceConnected;
        public event DeviceEventHandler OnDeviceDisconnected;
        public event DeviceEventHandler OnDeviceUnLocked;
        public event DeviceEventHandler OnDeviceErrorBluetooth;
        public event CDEventhandler OnDiscInsertedEvent;
        public event CDEventhandler OnDiscEjectedEvent;

        public IList<IDeviceInfo> GetConnectedDeviceList() { throw new NotImplementedException(); }
        public IDeviceHelper GetDeviceHelper(IDeviceInfo deviceInfo) { throw new NotImplementedException(); }
        public void FindConnectedDevice() { throw new NotImplementedException(); }
        public void CloseAllDeviceForFUS() { throw new NotImplementedException(); }
        public void DofUSLocalPopUpCheckEvent() { throw new NotImplementedException(); }
        public void Dispose() { throw new NotImplementedException(); }
    }
}
