// Stand-in for the device host plugin: the tree node of one connected device, or with a null
// DeviceHelper the connection guide. Its device plugins come from the host's LoadDevicePlugin; it
// runs no device task of its own, but is busy while the device names one (Task in Devices.xml).
// Ctrl+E (DeviceCloseCommand) closes the device as its node's close button does; its view tells
// when the device was unlocked.
using System.Collections.Generic;
using System.Windows.Input;
using Kies.Interface.Device;
using Kies.Interface.Framework;
using Kies.MainFrame;
using Kies.MVVM;

namespace Kies.Stubs.Plugins
{
    public class DeviceHostPlugin : StubPlugin, IDeviceHost
    {
        private readonly List<IDevicePlugin> _devicePluginList = new List<IDevicePlugin>();
        private bool _isUnlocked;

        public DeviceHostPlugin(IPluginHost pluginHost)
            : base(pluginHost)
        {
            // Closes as the close button of the device's node does (a running task is cancelled
            // first, a pending one asked about).
            DeviceCloseCommand = new RelayCommand(x => ((DeviceHostVM)((PluginTree)PluginHost.PluginTree).FindPluginVM(this)).DeviceCloseCommand.Execute(x));
        }

        public ICommand DeviceCloseCommand { get; private set; }

        public IDeviceHelper DeviceHelper { get; set; }

        public IList<IDevicePlugin> DevicePluginList
        {
            get { return _devicePluginList; }
        }

        public bool IsTaskWorking
        {
            get { return DeviceHelper != null && !string.IsNullOrEmpty(DeviceHelper.GetCurrentTask()); }
        }

        public bool SkipOnSelectedOnce { get; set; }

        public override string PluginName
        {
            get { return DeviceHelper == null ? "Connection Guide" : DeviceHelper.DeviceName; }
        }

        public override PluginCategoryEnum CategoryType
        {
            get { return PluginCategoryEnum.Device; }
        }

        public override string Description
        {
            get
            {
                return DeviceHelper == null
                    ? "Connection guide (stand-in device host): connect a device and it shows here."
                    : "Device host (stand-in) of " + DeviceHelper.DeviceName + ": its device plugins are below it in the tree." +
                      (_isUnlocked ? " The device has been unlocked." : string.Empty);
            }
        }

        public void LoadDevicePlugin()
        {
            PluginHost.LoadDevicePlugin(this);
        }

        public void DeviceUnLockView()
        {
            _isUnlocked = true;
            OnDescriptionChanged();
        }

        public void SetForceTaskCanceled()
        {
        }
    }
}
