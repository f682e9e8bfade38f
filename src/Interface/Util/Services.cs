using System.Windows;
using Kies.Interface.Framework;

namespace Kies.Interface.Util
{
    /// <summary>
    /// The program's environment: versions, locale and region, install path, the default folders
    /// and the user's options, as the registry holds them.
    /// </summary>
    public interface IEnvironVar
    {
        string SDKVersion { get; }

        string LocalVer { get; }

        string Locale { get; }

        string Region { get; }

        string InstallPath { get; }

        string AllShareExePath { get; }

        string DefaultFolder { get; }

        string DefaultPhotoFolder { get; }

        string DefaultVideoFolder { get; }

        string DefaultAudioFolder { get; }

        string DefaultPIMSFolder { get; }

        string DefaultBackupFolder { get; }

        string DefaultPodcastFolder { get; }

        string DefaultApplicationFolder { get; }

        string DefaultRingtoneFolder { get; }

        string DefaultEbookFolder { get; }

        bool IsAutoRun { get; }

        bool IsNotifyUpdate { get; }

        bool IsAutoResizeImage { get; }

        bool IsVideoAutoTranscoding { get; }

        bool IsEnableKiesHelper { get; }

        void InitDefaultFolder();
    }

    /// <summary>
    /// Checks the running versions of the host and the plugins against the update server's.
    /// </summary>
    public interface ILiveUpdater
    {
        bool CheckNewPluginVersion(IPluginInfo pluginInfo);

        void StartLiveUpdateService_Plugin(IPluginInfo pluginInfo);

        void StartLiveUpdateService_CheckNewPluginHost();
    }

    public interface IDragDropHelper
    {
    }

    /// <summary>
    /// What an internal drag puts into its data object to say where it comes from.
    /// </summary>
    public interface IDragInfoObject
    {
        DragFromType DragFrom { get; }
    }

    public enum DragFromType
    {
        None,
        DragFrom_ICS,
        DragFrom_Device
    }

    public static class DragDropOptions
    {
        /// <summary>
        /// Its Name is the data format by which a drag tells its target whether to check the
        /// contents type of what it carries.
        /// </summary>
        public static readonly DependencyProperty IsCheckContentsType =
            DependencyProperty.RegisterAttached("IsCheckContentsType", typeof(bool), typeof(DragDropOptions));
    }
}
