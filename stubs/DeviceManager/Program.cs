// Stand-in for the device manager's COM server registration (DeviceManager.exe /regserver, which
// Kies runs when the device manager's class keys are missing). It writes the class keys Kies
// checks, for the device manager and for the device file service, which this stand-in serves
// too; /unregserver removes them.
using System;
using System.Reflection;
using Microsoft.Win32;

namespace DeviceModules
{
    public static class Program
    {
        private const string DeviceManagerClass = @"CLSID\{7A1A13F5-B96B-492A-B591-D7526E0B3013}";
        private const string DeviceManagerFactoryInterface = @"Interface\{29D72023-A239-4879-8F27-38165C14C208}";
        private const string DeviceFileServiceClass = @"CLSID\{051CAC4C-67FC-4C03-A16C-518E7D00C491}";

        public static int Main(string[] args)
        {
            string command = args.Length > 0 ? args[0].ToLowerInvariant() : string.Empty;

            if (command == "/regserver")
            {
                Write(DeviceManagerClass, "DeviceManager");
                Write(DeviceManagerClass + @"\LocalServer32", Assembly.GetExecutingAssembly().Location);
                Write(DeviceManagerFactoryInterface, "IDeviceManagerFactory");
                Write(DeviceFileServiceClass, "DevFileService");
                return 0;
            }
            if (command == "/unregserver")
            {
                Registry.ClassesRoot.DeleteSubKeyTree(DeviceManagerClass, false);
                Registry.ClassesRoot.DeleteSubKeyTree(DeviceManagerFactoryInterface, false);
                Registry.ClassesRoot.DeleteSubKeyTree(DeviceFileServiceClass, false);
                return 0;
            }

            Console.WriteLine("DeviceManager /regserver | /unregserver");
            return 1;
        }

        private static void Write(string keyName, string defaultValue)
        {
            using (RegistryKey key = Registry.ClassesRoot.CreateSubKey(keyName))
            {
                key.SetValue(string.Empty, defaultValue);
            }
        }
    }
}
