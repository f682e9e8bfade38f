using System;

namespace Kies.Common.DeviceServiceLib.DeviceDataService
{
    public static class RegistryManager
    {
        public static void SetAutoStartWhenDeviceConnect(bool isAutoStart)
        {
            throw new NotImplementedException();
        }
    }
}
