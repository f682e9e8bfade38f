// Stand-in for the disc (CD ripping) host plugin: the tree node of an audio CD in a drive. It
// checks a drive for audio tracks and ejects the disc (also Ctrl+E, DiscEjectCommand); it rips
// nothing, so there is nothing to cancel.
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Input;
using Kies.Interface.Framework;
using Kies.MVVM;

namespace Kies.Stubs.Plugins
{
    public class DiscHostPlugin : StubPlugin, IDiscHost
    {
        public DiscHostPlugin(IPluginHost pluginHost)
            : base(pluginHost)
        {
            DiscEjectCommand = new RelayCommand(x => Eject());
        }

        public ICommand DiscEjectCommand { get; private set; }

        public string DriveLetter { get; set; }

        public override string PluginName
        {
            get { return "Audio CD (" + DriveLetter + ":)"; }
        }

        /// <summary>
        /// The tree keeps disc hosts with the devices; the descriptor's category is Disc.
        /// </summary>
        public override PluginCategoryEnum CategoryType
        {
            get { return PluginCategoryEnum.Device; }
        }

        public override string Description
        {
            get { return "Audio CD in drive " + DriveLetter + ": (stand-in disc host)."; }
        }

        /// <summary>
        /// A ready CD drive whose root holds audio tracks (.cda) has an audio CD; the host then
        /// keeps its drive letter.
        /// </summary>
        public bool IsAudioCD(string driveLetter)
        {
            DriveInfo drive = new DriveInfo(driveLetter);
            if (drive.DriveType != DriveType.CDRom || !drive.IsReady || drive.RootDirectory.GetFiles("*.cda").Length == 0)
            {
                return false;
            }
            DriveLetter = driveLetter;
            return true;
        }

        public void Eject()
        {
            mciSendString("open " + DriveLetter + ": type cdaudio alias kiesdisc", null, 0, IntPtr.Zero);
            mciSendString("set kiesdisc door open", null, 0, IntPtr.Zero);
            mciSendString("close kiesdisc", null, 0, IntPtr.Zero);
        }

        public void CanCel()
        {
        }

        [DllImport("winmm.dll", CharSet = CharSet.Unicode)]
        private static extern int mciSendString(string command, StringBuilder returnValue, int returnLength, IntPtr callback);
    }
}
