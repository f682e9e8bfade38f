/*
 * Firmware-update contracts: a completion callback that receives the update device info together
 * with a firmware exception, plus interfaces that declare no members.
 */
namespace Kies.Interface.Device
{
    public delegate void CallCheckUpdateDeviceCompletedHandler(IFUSUpdateDeviceInfo updateDeviceInfo, IFUSFirmwareException firmwareException);

    /// <summary>
    /// The firmware-update objects the host hands to plugins.
    /// </summary>
    public interface IFUSLog
    {
    }

    public interface IFUSUpdateDeviceInfo
    {
    }

    public interface IFUSFirmwareUpdateInfo
    {
    }

    public interface IFUSFirmwareException
    {
    }

    public interface IFUSFileDownloaderFromServer
    {
    }

    public interface IFUSDeviceDownloader
    {
    }
}
