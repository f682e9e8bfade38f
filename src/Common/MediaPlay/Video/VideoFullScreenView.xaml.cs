using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Kies.Interface.Framework;
using Kies.Interface.Multimedia.MediaPlay;

namespace Kies.Common.MediaPlay.Video
{
    /// <summary>
    /// The video view of the player, in the main window or full screen: it draws the play manager's
    /// MediaPlayer, sized by VideoScreenSizeType, with the captions of the playing file.
    /// </summary>
    public partial class VideoFullScreenView : UserControl, IVideoPlayerUI
    {
        public delegate void _PrevCommand_Execute();

        public delegate void _NextCommand_Execute();

        public event Action FullScreenOpened;

        public event Action FullScreenClosed;

        private readonly VideoDrawing _videoDrawing = new VideoDrawing();
        private IPluginHost _pluginHost;
        private _PrevCommand_Execute _prevCommand;
        private _NextCommand_Execute _nextCommand;
        private VideoScreenSizeType _sizeType = VideoScreenSizeType.Screen;
        private Window _fullScreenWindow;
        private Captions _captions;
        private string _captionSource;
        private bool _isShowSubtitle = true;

        public VideoFullScreenView()
        {
            InitializeComponent();
            _videoDrawing.Rect = new Rect(0, 0, 0, 0);
            ui_imgVideo.Source = new DrawingImage(_videoDrawing);
        }

        /// <summary>
        /// True while the video fills the screen, so the main window's size handling leaves it.
        /// </summary>
        public bool IsMovieMaximaized { get; private set; }

        public bool IsFullScreenMode { get; private set; }

        /// <summary>
        /// Draws the player's video, at the video's own size once a file is open.
        /// </summary>
        public void SetMediaPlayer(MediaPlayer player)
        {
            _videoDrawing.Player = player;
            player.MediaOpened += (sender, e) =>
            {
                _videoDrawing.Rect = new Rect(0, 0, player.NaturalVideoWidth, player.NaturalVideoHeight);
                SetVideoScreenSize(_sizeType);
            };
        }

        public void SetPluginHost(IPluginHost pluginHost)
        {
            _pluginHost = pluginHost;
        }

        public void SetFullScreenPrevCommand(_PrevCommand_Execute prevCommand)
        {
            _prevCommand = prevCommand;
        }

        public void SetFullScreenNextCommand(_NextCommand_Execute nextCommand)
        {
            _nextCommand = nextCommand;
        }

        /// <summary>
        /// Screen fills the view keeping the video's shape; the others scale its own size.
        /// </summary>
        public void SetVideoScreenSize(VideoScreenSizeType sizeType)
        {
            _sizeType = sizeType;
            double scale = sizeType == VideoScreenSizeType.HalfSize ? 0.5 : sizeType == VideoScreenSizeType.DoubleSize ? 2 : 1;
            bool fill = sizeType == VideoScreenSizeType.Screen;
            ui_imgVideo.Width = fill ? double.NaN : _videoDrawing.Rect.Width * scale;
            ui_imgVideo.Height = fill ? double.NaN : _videoDrawing.Rect.Height * scale;
        }

        /// <summary>
        /// Moves the video into a window over the whole screen, with previous/next and the progress;
        /// Esc or closing that window brings it back.
        /// </summary>
        public void SetVideoFullScreen()
        {
            if (IsFullScreenMode)
            {
                return;
            }

            Window owner = Window.GetWindow(this);
            Content = null;
            _fullScreenWindow = new Window
            {
                WindowStyle = WindowStyle.None,
                ResizeMode = ResizeMode.NoResize,
                WindowState = WindowState.Maximized,
                Topmost = true,
                Background = Brushes.Black,
                Owner = owner,
                Content = ui_grdVideo
            };
            _fullScreenWindow.KeyDown += (sender, e) =>
            {
                if (e.Key == Key.Escape)
                {
                    CloseFullScreen();
                }
            };
            _fullScreenWindow.Closed += FullScreenWindow_Closed;
            ui_dockFullScreenBar.Visibility = Visibility.Visible;
            IsFullScreenMode = true;
            IsMovieMaximaized = true;
            _fullScreenWindow.Show();

            if (FullScreenOpened != null)
            {
                FullScreenOpened();
            }
        }

        public void CloseFullScreen()
        {
            if (_fullScreenWindow != null)
            {
                _fullScreenWindow.Close();
            }
        }

        public void SetShowSubTitleToggle()
        {
            _isShowSubtitle = !_isShowSubtitle;
            ui_txtCaption.Visibility = _isShowSubtitle ? Visibility.Visible : Visibility.Collapsed;
        }

        public bool IsShowSubtitle()
        {
            return _isShowSubtitle;
        }

        /// <summary>
        /// Moves the full-screen progress to position (seconds) and shows the caption there.
        /// </summary>
        public void UpdateProgress(double position)
        {
            IMediaPlayControl control = _pluginHost.Player.CurrentPlayControl;
            if (control != null)
            {
                ui_progress.Maximum = control.Total.TotalSeconds;
            }
            ui_progress.Value = position;
            ShowCaption(TimeSpan.FromSeconds(position));
        }

        /// <summary>
        /// Reads the captions of the file the player plays, when it is a new one.
        /// </summary>
        public void CaptionPlay()
        {
            string source = _pluginHost.Player.Source;
            if (source != _captionSource)
            {
                _captionSource = source;
                _captions = new Captions(source);
            }
            ShowCaption(_pluginHost.Player.Current);
        }

        /// <summary>
        /// Captions follow the position UpdateProgress gives, so a paused video keeps its caption.
        /// </summary>
        public void CaptionPause()
        {
        }

        public void CaptionStop()
        {
            ui_txtCaption.Text = string.Empty;
        }

        public void CaptionSeek(long ticks)
        {
            ShowCaption(TimeSpan.FromTicks(ticks));
        }

        /// <summary>
        /// Takes the keyboard focus from the control that started the video, so keys reach the window.
        /// </summary>
        public void FocusClosed()
        {
            Keyboard.ClearFocus();
        }

        private void ShowCaption(TimeSpan position)
        {
            ui_txtCaption.Text = _captions != null ? _captions.TextAt(position) : string.Empty;
        }

        private void FullScreenWindow_Closed(object sender, EventArgs e)
        {
            _fullScreenWindow.Content = null;
            _fullScreenWindow = null;
            Content = ui_grdVideo;
            ui_dockFullScreenBar.Visibility = Visibility.Collapsed;
            IsFullScreenMode = false;
            IsMovieMaximaized = false;

            if (FullScreenClosed != null)
            {
                FullScreenClosed();
            }
        }

        private void ui_btnPrev_Click(object sender, RoutedEventArgs e)
        {
            if (_prevCommand != null)
            {
                _prevCommand();
            }
        }

        private void ui_btnNext_Click(object sender, RoutedEventArgs e)
        {
            if (_nextCommand != null)
            {
                _nextCommand();
            }
        }
    }
}
