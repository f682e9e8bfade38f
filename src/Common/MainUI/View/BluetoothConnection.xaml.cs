using System;
using System.Windows.Controls;
using Kies.Interface.Device;

namespace Kies.Common.MainUI.View
{
    /// <summary>
    /// Connects a device over Bluetooth.
    /// </summary>
    public partial class BluetoothConnection : UserControl
    {
        public BluetoothConnection()
        {
            InitializeComponent();
        }

        public void DeviceServiceCenter_OnDeviceConnected(IDeviceHelper deviceHelper)
        {
            throw new NotImplementedException();
        }

        public void DeviceServiceCenter_OnErrorMessage(IDeviceHelper deviceHelper)
        {
            throw new NotImplementedException();
        }
    }
}
