// Stand-in for the device manager's COM server registration (DeviceManager.exe /regserver, which
// Kies runs when the device manager's class keys are missing). It writes the class keys Kies
// checks, for the device manager, for the device file service and for the Bluetooth link, which
// this stand-in serves too, per user (HKEY_CURRENT_USER\Software\Classes, which
// HKEY_CLASSES_ROOT shows), so no administrator rights are needed; /unregserver removes them.
using System;
using System.Reflection;
using Microsoft.Win32;

namespace DeviceModules
{
    public static class Program
    {
        private const string Classes = @"Software\Classes\";
        private const string DeviceManagerClass = @"CLSID\{7A1A13F5-B96B-492A-B591-D7526E0B3013}";
        private const string DeviceManagerFactoryInterface = @"Interface\{29D72023-A239-4879-8F27-38165C14C208}";
        private const string DeviceFileServiceClass = @"CLSID\{051CAC4C-67FC-4C03-A16C-518E7D00C491}";
        private const string BluetoothClass = @"CLSID\{C3FD36E4-95FE-45FE-98CF-89925EE287B1}";

        public static int Main(string[] args)
        {
            string command = args.Length > 0 ? args[0].ToLowerInvariant() : string.Empty;

            if (command == "/regserver")
            {
                Write(DeviceManagerClass, "DeviceManager");
                Write(DeviceManagerClass + @"\LocalServer32", Assembly.GetExecutingAssembly().Location);
                Write(DeviceManagerFactoryInterface, "IDeviceManagerFactory");
                Write(DeviceFileServiceClass, "DevFileService");
                Write(BluetoothClass, "Bluetooth");
                return 0;
            }
            if (command == "/unregserver")
            {
                Registry.CurrentUser.DeleteSubKeyTree(Classes + DeviceManagerClass, false);
                Registry.CurrentUser.DeleteSubKeyTree(Classes + DeviceManagerFactoryInterface, false);
                Registry.CurrentUser.DeleteSubKeyTree(Classes + DeviceFileServiceClass, false);
                Registry.CurrentUser.DeleteSubKeyTree(Classes + BluetoothClass, false);
                return 0;
            }

            Console.WriteLine("DeviceManager /regserver | /unregserver");
            return 1;
        }

        private static void Write(string keyName, string defaultValue)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(Classes + keyName))
            {
                key.SetValue(string.Empty, defaultValue);
            }
        }
    }
}
