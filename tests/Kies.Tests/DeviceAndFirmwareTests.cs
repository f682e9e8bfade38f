/*
 * Tests the device center against devices described in Devices.xml, firmware recovery records in
 * the registry, firmware checks against a local server file, the driver-checker tool, the command
 * agent's program/argument split and device module registration. The constructor points the
 * WorkingFolder registry value at a temporary folder only while the DeviceCenter is built, then
 * puts the old value back or removes it. The center's events are logged as strings in _events, so
 * tests compare whole event sequences.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using CmdAgentLib;
using Kies.Common.DeviceService;
using Kies.Common.DeviceServiceLib.FirmwareUpdate.Common;
using Kies.Common.DeviceServiceLib.FirmwareUpdate.Downloader;
using Kies.Common.DeviceServiceLib.FirmwareUpdate.FirmwareUpdateAgentHelper;
using Kies.Common.Util;
using Kies.Interface.Device;
using Kies.Interface.Framework;
using Microsoft.Win32;
using Xunit;

namespace Kies.Tests
{
    // Devices are described to the device-manager stand-in in Devices.xml of a temporary working
    // folder; FindConnectedDevice has the device center look at once.
    public class DeviceAndFirmwareTests : IDisposable
    {
        private readonly string _folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        private readonly List<string> _events = new List<string>();
        private readonly DeviceCenter _deviceCenter;

        public DeviceAndFirmwareTests()
        {
            Directory.CreateDirectory(_folder);
            string workingFolder = RegistryManager.GetValue(string.Empty, "WorkingFolder", null);
            RegistryManager.SetValue(string.Empty, "WorkingFolder", _folder, RegistryValueKind.String);
            _deviceCenter = new DeviceCenter(null);
            if (workingFolder == null)
            {
                // No value existed before, so it is deleted rather than written back.
                Registry.CurrentUser.OpenSubKey(RegistryManager.KiesKey, true).DeleteValue("WorkingFolder");
            }
            else
            {
                RegistryManager.SetValue(string.Empty, "WorkingFolder", workingFolder, RegistryValueKind.String);
            }

            _deviceCenter.OnDeviceConnected += h => _events.Add("connected " + h.DeviceName);
            _deviceCenter.OnDeviceDisconnected += h => _events.Add("disconnected " + h.DeviceName);
            _deviceCenter.OnDeviceUnLocked += h => _events.Add("unlocked " + h.DeviceName);
            _deviceCenter.OnDeviceErrorBluetooth += h => _events.Add("error " + h.DeviceName);
        }

        public void Dispose()
        {
            _deviceCenter.Dispose();
            Directory.Delete(_folder, true);
        }

        private void Describe(params string[] devices)
        {
            // The whole file is replaced, so a device left out counts as unplugged; events are
            // cleared first so the assertions see only what this scan reports.
            File.WriteAllText(Path.Combine(_folder, DeviceCenter.DeviceDescriptionFileName), "<Devices>" + string.Concat(devices) + "</Devices>");
            _events.Clear();
            _deviceCenter.FindConnectedDevice();
        }

        /// <summary>
        /// Phone names two services, two music formats and a running Backup task. Player has no
        /// Name, so its events use the model, MP-10.
        /// </summary>
        private const string Phone = "<Device Id='1' Model='PH-100' Name='Phone' PhoneNumber='0101234' Services='CONTACT,MUSIC' Music='MP3,AAC' Task='Backup' />";
        private const string Player = "<Device Id='2' Model='MP-10' Type='MP3' Firmware='MP3' Version='1.9' />";

        [Fact]
        public void DescribedDeviceConnectsWithItsServicesAndTaskAndDisconnectsWhenNoLongerDescribed()
        {
            Describe(Phone);
            Assert.Equal(new[] { "connected Phone" }, _events);
            IDeviceInfo info = Assert.Single(_deviceCenter.GetConnectedDeviceList());
            Assert.Equal(DeviceType.Phone, info.Type);
            IDeviceHelper helper = _deviceCenter.GetDeviceHelper(info);
            Assert.True(helper.CheckSupportApp(DeviceServiceEnum.MUSIC));
            // NONE counts as supported although Services does not list it.
            Assert.True(helper.CheckSupportApp(DeviceServiceEnum.NONE));
            Assert.False(helper.CheckSupportApp(DeviceServiceEnum.PHOTO));
            Assert.Equal(2, helper.Device.MusicInfo.FormatInfos.Count);
            Assert.Equal("Backup", helper.GetCurrentTask());
            // Cancelling clears the current task to the empty string.
            helper.CancelOperations();
            Assert.Equal(string.Empty, helper.GetCurrentTask());

            // No devices: the file becomes an empty Devices element and the phone is reported
            // gone.
            Describe();
            Assert.Equal(new[] { "disconnected Phone" }, _events);
            Assert.Empty(_deviceCenter.GetConnectedDeviceList());
        }

        [Fact]
        public void DeviceClosedByTheUserStaysAwayUntilPluggedInAgainWhileFirmwareUpdateTakesDevicesBack()
        {
            Describe(Phone, Player);
            // Drops the two connect events from the scan above.
            _events.Clear();
            _deviceCenter.GetDeviceHelper(_deviceCenter.GetConnectedDeviceList()[0]).Device.Close(DisconnectionOrigin.User);
            Assert.Equal(new[] { "disconnected Phone" }, _events);

            // Closing all devices for the firmware update disconnects MP-10 as well; the next scan
            // brings MP-10 back but not the phone the user closed.
            _deviceCenter.CloseAllDeviceForFUS();
            _deviceCenter.FindConnectedDevice();
            Assert.Equal(new[] { "disconnected Phone", "disconnected MP-10", "connected MP-10" }, _events);

            // Leaving the phone out of one scan counts as unplugging it, so the next scan connects
            // it again; MP-10, unchanged, raises nothing.
            Describe(Player);
            Describe(Phone, Player);
            Assert.Equal(new[] { "connected Phone" }, _events);
        }

        [Fact]
        public void DescriptionChangesUnlockAndIdentifyDevicesAndFailedConnectionsAreReported()
        {
            // The locked device still connects, while the Bluetooth-error one is reported as an
            // error, not a connection.
            Describe("<Device Id='3' Model='PH-200' Dummy='true' Locked='true' />", "<Device Id='4' Model='PH-300' BluetoothError='true' />");
            Assert.Equal(new[] { "connected PH-200", "error PH-300" }, _events);
            Assert.True(_deviceCenter.GetDeviceHelper(_deviceCenter.GetConnectedDeviceList()[0]).Device.IsDummyDevice);

            // Dropping Locked reports an unlock only; the error device, unchanged, raises nothing
            // new.
            Describe("<Device Id='3' Model='PH-200' Dummy='true' />", "<Device Id='4' Model='PH-300' BluetoothError='true' />");
            Assert.Equal(new[] { "unlocked PH-200" }, _events);

            // Dropping Dummy is reported as a disconnect followed by a connect.
            Describe("<Device Id='3' Model='PH-200' />");
            Assert.Equal(new[] { "disconnected PH-200", "connected PH-200" }, _events);
        }

        [Fact]
        public void FailedFirmwareUpdateIsRecordedForRecoveryUntilItSucceeds()
        {
            // The finally block deletes the key only when this test created it.
            bool fusKeyExisted = Registry.CurrentUser.OpenSubKey(FirmwareUpdateInfo.FUSKey) != null;
            try
            {
                // Passing true records the update for recovery; passing false for the same device
                // later clears the need.
                DownloaderUtil.WriteRecoveryRegInfo("Android", "test-device", "/tmp/fw.tar", true);
                Assert.True(FirmwareUpdateInfo.NeedFirmwareUpdateRecovery());
                Assert.True(FUSAgentHelper.Instance.IsRecoveryList());
                Assert.Equal("/tmp/fw.tar", Assert.Single(DownloaderUtil.GetRecoveryList()).FilePath);
                // True only the first time it is asked.
                Assert.True(FirmwareUpdateInfo.IsFirstTimeAfterRecoveryFUS());
                Assert.False(FirmwareUpdateInfo.IsFirstTimeAfterRecoveryFUS());

                DownloaderUtil.WriteRecoveryRegInfo("Android", "test-device", "/tmp/fw.tar", false);
                Assert.False(FirmwareUpdateInfo.NeedFirmwareUpdateRecovery());
            }
            finally
            {
                if (!fusKeyExisted)
                {
                    Registry.CurrentUser.DeleteSubKeyTree(FirmwareUpdateInfo.FUSKey, false);
                }
            }
        }

        [Fact]
        public void FirmwareChecksCompareTheDeviceWithTheServer()
        {
            // The settings class is reached by reflection; its indexer points the server URL at a
            // local file, and finally puts the old value back.
            SettingsBase settings = (SettingsBase)typeof(DeviceCenter).Assembly.GetType("Kies.Properties.Settings").GetProperty("Default").GetValue(null);
            object serverUrl = settings["FirmwareServerUrl"];
            string server = Path.Combine(_folder, "server.xml");
            settings["FirmwareServerUrl"] = server;
            try
            {
                File.WriteAllText(server, "<FirmwareServer><Firmware Model='PH-100' Version='PH100A1' OS='2.1' />" +
                    "<Firmware Model='PH-100' Version='PH100B2' OS='2.2' /><Firmware Model='MP-10' Version='1.10' /></FirmwareServer>");
                // The assertions rely on list order following description order: Phone, Player, an
                // MP-10 already at 1.10, and a PH-900 the server does not list.
                Describe(Phone, Player, "<Device Id='5' Model='MP-10' Type='MP3' Version='1.10' />", "<Device Id='6' Model='PH-900' />");
                IList<IDeviceInfo> devices = _deviceCenter.GetConnectedDeviceList();
                UpdateDeviceInfo update;
                FirmwareUpdateInfo.FirmwareException error;

                // A phone gets the server's newest firmware, its plugin comparing the versions.
                Assert.True(DeviceDownloader.CheckUpdateDevice(devices[0], out update, out error));
                // Of the server's two PH-100 entries, PH100B2 is the newer.
                Assert.Equal("PH100B2", update.NewVersion);
                // True from PH100A1 to PH100B2, false from PH100B2 to itself.
                Assert.True(FirmwareUpdateInfo.IsFromEclairToFroyoUpdate("PH-100", "Android", "PH100A1", "PH100B2"));
                Assert.False(FirmwareUpdateInfo.IsFromEclairToFroyoUpdate("PH-100", "Android", "PH100B2", "PH100B2"));

                // An MP3 player's version is read from it: 1.10 comes after 1.9.
                Assert.Equal("1.9", DeviceDownloader.GetMP3Version(devices[1], _deviceCenter));
                // Version parts compare as numbers: 10 is greater than 9, so 1.10 is newer, though
                // as text "1.10" sorts before "1.9".
                Assert.True(DeviceDownloader.CheckUpdateDevice_MP3(devices[1], _deviceCenter, out update, out error));
                Assert.Equal("1.10", update.NewVersion);
                // This player already has the server's 1.10.
                Assert.False(DeviceDownloader.CheckUpdateDevice_MP3(devices[2], _deviceCenter, out update, out error));
                Assert.Equal(ErrorType.FIRMWARE_LATEST_VERSION, error.ErrorType);

                // The server has no PH-900 entry.
                Assert.False(DeviceDownloader.CheckUpdateDevice(devices[3], out update, out error));
                Assert.Equal(ErrorType.FIRMWARE_NOT_FOUND, error.ErrorType);

                Describe();
                // devices[1] still refers to MP-10, now absent from the description.
                Assert.False(DeviceDownloader.CheckUpdateDevice_MP3(devices[1], _deviceCenter, out update, out error));
                Assert.Equal(ErrorType.FIRMWARE_DEVICE_NOT_CONNECTED, error.ErrorType);

                File.Delete(server);
                // With the server file gone the check fails as a server error.
                Assert.False(DeviceDownloader.CheckUpdateDevice(devices[0], out update, out error));
                Assert.Equal(ErrorType.FIRMWARE_SERVER_ERROR, error.ErrorType);
            }
            finally
            {
                settings["FirmwareServerUrl"] = serverUrl;
            }
        }

        [Fact]
        public void DriverCheckerAnswersWhetherADescribedDeviceHasTheUsbIds()
        {
            // The XML &amp; becomes &, giving the Id USB\VID_1234&PID_5678\1.
            Describe("<Device Id='USB\\VID_1234&amp;PID_5678\\1' Model='PH-100' />");
            string file = Path.Combine(_folder, DeviceCenter.DeviceDescriptionFileName);
            // CheckDriver drops the five-character "/vid:" and "/pid:" prefixes, builds
            // VID_1234&PID_5678 and finds it in the upper-cased Id, giving 1.
            Assert.NotEqual(0, ToolPrograms.Program.CheckDriver(file, new[] { "/vid:1234", "/pid:5678" }));
            // PID_5679 is not in the Id, giving 0.
            Assert.Equal(0, ToolPrograms.Program.CheckDriver(file, new[] { "/vid:1234", "/pid:5679" }));
        }

        [Fact]
        public void AgentTakesTheShortestPrefixThatIsAFileAsTheProgram()
        {
            // The space in "Program Files" means the command line cannot be split at its first
            // space; its shorter prefixes are no files, so the split falls after Installer.exe.
            string program = Path.Combine(_folder, "Program Files", "Installer.exe");
            Directory.CreateDirectory(Path.GetDirectoryName(program));
            File.WriteAllText(program, string.Empty);

            ProcessStartInfo info = AdminCmdAgent.StartInfo(program + " " + _folder);
            Assert.Equal(program, info.FileName);
            Assert.Equal(_folder, info.Arguments);
        }

        [Fact]
        public void DeviceModuleRegistrationWritesTheClassKeysPerUserAndRemovesThem()
        {
            // All four keys are under the per-user Software\Classes.
            string[] keys = { @"Software\Classes\CLSID\{7A1A13F5-B96B-492A-B591-D7526E0B3013}", @"Software\Classes\Interface\{29D72023-A239-4879-8F27-38165C14C208}",
                @"Software\Classes\CLSID\{051CAC4C-67FC-4C03-A16C-518E7D00C491}", @"Software\Classes\CLSID\{C3FD36E4-95FE-45FE-98CF-89925EE287B1}" };
            DeviceModules.Program.Main(new[] { "/regserver" });
            foreach (string key in keys)
            {
                // Registration writes each key with a non-empty default value.
                Assert.False(string.IsNullOrEmpty((string)Registry.CurrentUser.OpenSubKey(key).GetValue(null)));
            }

            DeviceModules.Program.Main(new[] { "/unregserver" });
            foreach (string key in keys)
            {
                // Unregistration removes each key.
                Assert.Null(Registry.CurrentUser.OpenSubKey(key));
            }
        }
    }
}
