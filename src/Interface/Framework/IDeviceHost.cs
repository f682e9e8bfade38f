using System.Collections.Generic;
using Kies.Interface.Device;

namespace Kies.Interface.Framework
{
    /// <summary>
    /// The tree node plugin of one connected device (with a null DeviceHelper: the connection
    /// guide); its device plugins are its children.
    /// </summary>
    public interface IDeviceHost : IPlugin
    {
        IDeviceHelper DeviceHelper { get; set; }

        IList<IDevicePlugin> DevicePluginList { get; }

        bool IsTaskWorking { get; }

        bool SkipOnSelectedOnce { get; set; }

        void LoadDevicePlugin();

        void DeviceUnLockView();

        void SetForceTaskCanceled();
    }

    /// <summary>
    /// A plugin that works on the device of its host.
    /// </summary>
    public interface IDevicePlugin : IPlugin
    {
        IDeviceHost DeviceHost { get; }
    }

    /// <summary>
    /// The tree node plugin of an audio CD in a drive.
    /// </summary>
    public interface IDiscHost : IPlugin
    {
        string DriveLetter { get; set; }

        bool IsAudioCD(string driveLetter);

        void Eject();

        void CanCel();
    }

    public interface ILoadingDeviceContents
    {
        bool isContentsLoadingCompleted { get; }
    }
}
