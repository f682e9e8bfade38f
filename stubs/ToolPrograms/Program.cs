// Stand-ins for programs Kies starts from its menus, which cannot be had here. The build copies
// this one program under each of their names, and it acts as the one it is named:
//   DriverChecker /vid:X /pid:Y (Tools, driver reinstall): the USB device check; exits 1 when a
//     device described in Devices.xml beside it (the device-manager stand-in's file, see
//     DeviceManager.cs) has that vendor and product id in its Id (VID_X&PID_Y), else 0.
//   KiesDriverInstaller <folder> (Tools, driver reinstall): the USB driver installer; it adds a
//     line telling of the run to DriverInstaller.log beside it and installs nothing.
//   AllSharePCSW (Tools, the media-sharing program offered for download): the program's
//     installer; it copies itself under the user's local application data and records that copy
//     as Kies' AllShareExePath value, which Tools then starts; started as that copy it says what
//     it stands in for.
//   Kies_Tutorial (Help, video guide): says what it stands in for.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DeviceModules;
using Microsoft.Win32;

namespace ToolPrograms
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string self = Assembly.GetEntryAssembly().Location;
            string folder = Path.GetDirectoryName(self);

            switch (Path.GetFileNameWithoutExtension(self))
            {
                case "DriverChecker":
                    return CheckDriver(Path.Combine(folder, "Devices.xml"), args);
                case "KiesDriverInstaller":
                    File.AppendAllText(Path.Combine(folder, "DriverInstaller.log"),
                        string.Format("{0:s} driver installer run for {1}: stand-in, nothing installed{2}", DateTime.Now, string.Join(" ", args), Environment.NewLine));
                    return 0;
                case "AllSharePCSW":
                    InstallMediaSharing(self);
                    return 0;
                case "Kies_Tutorial":
                    MessageBox.Show("Stand-in for the video guide: there is no video here.");
                    return 0;
            }
            return 1;
        }

        /// <summary>
        /// 1 when a device described in descriptionFile has the USB ids of args (/vid:X /pid:Y), else 0.
        /// </summary>
        public static int CheckDriver(string descriptionFile, string[] args)
        {
            string usbId = string.Format("VID_{0}&PID_{1}", args[0].Substring(5), args[1].Substring(5)).ToUpperInvariant();
            return DeviceManager.Read(descriptionFile).Any(d => d.Id.ToUpperInvariant().Contains(usbId)) ? 1 : 0;
        }

        private static void InstallMediaSharing(string self)
        {
            string installed = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "MediaSharing", Path.GetFileName(self));
            if (string.Equals(self, installed, StringComparison.OrdinalIgnoreCase))
            {
                MessageBox.Show("Stand-in for the media-sharing program: it shares nothing.");
                return;
            }
            Directory.CreateDirectory(Path.GetDirectoryName(installed));
            File.Copy(self, installed, true);
            Registry.SetValue(@"HKEY_CURRENT_USER\Software\Quavilor\Kies2.0", "AllShareExePath", installed);
            MessageBox.Show("Installed the media-sharing program stand-in at " + installed);
        }
    }
}
