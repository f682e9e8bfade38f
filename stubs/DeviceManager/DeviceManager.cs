// Stand-in for the device manager (the phone link's COM server in External\DeviceModules), which
// cannot be had here. Instead of phones on USB or Bluetooth it announces the devices a user
// describes in a file (Devices.xml in Kies' working folder), read at each Scan:
//   <Devices>
//     <Device Id="USB\VID_1234&amp;PID_5678\1" Model="PH-100" Name="Phone One" PhoneNumber="0101234"
//             Type="Phone" Firmware="Android" Version="PH100A1" Services="CONTACT,MUSIC,PHOTO"
//             Music="MP3,AAC" Photo="JPEG" Video="MP4" />
//   </Devices>
// A described device connects, one no longer described disconnects. Dummy="true" connects it as
// a device still being identified (clearing it reconnects it as the device), Locked going from
// true to false unlocks it, BluetoothError="true" makes its connection fail, Task names an
// operation running on it until it is cancelled. A device disconnected by the user stays away
// until its description is taken out of the file and put back (unplugged and plugged in again).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

namespace DeviceModules
{
    public enum DeviceKind
    {
        Phone,
        MP3
    }

    /// <summary>
    /// One device as the description file describes it.
    /// </summary>
    public class DeviceDescription
    {
        public DeviceDescription()
        {
            Id = Model = Name = PhoneNumber = Firmware = Version = Services = string.Empty;
            Music = Photo = Video = VideoOption = Task = string.Empty;
        }

        [XmlAttribute] public string Id { get; set; }
        [XmlAttribute] public string Model { get; set; }
        [XmlAttribute] public string Name { get; set; }
        [XmlAttribute] public string PhoneNumber { get; set; }
        [XmlAttribute] public DeviceKind Type { get; set; }
        [XmlAttribute] public string Firmware { get; set; }
        [XmlAttribute] public string Version { get; set; }
        [XmlAttribute] public string Services { get; set; }
        [XmlAttribute] public string Music { get; set; }
        [XmlAttribute] public string Photo { get; set; }
        [XmlAttribute] public string Video { get; set; }
        [XmlAttribute] public string VideoOption { get; set; }
        [XmlAttribute] public bool PhoneInfo { get; set; }
        [XmlAttribute] public bool Dummy { get; set; }
        [XmlAttribute] public bool ForeignClassic { get; set; }
        [XmlAttribute] public bool Locked { get; set; }
        [XmlAttribute] public bool BluetoothError { get; set; }
        [XmlAttribute] public string Task { get; set; }

        /// <summary>
        /// The link's number for the device, the same at every connection.
        /// </summary>
        [XmlIgnore] public int ConnectionId { get; set; }
    }

    [XmlRoot("Devices")]
    public class DeviceDescriptionList
    {
        public DeviceDescriptionList()
        {
            Devices = new List<DeviceDescription>();
        }

        [XmlElement("Device")] public List<DeviceDescription> Devices { get; set; }
    }

    /// <summary>
    /// The phone link: tells of devices connecting, disconnecting, unlocking and failing to
    /// connect, as the description file says at each Scan.
    /// </summary>
    public class DeviceManager
    {
        private readonly string _descriptionFile;
        private readonly Dictionary<string, DeviceDescription> _connected = new Dictionary<string, DeviceDescription>();
        private readonly List<string> _waitingForUnplug = new List<string>();

        public DeviceManager(string descriptionFile)
        {
            _descriptionFile = descriptionFile;
        }

        public event Action<DeviceDescription> DeviceConnected;
        public event Action<DeviceDescription> DeviceDisconnected;
        public event Action<DeviceDescription> DeviceUnlocked;
        public event Action<DeviceDescription> ConnectionFailed;

        public void Scan()
        {
            List<DeviceDescription> described;
            try
            {
                described = Read(_descriptionFile);
            }
            catch (Exception e) when (e is InvalidOperationException || e is IOException)
            {
                // Half-written or held while the user edits it: the next scan reads it again.
                return;
            }

            foreach (string id in _connected.Keys.Where(id => !described.Any(d => d.Id == id)).ToList())
            {
                Disconnect(id, false);
            }
            _waitingForUnplug.RemoveAll(id => !described.Any(d => d.Id == id));

            foreach (DeviceDescription description in described)
            {
                DeviceDescription connected;
                if (_connected.TryGetValue(description.Id, out connected))
                {
                    if (connected.Dummy != description.Dummy)
                    {
                        Disconnect(description.Id, false);
                        Connect(description);
                    }
                    else if (connected.Locked && !description.Locked)
                    {
                        connected.Locked = false;
                        DeviceUnlocked?.Invoke(connected);
                    }
                }
                else if (!_waitingForUnplug.Contains(description.Id))
                {
                    if (description.BluetoothError)
                    {
                        _waitingForUnplug.Add(description.Id);
                        ConnectionFailed?.Invoke(description);
                    }
                    else
                    {
                        Connect(description);
                    }
                }
            }
        }

        /// <summary>
        /// Lets the device go; untilUnplugged keeps it away until its description leaves the file.
        /// </summary>
        public void Disconnect(string id, bool untilUnplugged)
        {
            DeviceDescription description;
            if (!_connected.TryGetValue(id, out description))
            {
                return;
            }
            _connected.Remove(id);
            if (untilUnplugged)
            {
                _waitingForUnplug.Add(id);
            }
            DeviceDisconnected?.Invoke(description);
        }

        public string GetTask(string id)
        {
            DeviceDescription description;
            return _connected.TryGetValue(id, out description) ? description.Task : string.Empty;
        }

        public void CancelTask(string id)
        {
            DeviceDescription description;
            if (_connected.TryGetValue(id, out description))
            {
                description.Task = string.Empty;
            }
        }

        private void Connect(DeviceDescription description)
        {
            long connectionId = 0;
            foreach (char c in description.Id)
            {
                connectionId = (connectionId * 31 + c) % 100000000;
            }
            description.ConnectionId = (int)connectionId;
            _connected.Add(description.Id, description);
            DeviceConnected?.Invoke(description);
        }

        public static List<DeviceDescription> Read(string descriptionFile)
        {
            if (!File.Exists(descriptionFile))
            {
                return new List<DeviceDescription>();
            }
            using (FileStream stream = new FileStream(descriptionFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                return ((DeviceDescriptionList)new XmlSerializer(typeof(DeviceDescriptionList)).Deserialize(stream)).Devices;
            }
        }
    }
}
