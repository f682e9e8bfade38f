using Kies.Interface.Device;
using Kies.Interface.MainUI;
using Kies.Interface.Multimedia;
using Kies.Interface.Multimedia.DRM;
using Kies.Interface.Multimedia.MediaPlay;
using Kies.Interface.Util;

namespace Kies.Interface.Framework
{
    /// <summary>
    /// The shell's services as plugins and the shell's own views reach them.
    /// </summary>
    public interface IPluginHost
    {
        IPluginTree PluginTree { get; }

        IMenuControl MainMenu { get; }

        IPlayerControl Player { get; }

        IProgressManager ProgressManager { get; }

        IDeviceCenter DeviceCenter { get; }

        IEnvironVar EnvironVar { get; }

        ICRMManager CRMManager { get; }

        ICommonDialog CommonDialog { get; }

        IFileFormatManager FileFormatManager { get; }

        IDRMManagement DRMManager { get; }

        IMyfreeCodecCheck MyfreeCodecChecker { get; }

        bool ShowVersionCheckDlg();

        /// <summary>
        /// Adds the device plugins the host's device supports to the device host's node.
        /// </summary>
        void LoadDevicePlugin(IDeviceHost deviceHost);

        /// <summary>
        /// Whether the update server has a newer version of the plugin.
        /// </summary>
        bool CheckPluginUpdate(IPluginInfo pluginInfo);

        /// <summary>
        /// Updates the plugin once the host's own update check is done (blocks until then).
        /// </summary>
        void DownloadPluginUpdate(IPluginInfo pluginInfo);
    }
}
