using System;

namespace Kies.Common.DeviceServiceLib.FirmwareUpdate.FirmwareUpdateAgentHelper
{
    public enum FUSType
    {
        Update,
        Recovery
    }

    /// <summary>
    /// Talks to the firmware-update agent.
    /// </summary>
    public class FUSAgentHelper
    {
        private static readonly FUSAgentHelper _instance = new FUSAgentHelper();

        public static FUSAgentHelper Instance
        {
            get { return _instance; }
        }

        public bool IsAgentUpdate() { throw new NotImplementedException(); }
        public bool IsRecoveryList() { throw new NotImplementedException(); }
        public bool ShowRecoveryMessageBox() { throw new NotImplementedException(); }
        public bool ShowAgentUpdateMessageBox() { throw new NotImplementedException(); }
        public void StartFUS(int fusType, string option) { throw new NotImplementedException(); }
        public bool StartUpdateAgent() { throw new NotImplementedException(); }
        public void SetupFUS() { throw new NotImplementedException(); }
    }
}
