/*
 * Contracts for the devices the host works with. IDeviceCenter finds connected devices, lists them
 * as IDeviceInfo entries and hands out an IDeviceHelper for each one. Its events pass that helper
 * to their handlers. Plugins reach the device itself through IDeviceHelper.Device. MusicInfo,
 * PhotoInfo and VideoInfo each hold a device's list of format entries.
 */
using System.Collections.Generic;
using Kies.Interface.Framework;

namespace Kies.Interface.Device
{
    /// <summary>
    /// The signature of the device center's events: a handler receives the device's helper, not its
    /// IDeviceInfo entry.
    /// </summary>
    public delegate void DeviceEventHandler(IDeviceHelper deviceHelper);

    /// <summary>
    /// Finds the connected devices and tells of their connecting and disconnecting.
    /// </summary>
    public interface IDeviceCenter
    {
        event DeviceEventHandler OnDeviceConnected;

        event DeviceEventHandler OnDeviceErrorBluetooth;

        IList<IDeviceInfo> GetConnectedDeviceList();

        /// <summary>
        /// Takes an entry as GetConnectedDeviceList returns it and gives back the helper that
        /// plugins use for that device.
        /// </summary>
        IDeviceHelper GetDeviceHelper(IDeviceInfo deviceInfo);

        void FindConnectedDevice();

        void CloseAllDeviceForFUS();

        void DofUSLocalPopUpCheckEvent();
    }

    /// <summary>
    /// One connected device as plugins work with it.
    /// </summary>
    public interface IDeviceHelper
    {
        IDevice Device { get; }

        string DeviceName { get; }

        bool IsTaskCanceled { get; set; }

        bool CheckSupportApp(DeviceServiceEnum deviceService);

        string GetCurrentTask();

        void CancelOperations();
    }

    public interface IDevice
    {
        bool IsDummyDevice { get; }

        bool IsForeignClassic { get; }

        string USBHWID { get; }

        /// <summary>
        /// Set when the user renames the device in the tree.
        /// </summary>
        string DisplayName { get; set; }

        string PhoneNumber { get; }

        string FirmwareVersion { get; }

        MusicInfo MusicInfo { get; }

        PhotoInfo PhotoInfo { get; }

        VideoInfo VideoInfo { get; }

        bool IsUsedPhoneinfo();

        object GetPCLinkConnection();

        void Close(DisconnectionOrigin origin);
    }

    public interface IDeviceInfo
    {
        string DisplayName { get; }

        string ModelName { get; }

        string PhoneNumber { get; }

        DeviceType Type { get; }

        string FirmwareType { get; }
    }

    public enum DeviceType
    {
        Phone,
        MP3
    }

    public enum DisconnectionOrigin
    {
        User,
        Device
    }

    public class MusicInfo
    {
        public MusicInfo()
        {
            // The constructor creates the list and the setter is private, so FormatInfos starts
            // empty and only this class can replace it. Callers add entries to the list itself.
            FormatInfos = new List<MusicFormatInfo>();
        }

        public List<MusicFormatInfo> FormatInfos { get; private set; }
    }

    public class PhotoInfo
    {
        public PhotoInfo()
        {
            // The same pattern as MusicInfo: an empty list is created here for callers to fill.
            FormatInfos = new List<PhotoFormatInfo>();
        }

        public List<PhotoFormatInfo> FormatInfos { get; private set; }
    }

    public class VideoInfo
    {
        public VideoInfo()
        {
            FormatInfos = new List<VideoFormatInfo>();
        }

        public List<VideoFormatInfo> FormatInfos { get; private set; }

        public string videoTrasferOption { get; set; }
    }

    public class MusicFormatInfo
    {
        public string formatType { get; set; }
    }

    public class PhotoFormatInfo
    {
        public string formatType { get; set; }
    }

    public class VideoFormatInfo
    {
        public string formatType { get; set; }
    }
}
