using System;
using System.Management;
using Kies.MVVM;

namespace Kies.Common.MainUI.ViewModel
{
    public class BluetoothConnectionVM : ViewModelBase
    {
        // The device setup class of Bluetooth radios.
        private const string BluetoothClassGuid = "{e0cbf06c-cd8b-4647-bb8a-263b43f0f974}";

        /// <summary>
        /// Whether the machine has a Bluetooth radio, as Windows Management Instrumentation lists
        /// its devices; false where it cannot be asked.
        /// </summary>
        public bool IsAvailbleBluetooth()
        {
            try
            {
                using (ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT DeviceID FROM Win32_PnPEntity WHERE ClassGuid = '" + BluetoothClassGuid + "'"))
                using (ManagementObjectCollection devices = searcher.Get())
                {
                    return devices.Count > 0;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
