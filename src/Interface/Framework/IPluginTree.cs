using System.Collections.ObjectModel;
using System.ComponentModel;

namespace Kies.Interface.Framework
{
    public interface IPluginTree : INotifyPropertyChanged
    {
        IPlugin CurrentPlugin { get; set; }

        void GotoPlugin(IPlugin toPlugin);

        IPluginTreeItem GetPluginPlaylistVM(IPlugin plugin, string playlistName);

        IPluginTreeItem FindPluginTreeItem(PluginCategoryEnum pluginCategoryType, string pluginTypeFullName);
    }

    public interface IPluginTreeItem
    {
        bool IsInEditMode { get; set; }
    }

    /// <summary>
    /// A plugin whose playlists show as its children in the plugin tree.
    /// </summary>
    public interface IPlaylistFramework
    {
        ObservableCollection<IPluginPlaylist> PlaylistList { get; }

        IPluginPlaylist SelectedPlaylist { get; set; }
    }

    public interface IPluginPlaylist
    {
        /// <summary>
        /// Set when the user renames the playlist in the tree.
        /// </summary>
        string Name { get; set; }
    }
}
