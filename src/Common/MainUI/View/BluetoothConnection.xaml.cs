using System.Windows;
using System.Windows.Controls;
using Kies.Interface.Device;
using Kies.Locale.Resources;

namespace Kies.Common.MainUI.View
{
    /// <summary>
    /// Connects a device over Bluetooth: guides the user until a device connects, which ends the
    /// popup, and shows a failed connection.
    /// </summary>
    public partial class BluetoothConnection : UserControl
    {
        public BluetoothConnection()
        {
            InitializeComponent();
        }

        public void DeviceServiceCenter_OnDeviceConnected(IDeviceHelper deviceHelper)
        {
            // The handler stays subscribed after the popup has ended; then there is no window.
            Window window = Window.GetWindow(this);
            if (window != null)
            {
                window.DialogResult = true;
            }
        }

        public void DeviceServiceCenter_OnErrorMessage(IDeviceHelper deviceHelper)
        {
            ui_txtError.Text = string.Format(Res.MSG_BluetoothConnectFail, deviceHelper.DeviceName);
        }
    }
}
