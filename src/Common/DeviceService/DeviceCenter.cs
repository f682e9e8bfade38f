using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Threading;
using DeviceModules;
using Kies.Common.DeviceServiceLib.FirmwareUpdate.FirmwareUpdateAgentHelper;
using Kies.Common.Util;
using Kies.Interface.Device;
using Kies.Interface.Framework;

namespace Kies.Common.DeviceService
{
    /// <summary>
    /// Finds the connected devices and the machine's audio discs and tells of their coming and
    /// going. The device manager and the optical drives are looked at every second on the thread
    /// that created the center (the UI thread), and the events are raised there.
    /// </summary>
    public class DeviceCenter : IDeviceCenter, IDisposable
    {
        public delegate void CDEventhandler(string driveLetter, bool isAudioCD);

        /// <summary>
        /// The device manager's description of the connected devices, in the working folder.
        /// </summary>
        public const string DeviceDescriptionFileName = "Devices.xml";

        private readonly Dispatcher _dispatcher;
        private readonly DeviceManager _deviceManager;
        private readonly DispatcherTimer _pollTimer;
        private readonly List<DeviceHelper> _deviceHelpers = new List<DeviceHelper>();
        // Drives holding a disc, with whether it is an audio CD.
        private readonly Dictionary<string, bool> _discs = new Dictionary<string, bool>();

        public DeviceCenter(IPluginHost pluginHost)
        {
            _dispatcher = Dispatcher.CurrentDispatcher;

            _deviceManager = new DeviceManager(Path.Combine(RegistryManager.InstallPath, DeviceDescriptionFileName));
            _deviceManager.DeviceConnected += DeviceManager_DeviceConnected;
            _deviceManager.DeviceDisconnected += DeviceManager_DeviceDisconnected;
            _deviceManager.DeviceUnlocked += description => OnDeviceUnLocked?.Invoke(FindDeviceHelper(description));
            _deviceManager.ConnectionFailed += description => OnDeviceErrorBluetooth?.Invoke(new DeviceHelper(new Device(description, _deviceManager)));

            _pollTimer = new DispatcherTimer(TimeSpan.FromSeconds(1), DispatcherPriority.Background, PollTimer_Tick, _dispatcher);
        }

        public event DeviceEventHandler OnDeviceConnected;
        public event DeviceEventHandler OnDeviceDisconnected;
        public event DeviceEventHandler OnDeviceUnLocked;
        public event DeviceEventHandler OnDeviceErrorBluetooth;
        public event CDEventhandler OnDiscInsertedEvent;
        public event CDEventhandler OnDiscEjectedEvent;

        public IList<IDeviceInfo> GetConnectedDeviceList()
        {
            return _deviceHelpers.Select(h => (IDeviceInfo)h.Device).ToList();
        }

        public IDeviceHelper GetDeviceHelper(IDeviceInfo deviceInfo)
        {
            return _deviceHelpers.FirstOrDefault(h => h.Device == deviceInfo);
        }

        /// <summary>
        /// Asks the device manager for the connected devices now.
        /// </summary>
        public void FindConnectedDevice()
        {
            OnDispatcherThread(_deviceManager.Scan);
        }

        /// <summary>
        /// Lets every device go for the firmware-update agent; FindConnectedDevice takes them back.
        /// </summary>
        public void CloseAllDeviceForFUS()
        {
            OnDispatcherThread(() =>
            {
                foreach (DeviceHelper deviceHelper in _deviceHelpers.ToList())
                {
                    deviceHelper.Device.Close(DisconnectionOrigin.Device);
                }
            });
        }

        /// <summary>
        /// Has the firmware-update agent update the device from the local firmware file chosen
        /// for the local test (the FUS registry's LocalBinary).
        /// </summary>
        public void DofUSLocalPopUpCheckEvent()
        {
            CloseAllDeviceForFUS();
            FUSAgentHelper.Instance.StartFUS((int)FUSType.Update, "true");
            FindConnectedDevice();
        }

        public void Dispose()
        {
            _pollTimer.Stop();
        }

        // The firmware-update code calls from a worker thread.
        private void OnDispatcherThread(Action action)
        {
            if (_dispatcher.CheckAccess())
            {
                action();
            }
            else
            {
                _dispatcher.Invoke(DispatcherPriority.Send, action);
            }
        }

        private void PollTimer_Tick(object sender, EventArgs e)
        {
            _deviceManager.Scan();

            foreach (DriveInfo drive in DriveInfo.GetDrives().Where(d => d.DriveType == DriveType.CDRom))
            {
                string driveLetter = drive.Name.TrimEnd('\\', ':');
                bool hasDisc = drive.IsReady;
                bool isAudioCD;
                if (hasDisc && !_discs.ContainsKey(driveLetter))
                {
                    // An audio CD shows its tracks as .cda files in its root.
                    isAudioCD = drive.RootDirectory.GetFiles("*.cda").Length > 0;
                    _discs.Add(driveLetter, isAudioCD);
                    OnDiscInsertedEvent?.Invoke(driveLetter, isAudioCD);
                }
                else if (!hasDisc && _discs.TryGetValue(driveLetter, out isAudioCD))
                {
                    _discs.Remove(driveLetter);
                    OnDiscEjectedEvent?.Invoke(driveLetter, isAudioCD);
                }
            }
        }

        private void DeviceManager_DeviceConnected(DeviceDescription description)
        {
            DeviceHelper deviceHelper = new DeviceHelper(new Device(description, _deviceManager));
            _deviceHelpers.Add(deviceHelper);
            OnDeviceConnected?.Invoke(deviceHelper);
        }

        private void DeviceManager_DeviceDisconnected(DeviceDescription description)
        {
            DeviceHelper deviceHelper = FindDeviceHelper(description);
            _deviceHelpers.Remove(deviceHelper);
            OnDeviceDisconnected?.Invoke(deviceHelper);
        }

        private DeviceHelper FindDeviceHelper(DeviceDescription description)
        {
            return _deviceHelpers.First(h => h.Device.USBHWID == description.Id);
        }
    }
}
