using System;
using System.Windows.Controls;
using Kies.Interface.Framework;
using Kies.Interface.Multimedia.MediaPlay;

namespace Kies.Common.MediaPlay.Video
{
    /// <summary>
    /// The video view of the player, in the main window or full screen.
    /// </summary>
    public partial class VideoFullScreenView : UserControl, IVideoPlayerUI
    {
        public delegate void _PrevCommand_Execute();

        public delegate void _NextCommand_Execute();

        public event Action FullScreenOpened;

        public event Action FullScreenClosed;

        public VideoFullScreenView()
        {
            InitializeComponent();
        }

        public bool IsMovieMaximaized { get; private set; }

        public bool IsFullScreenMode { get; private set; }

        public void SetPluginHost(IPluginHost pluginHost) { throw new NotImplementedException(); }
        public void SetFullScreenPrevCommand(_PrevCommand_Execute prevCommand) { throw new NotImplementedException(); }
        public void SetFullScreenNextCommand(_NextCommand_Execute nextCommand) { throw new NotImplementedException(); }
        public void SetVideoScreenSize(VideoScreenSizeType sizeType) { throw new NotImplementedException(); }
        public void SetVideoFullScreen() { throw new NotImplementedException(); }
        public void CloseFullScreen() { throw new NotImplementedException(); }
        public void SetShowSubTitleToggle() { throw new NotImplementedException(); }
        public bool IsShowSubtitle() { throw new NotImplementedException(); }
        public void UpdateProgress(double position) { throw new NotImplementedException(); }
        public void CaptionPlay() { throw new NotImplementedException(); }
        public void CaptionPause() { throw new NotImplementedException(); }
        public void CaptionStop() { throw new NotImplementedException(); }
        public void CaptionSeek(long ticks) { throw new NotImplementedException(); }
        public void FocusClosed() { throw new NotImplementedException(); }
    }
}
