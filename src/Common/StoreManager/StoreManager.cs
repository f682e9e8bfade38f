/*
 * Store manager built with the plugin host; it declares nothing beyond that constructor.
 */
using Kies.Interface.Framework;
using Kies.Interface.StoreService;

namespace Kies.Common.StoreManager
{
    public class StoreManager : IStoreManager
    {
        public StoreManager(IPluginHost pluginHost)
        {
        }
    }
}
