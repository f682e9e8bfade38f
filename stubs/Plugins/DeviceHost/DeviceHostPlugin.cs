// Stand-in for the device host plugin: the tree node of one connected device, or with a null
// DeviceHelper the connection guide. Its device plugins come from the host's LoadDevicePlugin; it
// runs no device task.
using System.Collections.Generic;
using Kies.Interface.Device;
using Kies.Interface.Framework;

namespace Kies.Stubs.Plugins
{
    public class DeviceHostPlugin : StubPlugin, IDeviceHost
    {
        private readonly List<IDevicePlugin> _devicePluginList = new List<IDevicePlugin>();

        public DeviceHostPlugin(IPluginHost pluginHost)
            : base(pluginHost)
        {
        }

        public IDeviceHelper DeviceHelper { get; set; }

        public IList<IDevicePlugin> DevicePluginList
        {
            get { return _devicePluginList; }
        }

        public bool IsTaskWorking
        {
            get { return false; }
        }

        public bool SkipOnSelectedOnce { get; set; }

        public override string PluginName
        {
            get { return DeviceHelper == null ? "Connection Guide" : DeviceHelper.DeviceName; }
        }

        /// <summary>
        /// The tree keeps device hosts under DeviceManagement; the descriptor's category is Device.
        /// </summary>
        public override PluginCategoryEnum CategoryType
        {
            get { return PluginCategoryEnum.DeviceManagement; }
        }

        public override string Description
        {
            get
            {
                return DeviceHelper == null
                    ? "Connection guide (stand-in device host): connect a device and it shows here."
                    : "Device host (stand-in) of " + DeviceHelper.DeviceName + ": its device plugins are below it in the tree.";
            }
        }

        public void LoadDevicePlugin()
        {
            PluginHost.LoadDevicePlugin(this);
        }

        public void DeviceUnLockView()
        {
        }

        public void SetForceTaskCanceled()
        {
        }
    }
}
