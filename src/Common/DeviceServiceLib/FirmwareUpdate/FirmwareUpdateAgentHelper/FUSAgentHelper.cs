using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Windows;
using Kies.Common.DeviceServiceLib.FirmwareUpdate.Common;
using Kies.Common.DeviceServiceLib.FirmwareUpdate.Downloader;
using Kies.Locale.Resources;
using Kies.UI.Dialogs;

namespace Kies.Common.DeviceServiceLib.FirmwareUpdate.FirmwareUpdateAgentHelper
{
    /// <summary>
    /// The firmware-update agent's jobs; the agent gets the job's name and option as arguments.
    /// </summary>
    public enum FUSType
    {
        Update,
        Recovery,
        Setup
    }

    /// <summary>
    /// Talks to the firmware-update agent (the FUSAgentPath setting, taken from Kies' folder when
    /// relative).
    /// </summary>
    public class FUSAgentHelper
    {
        private static readonly FUSAgentHelper _instance = new FUSAgentHelper();

        public static FUSAgentHelper Instance
        {
            get { return _instance; }
        }

        private string AgentPath
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Properties.Settings.Default.FUSAgentPath); }
        }

        /// <summary>
        /// Whether the firmware server has a newer agent than the installed one (or none is).
        /// </summary>
        public bool IsAgentUpdate()
        {
            string serverVersion = (string)FirmwareServer.Read().Element("Agent").Attribute("Version");
            if (!File.Exists(AgentPath))
            {
                return true;
            }
            return DownloaderUtil.CompareVersion(serverVersion, FileVersionInfo.GetVersionInfo(AgentPath).FileVersion) > 0;
        }

        public bool IsRecoveryList()
        {
            return FirmwareUpdateInfo.NeedFirmwareUpdateRecovery();
        }

        /// <summary>
        /// Asks whether to start the emergency recovery now.
        /// </summary>
        public bool ShowRecoveryMessageBox()
        {
            string msg = string.Format("{0} \n {1}", Res.MSG_FirmwareRecoveryPOPUP1, Res.MSG_FirmwareRecoveryPOPUP2);
            return KiesMessageBox.Show(msg, Res.MNU_Notice, MessageBoxButton.YesNo) == MessageBoxResult.Yes;
        }

        /// <summary>
        /// Asks whether to install the newer agent, and installs it on yes; true when it was
        /// installed, Kies then closing.
        /// </summary>
        public bool ShowAgentUpdateMessageBox()
        {
            if (KiesMessageBox.Show(Res.MSG_FUS_AgentUpdate, Res.MNU_Notice, MessageBoxButton.YesNo) != MessageBoxResult.Yes)
            {
                return false;
            }
            return StartUpdateAgent();
        }

        /// <summary>
        /// Runs the agent's job (a FUSType) and waits for it to end.
        /// </summary>
        public void StartFUS(int fusType, string option)
        {
            using (Process agent = Process.Start(AgentPath, ((FUSType)fusType).ToString() + " " + option))
            {
                agent.WaitForExit();
            }
        }

        /// <summary>
        /// Installs the firmware server's agent in place of the installed one.
        /// </summary>
        public bool StartUpdateAgent()
        {
            Uri agentUri = new Uri(FirmwareServer.Location, (string)FirmwareServer.Read().Element("Agent").Attribute("File"));
            Directory.CreateDirectory(Path.GetDirectoryName(AgentPath));
            using (WebClient client = new WebClient())
            {
                client.DownloadFile(agentUri, AgentPath);
            }
            return true;
        }

        public void SetupFUS()
        {
            StartFUS((int)FUSType.Setup, "false");
        }
    }
}
