using Kies.Interface.Framework;

namespace Kies.MainFrame
{
    /// <summary>
    /// Tree node of one playlist of a playlist plugin; selecting it selects the playlist in its
    /// plugin, loading that plugin first when another one is current.
    /// </summary>
    public class PluginPlaylistVM : PluginTreeItemVM
    {
        public PluginPlaylistVM(IPluginPlaylist pluginPlaylist, PluginVM pluginVM)
            : base(pluginVM, false)
        {
            PluginPlaylist = pluginPlaylist;
            PluginTree = pluginVM.PluginTree;
        }

        public IPluginPlaylist PluginPlaylist { get; private set; }

        protected override void OnSelected()
        {
            if (!IsSelected)
            {
                return;
            }

            IPlugin plugin = ((PluginVM)Parent).Plugin;
            if (PluginTree.CurrentPlugin != plugin)
            {
                if (PluginTree.CurrentPlugin != null)
                {
                    PluginTree.CurrentPlugin.UnloadPlugin();
                }
                plugin.LoadPlugin();
                PluginTree.CurrentPlugin = plugin;
            }

            ((IPlaylistFramework)plugin).SelectedPlaylist = PluginPlaylist;
        }
    }
}
