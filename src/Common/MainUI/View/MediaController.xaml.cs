using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Kies.Interface.Framework;
using Kies.MainFrame;

namespace Kies.Common.MainUI.View
{
    /// <summary>
    /// The media player bar, bound to MediaControllerVM, with the player's video view above it.
    /// </summary>
    public partial class MediaController : UserControl
    {
        public MediaController()
        {
            InitializeComponent();

            // The storyboards the view-model begins show and hide the video area.
            Storyboard.SetTarget(((Storyboard)Resources["stb_FullScreen"]).Children[0], ui_ctlVideo);
            Storyboard.SetTarget(((Storyboard)Resources["stb_HideFullScreen"]).Children[0], ui_ctlVideo);

            // The slider handles a press beside its thumb itself (moving there); dragging starts either way.
            ui_sliderPlayer.AddHandler(PreviewMouseLeftButtonDownEvent, new MouseButtonEventHandler(ui_sliderPlayer_PreviewMouseLeftButtonDown), true);
        }

        /// <summary>
        /// Hosts the player's video view.
        /// </summary>
        public void SetPluginHost(IPluginHost pluginHost)
        {
            ui_ctlVideo.Content = pluginHost.Player.VideoScreenView;
        }

        private void ui_sliderPlayer_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Execute(vm => vm.PlayerSliderPreviewMouseLeftButtonDownCommand);
        }

        private void ui_sliderPlayer_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Execute(vm => vm.PlayerSliderPreviewMouseLeftButtonUpCommand);
        }

        private void ui_sliderVolume_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Execute(vm => vm.MuteChangedCommand);
        }

        private void Execute(System.Func<MediaControllerVM, ICommand> command)
        {
            MediaControllerVM vm = DataContext as MediaControllerVM;
            if (vm != null)
            {
                command(vm).Execute(null);
            }
        }
    }
}
