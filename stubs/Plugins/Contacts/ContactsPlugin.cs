// Stand-in for a device plugin: the contacts page that a connected device's host receives through
// the host's LoadDevicePlugin when the device supports contacts. It reads no contacts.
using Kies.Interface.Framework;

namespace Kies.Stubs.Plugins
{
    public class ContactsPlugin : StubPlugin, IDevicePlugin
    {
        private readonly IDeviceHost _deviceHost;

        public ContactsPlugin(IPluginHost pluginHost, IDeviceHost deviceHost)
            : base(pluginHost)
        {
            _deviceHost = deviceHost;
        }

        public IDeviceHost DeviceHost
        {
            get { return _deviceHost; }
        }

        public override string PluginName
        {
            get { return "Contacts"; }
        }

        /// <summary>
        /// Device plugins sit below their host; the descriptor's category is System.
        /// </summary>
        public override PluginCategoryEnum CategoryType
        {
            get { return PluginCategoryEnum.DeviceList; }
        }

        public override string Description
        {
            get { return "Contacts of " + _deviceHost.DeviceHelper.DeviceName + " (stand-in device plugin)."; }
        }
    }
}
