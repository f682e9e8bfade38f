using GongSolutions.Wpf.DragDrop;
using Kies.Interface.Framework;

namespace Kies.MainFrame
{
    /// <summary>
    /// Tree node of one playlist of a playlist plugin; selecting it selects the playlist in its
    /// plugin, loading that plugin first when another one is current.
    /// </summary>
    public class PluginPlaylistVM : PluginTreeItemVM
    {
        private bool _isDragOverPluginTreeItem;

        public PluginPlaylistVM(IPluginPlaylist pluginPlaylist, PluginVM pluginVM)
            : base(pluginVM, false)
        {
            PluginPlaylist = pluginPlaylist;
            PluginTree = pluginVM.PluginTree;
        }

        public IPluginPlaylist PluginPlaylist { get; private set; }

        /// <summary>
        /// The playlist's own highlight while a drag is over it.
        /// </summary>
        public override bool IsDragOverPluginTreeItem
        {
            get { return _isDragOverPluginTreeItem; }
            set
            {
                _isDragOverPluginTreeItem = value;
                OnPropertyChanged("IsDragOverPluginTreeItem");
            }
        }

        /// <summary>
        /// Drags over a playlist go to its plugin's node; the plugin finds the playlist from the
        /// drop target.
        /// </summary>
        public override void DragOver(DropInfo dropInfo)
        {
            Parent.DragOver(dropInfo);
        }

        public override void Drop(DropInfo dropInfo)
        {
            IsDragOverPluginTreeItem = false;
            Parent.Drop(dropInfo);
        }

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
