// Stand-in for a store plugin: the application store. It sells nothing; it shows the nation that
// a second start of Kies handed over with the store's event (RemotingObj.SendAStoreEvent).
using Kies.Interface.Framework;

namespace Kies.Stubs.Plugins
{
    public class StorePlugin : StubPlugin
    {
        private string _nation;

        public StorePlugin(IPluginHost pluginHost)
            : base(pluginHost)
        {
        }

        public override string PluginName
        {
            get { return "Store"; }
        }

        public override PluginCategoryEnum CategoryType
        {
            get { return PluginCategoryEnum.Store; }
        }

        public override string Description
        {
            get { return "Store (stand-in)" + (_nation == null ? "." : ": opened for the nation " + _nation + "."); }
        }

        /// <summary>
        /// The store's event hands over the nation to open the store for.
        /// </summary>
        public override bool OnReceivePluginMessage(object param)
        {
            _nation = param as string;
            OnDescriptionChanged();
            return true;
        }
    }
}
