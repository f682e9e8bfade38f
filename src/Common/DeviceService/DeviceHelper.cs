using Kies.Interface.Device;
using Kies.Interface.Framework;

namespace Kies.Common.DeviceService
{
    /// <summary>
    /// A connected device as plugins work with it: its services and the operation running on it.
    /// </summary>
    public class DeviceHelper : IDeviceHelper
    {
        private readonly Device _device;
        private bool _isTaskCanceled;

        public DeviceHelper(Device device)
        {
            _device = device;
        }

        public IDevice Device
        {
            get { return _device; }
        }

        public string DeviceName
        {
            get { return _device.DisplayName; }
        }

        /// <summary>
        /// Set when the user cancelled the device's task.
        /// </summary>
        public bool IsTaskCanceled
        {
            get { return _isTaskCanceled; }
            set { _isTaskCanceled = value; }
        }

        public bool CheckSupportApp(DeviceServiceEnum deviceService)
        {
            return _device.SupportsService(deviceService);
        }

        /// <summary>
        /// The name of the operation running on the device; empty when none is.
        /// </summary>
        public string GetCurrentTask()
        {
            return _device.GetCurrentTask();
        }

        public void CancelOperations()
        {
            _device.CancelTask();
        }
    }
}
