using System.Windows.Controls;
using GongSolutions.Wpf.DragDrop;

namespace Kies.Interface.Framework
{
    /// <summary>
    /// A plugin the host loads from a descriptor and shows in the plugin tree.
    /// </summary>
    public interface IPlugin
    {
        IPluginHost PluginHost { get; }

        IPluginInfo PluginInfo { get; set; }

        string PluginName { get; }

        PluginCategoryEnum CategoryType { get; }

        UserControl MainView { get; }

        bool IsServiceAvailable { get; }

        bool IsLoading { get; set; }

        bool IsPluginTreeItemSelected { get; set; }

        bool IsPluginUpdateChecked { get; }

        /// <summary>
        /// The action id of the test (BAT) request the plugin is working on; empty when none.
        /// </summary>
        string BatActionID { get; }

        void LoadPlugin();

        void UnloadPlugin();

        void OnPluginTreeItemSelected(bool isSelected);

        void StartCheckPluginUpdateThread();

        bool OnReceivePluginMessage(object param);

        bool IsReadyToClose();

        void DragOver(DropInfo dropInfo);

        void Drop(DropInfo dropInfo);

        void Dispose();
    }

    public interface IPluginInfo
    {
        string DllName { get; set; }

        string PluginName { get; set; }

        PluginCategoryEnum CategoryType { get; set; }

        DeviceServiceEnum DeviceServiceType { get; set; }

        string SDKVersion { get; set; }
    }

    /// <summary>
    /// A plugin that owns the media player bar while it is the current plugin.
    /// </summary>
    public interface IPlayerControlFramework
    {
    }
}
