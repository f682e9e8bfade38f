using System;
using System.Linq;
using DeviceModules;
using Kies.Common.DeviceServiceLib.Interface.DeviceManagement;
using Kies.Interface.Device;
using Kies.Interface.Framework;

namespace Kies.Common.DeviceService
{
    /// <summary>
    /// A device connected through the device manager, as its description there gives it.
    /// </summary>
    public class Device : IDevice, IDeviceInfo, IDeviceConnection, IDeviceConnectionInfo
    {
        private readonly DeviceDescription _description;
        private readonly DeviceManager _deviceManager;
        private readonly MusicInfo _musicInfo = new MusicInfo();
        private readonly PhotoInfo _photoInfo = new PhotoInfo();
        private readonly VideoInfo _videoInfo = new VideoInfo();

        public Device(DeviceDescription description, DeviceManager deviceManager)
        {
            _description = description;
            _deviceManager = deviceManager;

            foreach (string format in Formats(description.Music))
            {
                _musicInfo.FormatInfos.Add(new MusicFormatInfo { formatType = format });
            }
            foreach (string format in Formats(description.Photo))
            {
                _photoInfo.FormatInfos.Add(new PhotoFormatInfo { formatType = format });
            }
            foreach (string format in Formats(description.Video))
            {
                _videoInfo.FormatInfos.Add(new VideoFormatInfo { formatType = format });
            }
            _videoInfo.videoTrasferOption = description.VideoOption;
        }

        public bool IsDummyDevice
        {
            get { return _description.Dummy; }
        }

        public bool IsForeignClassic
        {
            get { return _description.ForeignClassic; }
        }

        public string USBHWID
        {
            get { return _description.Id; }
        }

        public string DisplayName
        {
            get { return string.IsNullOrEmpty(_description.Name) ? _description.Model : _description.Name; }
            set { _description.Name = value; }
        }

        public string ModelName
        {
            get { return _description.Model; }
        }

        public string PhoneNumber
        {
            get { return _description.PhoneNumber; }
        }

        public DeviceType Type
        {
            get { return _description.Type == DeviceKind.MP3 ? DeviceType.MP3 : DeviceType.Phone; }
        }

        public string FirmwareType
        {
            get { return _description.Firmware; }
        }

        public string FirmwareVersion
        {
            get { return _description.Version; }
        }

        public MusicInfo MusicInfo
        {
            get { return _musicInfo; }
        }

        public PhotoInfo PhotoInfo
        {
            get { return _photoInfo; }
        }

        public VideoInfo VideoInfo
        {
            get { return _videoInfo; }
        }

        public int DeviceConnectionID
        {
            get { return _description.ConnectionId; }
        }

        /// <summary>
        /// Whether the format lists come from the phone's own information (each one comma
        /// separated) rather than one format name each.
        /// </summary>
        public bool IsUsedPhoneinfo()
        {
            return _description.PhoneInfo;
        }

        public object GetPCLinkConnection()
        {
            return this;
        }

        /// <summary>
        /// Disconnects the device; closed by the user, it stays away until it is plugged in again.
        /// The device center then tells of the disconnection.
        /// </summary>
        public void Close(DisconnectionOrigin origin)
        {
            _deviceManager.Disconnect(USBHWID, origin == DisconnectionOrigin.User);
        }

        /// <summary>
        /// NONE needs no service of the device; any other must be among the device's services.
        /// </summary>
        public bool SupportsService(DeviceServiceEnum deviceService)
        {
            return deviceService == DeviceServiceEnum.NONE ||
                _description.Services.Split(',').Any(s => string.Equals(s.Trim(), deviceService.ToString(), StringComparison.OrdinalIgnoreCase));
        }

        public string GetCurrentTask()
        {
            return _deviceManager.GetTask(USBHWID);
        }

        public void CancelTask()
        {
            _deviceManager.CancelTask(USBHWID);
        }

        // With phone information the device reports the whole list as one entry.
        private string[] Formats(string formats)
        {
            if (string.IsNullOrEmpty(formats))
            {
                return new string[0];
            }
            return _description.PhoneInfo ? new[] { formats } : formats.Split(',').Select(f => f.Trim()).ToArray();
        }
    }
}
