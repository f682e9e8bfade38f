/*
 * Keeps the media controller bar in step with the shared player that the plugin host owns, and
 * lets the user drive that player. The constructor caches the player, hooks its events, wires the
 * View menu, clears the saved mute flag, builds the video view and, where the taskbar API is
 * supported, adds the thumbnail toolbar buttons. Player events then become bindable state:
 * play-button role, position and times, volume and mute, repeat and shuffle, and whether the bar
 * and video view are visible. _IsPlayed, _isStopState and ButtonState work as one small state
 * machine: the IsPlayed setter moves ButtonState, and the ButtonState setter repaints the
 * thumbnail button. Handlers find the video adaptor by comparing ToString() with a type name and
 * pass caption, progress and full-screen work to VideoFullScreenView.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using Kies.MVVM;

using Kies.Interface.Framework;
using Kies.Interface.MainUI;
using PlayerControl= Kies.Common.MainUI.PlayerControl;
using Kies.Interface.Multimedia.MediaPlay;
using Kies.Common.MainUI;
using Kies.Properties;
using Kies.Interface.Util;
using Kies.Interface.Multimedia;
using Kies.UI.Controls;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Runtime.InteropServices;
using System.Windows.Interop;

using System.Windows.Media;

using Microsoft.WindowsAPICodePack.Taskbar;
using Kies.Locale.Resources;
using System.Drawing;
using Kies.Common.MediaPlay.Video;
using System.Windows.Threading;

using Kies.Interface.Multimedia.DRM;

namespace Kies.MainFrame
{
	/// <summary>
	/// MediaController와 바인딩될 ViewModel 
	/// </summary>
	public class MediaControllerVM : ViewModelBase
	{
		/// <summary>
		/// 버튼 상태 표시
		/// </summary>
		public enum ButtonStates
		{
			/// <summary>
			/// ButtonState tracks what the play button stands for, not the raw player state. Play
			/// is set while playback runs, and the thumbnail button then shows the pause icon.
			/// Pause is set while it does not run. Stop is set while a plugin other than the
			/// playback owner is shown. The values also key ThumbnailToolbarButtonIcons.
			/// </summary>
			Play	= 0,
			Pause ,
			Stop
		}

		/// <summary>
		/// 반복 상태 표시
		/// </summary>
		public enum RepeatStates
		{
			/// <summary>
			/// RepeatStateCommand_Execute steps through these in order, NoRepeat, AllRepeat,
			/// OneSongRepeat and back to NoRepeat, and mirrors each onto Player.RepeatType as None,
			/// All and One.
			/// </summary>
			NoRepeat	= 0,
			AllRepeat,
			OneSongRepeat
		}

		/// <summary>
		/// 재생 상태 표시
		/// </summary>
		public enum PlayTypes
		{
			/// <summary>
			/// PlayTypeCommand_Execute toggles between the two values and mirrors them onto
			/// Player.PlayOrderType as Normal and Random.
			/// </summary>
			Sequential	= 0,
			Random
		}

		/// <summary>
		/// 비디오 화면 크기 메뉴 종류
		/// </summary>
		private enum VideoScreenSizeContextType
		{
			/// <summary>
			/// InitMainMenu stores these values as CommandParameter on View menu items, and
			/// CheckContextMenuOfVideoSize casts the parameter back to decide which item gets the
			/// check mark. HalfSize and DoubleSize have no case there, so passing them leaves every
			/// size item unchecked.
			/// </summary>
			MainOriginalSize = 0,
			MainScreenSize,
			OriginalSize,
			ScreenSize,			
			HalfSize,
			DoubleSize,
			FullScreen
		}

		/// <summary>
		/// Play Method 정의
		/// </summary>
		public IPlayerControl _player;

		/// <summary>
		/// media player
		/// </summary>
		public IPlayerControl Player
		{
			get
			{
				// The player is resolved on first use and cached from then on. If PluginHost is
				// not a KiesPluginHost, the getter returns null and tries again on the next
				// access.
				if (_player == null)
				{
					KiesPluginHost host = PluginHost as KiesPluginHost;
					if (host != null)
						_player = host.Player;
				}

				return _player;
			}
		}

		/// <summary>
		/// FullScreen Open 시 Animation
		/// </summary>
		public Storyboard FullScreenVideoPlayStoryboard
		{
			// The full-screen open animation is set from outside. MediaControllerVM_Played begins
			// it each time the video adaptor starts playing, and a null value simply skips the
			// animation.
			get;
			set;
		}

		/// <summary>
		/// FullScreen Close 시 Animation
		/// </summary>
		public Storyboard HideFullScreenVideoPlayStoryboard
		{
			// The hide animation is begun when a non-video adaptor starts playing. It is also
			// begun through the dispatcher when the play list becomes null or empty.
			get;
			set;
		}

		/// <summary>
		/// 컨스트럭터에서 이벤트 등록
		/// </summary>
		/// <param name="pluginHost"></param>
		public MediaControllerVM(IPluginHost pluginHost)
		{
			// PluginHost must be assigned first, because the Player getter reads it. Every
			// subscription below dereferences Player, so the host must already expose a player
			// when this view model is built.
			PluginHost = pluginHost;
			
			// Switching plugins re-evaluates the button role, IsPlayed and the visibility of the
			// bar in PluginTree_PropertyChanged.
			PluginHost.PluginTree.PropertyChanged +=new System.ComponentModel.PropertyChangedEventHandler(PluginTree_PropertyChanged);

			// Ended, Closed, Played, Paused and Stopped drive IsPlayed, the reset of times and
			// position, caption control on the video view and the hiding or showing of the bar.
			Player.Ended += new Action<IMediaPlayControl>(Player_Ended);

			Player.Closed += new Action<IMediaPlayControl>(Player_Closed);
			Player.Played += new Action<IMediaPlayControl>(MediaControllerVM_Played);
			Player.Paused += new Action<IMediaPlayControl>(MediaControllerVM_Paused);
			Player.Stopped += new Action<IMediaPlayControl>(MediaControllerVM_Stopped);
			
            Player.DisplayMessageMainChanged += new Action<IPlayerControl,string>(Player_DisplayMessageMainChanged);
			Player.DisplayMessageSubChanged += new Action<IPlayerControl,string>(Player_DisplayMessageSubChanged);

			Player.MuteStatusChanged += new Action<IPlayerControl, bool>(Player_MuteStatusChanged);

			Player.NextItemPlayed +=	new Action<IPlayListControl, string>(Player_NextItemPlayed);
			Player.PrevItemPlayed += new Action<IPlayListControl, string>(Player_PrevItemPlayed);
			Player.SpecificItemPlayed += new Action<IPlayListControl, int, string>(Player_SpecificItemPlayed);

			Player.CurrentItemPlayed += new Action<IPlayListControl, string>(Player_CurrentItemPlayed);

			Player.PlayListProviderChanged +=new Action<IPlayListControl>(Player_PlayListProviderChanged);

			Player.RepeatTypeChanged +=new Action<IPlayerControl,RepeatTypeEnum>(Player_RepeatTypeChanged);

			Player.Failed +=new Action<IMediaPlayControl,System.Exception>(Player_Failed);

			// VolumeChanged and ProgressUpdated exist only on the concrete PlayerControl. With any
			// other IPlayerControl, the slider, time texts and external volume changes never reach
			// this view model.
			PlayerControl ctrl = Player as PlayerControl;
			if (ctrl != null)
			{
				ctrl.VolumeChanged += new Action<IMediaPlayControl, double>(MediaControllerVM_VolumeChanged);
				ctrl.ProgressUpdated += new Action<IMediaPlayControl>(MediaControllerVM_ProgressUpdated);
			}

			// The View menu items get their commands and size parameters here. Their CanExecute
			// methods then show or hide those items whenever WPF queries them.
			InitMainMenu();

			// _IsMute takes its first value from the saved setting through its field initializer.
			// This block clears both the setting and the field, so every start begins unmuted.
			if (Settings.Default.IsVolumeMute)
			{	//Mute를 해제하였을 경우 Volume원래대로 돌림(Volume, Ctrl+Down과 Mute는 연동안됨)
				Settings.Default.IsVolumeMute = false;
				Settings.Default.Save();
				_IsMute = false;
			}
			
			if (_VideoPlayScreen == null)
			{
				// The host player is cast to IVideoPlayerUISupport and the result is dereferenced
				// at once, so the host player must implement that interface.
				_VideoPlayScreen = (PluginHost.Player as IVideoPlayerUISupport).
                    VideoFullScreenView;

				// Assigning through the property runs its setter. On the concrete view type, the
				// setter hands the view the plugin host and the previous and next delegates.
				VideoFullScreenView = _VideoPlayScreen as System.Windows.FrameworkElement;

				// The video area starts collapsed. The host player receives the same view and
				// visibility so that both sides start from the same state.
				VideoPlayModeViewVisibility = System.Windows.Visibility.Collapsed;
				if (PluginHost.Player != null)
				{
					PluginHost.Player.VideoScreenView = VideoFullScreenView;
					PluginHost.Player.VideoViewVisibility = VideoPlayModeViewVisibility;
				}
			}

            // While the video is full screen the controller bar is hidden, and it is shown again
            // when full screen closes.
            var VFSVInstance = VideoFullScreenView as Kies.Common.MediaPlay.Video.VideoFullScreenView;
            if (VFSVInstance != null)
            {
                VFSVInstance.FullScreenOpened += new Action(vfsv_FullScreenOpened);
                VFSVInstance.FullScreenClosed += new Action(vfsv_FullScreenClosed);
            }

			if (PluginHost != null)
			{
				PluginHost.MyfreeCodecChecker.PluginHost = PluginHost;
			}

			// The thumbnail buttons and their icon dictionary are created only when the taskbar
			// API is supported. Every later use of them sits behind the same IsWindows7 check.
			if (IsWindows7)
			{
				// MusicPlayer의 Window7 Taskbar thumbnail toolbar 버튼 초기화
				InitializeThumbnailToolbarButtons();
			}

			// If the program starts inside a player framework plugin, the bar is shown at once.
			// Otherwise it stays collapsed until a plugin switch or playback shows it.
			if (PluginHost.PluginTree.CurrentPlugin is IPlayerControlFramework)
				MCVisibility = System.Windows.Visibility.Visible;
		}
		
		/// <summary>
		/// The finalizer unhooks the full-screen events and the thumbnail click handlers. Removing
		/// a freshly created delegate works because delegates compare equal by target and method.
		/// </summary>
		~MediaControllerVM()
		{
            var VFSVInstance = VideoFullScreenView as Kies.Common.MediaPlay.Video.VideoFullScreenView;
            if (VFSVInstance != null)
            {
                VFSVInstance.FullScreenOpened -= new Action(vfsv_FullScreenOpened);
                VFSVInstance.FullScreenClosed -= new Action(vfsv_FullScreenClosed);
            }


			if (IsWindows7)
			{
				// event unregister
				ThumbnailToolbarPreviousButton.Click -= ThumbnailToolbarPreviousButton_Click;
				ThumbnailToolbarPlayAndPasuseButton.Click -= ThumbnailToolbarPlayAndPasuseButton_Click;
				ThumbnailToolbarNextButton.Click -= ThumbnailToolbarNextButton_Click;

				ThumbnailToolbarPreviousButton = null;
				ThumbnailToolbarPlayAndPasuseButton = null;
				ThumbnailToolbarNextButton = null;
			}
		}

        private void vfsv_FullScreenClosed()
        {            
            MCVisibility = System.Windows.Visibility.Visible; 
        }

        private void vfsv_FullScreenOpened()
        {
            MCVisibility = System.Windows.Visibility.Collapsed;
        }


		// 현재 Playing하는 화면 전환시 Player_CurrentItemPlayed나 Player_NextItemPlayed 메서드가 실행되는 시점과
		// PluginTree_PropertyChanged 메서드가 실행되는 시점에 차이가 있어, 
		// 윈도우7 Thumbnail Toolbar Button에서 Interface가 꼬이는 문제가 발생하여 
		// Media Controller가 뜨는 시점에 메서드를 변경함
		void PluginTree_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			// The state logic runs only for CurrentPlugin changes. The four notifications at the
			// end fire for any property change on the plugin tree.
			if (e.PropertyName == "CurrentPlugin")
			{
				MCVisibility = System.Windows.Visibility.Visible;

                // Three cases follow: returning to the plugin that owns playback, entering some
                // other player framework plugin, or entering an ordinary plugin.
                if (PluginHost.PluginTree.CurrentPlugin == Player.OwnerPlugin)
				{	// OwnerPlugin에 진입하여 별다른 액션을 취하지 않은 상태
					// IsPlaying and CurrentPlayState are read separately. IsPlaying can be true
					// while CurrentPlayState is Pause, and in that case IsPlayed is forced to
					// false.
					if (Player.IsPlaying)
					{	// Player가 Play 상태일 떄에 OwnerPlugin에 진입하적이 있는지 체크
						if (IsPlayed)
						{	//Play선택 시에만 여기 들어옴.				
							if (Player.CurrentPlayState == PlayStates.Pause)
							{
								IsPlayed = false;
							}
							ButtonState = ButtonStates.Play;
						}
						else
						{	// OwnerPlugin에 진입한 적이 없음
							if (Player.CurrentPlayState == PlayStates.Pause)
							{
								IsPlayed = false;
							}
							else
							{
								IsPlayed = true;
							}
						}
					}
					else
					{	// Player가 매우 잠시 시간 동안 Pause 상태가 될 수 있는데, 이에 대한 예외 처리
						IsPlayed = false;
					}
					// Entering the owner plugin clears _isStopState. A later click therefore plays
					// or pauses instead of taking the close branch of
					// PlayButtonClickedCommand_Execute.
					_isStopState = false;
				}
				else if (PluginHost.PluginTree.CurrentPlugin is IPlayerControlFramework)
				{	// IPlayerControlFramework에 진입하여 별다른 액션을 취하지 않은 상태
					// In another player framework plugin with something loaded, the button becomes
					// Stop. A paused item is marked IsPlayed, which sets ButtonState to Play
					// before it is overwritten with Stop.
					if (Player.IsPlaying)
					{	// Player가 Play 상태일 떄에 IPlayerControlFramework에 진입하적이 있는지 체크
						if (Player.CurrentPlayState == PlayStates.Pause)
						{
							IsPlayed = true;
						}
						ButtonState = ButtonStates.Stop;
					}
					else
					{	// Player가 Stop 상태
						IsPlayed = false;
					}
				}
				else
				{	// 일반적인 Plugin 상태
					// In an ordinary plugin, a running item turns a Play or Pause button into
					// Stop. If the button was already Stop, the player's actual play or pause
					// state decides what follows.
					if (Player.IsPlaying)
					{
						if (ButtonState == ButtonStates.Play || ButtonState == ButtonStates.Pause)
						{
							ButtonState = ButtonStates.Stop;
						}
						else if (ButtonState == ButtonStates.Stop && Player.CurrentPlayState == PlayStates.Pause)
						{
							ButtonState = ButtonStates.Pause;
							IsPlayed = false;
						}
						else if (ButtonState == ButtonStates.Stop && Player.CurrentPlayState == PlayStates.Play)
						{
							// _IsPlayed is written directly here. The IsPlayed setter would switch
							// ButtonState to Play, and this branch needs the button to stay Stop
							// while the view still learns that playback runs.
							_IsPlayed = true;
							ButtonState = ButtonStates.Stop;
							OnPropertyChanged("IsPlayed");
						}
						else
						{
							ButtonState = ButtonStates.Pause;
						}
					}
					else
					{
						// Outside any player plugin, with nothing playing, there is nothing to
						// control, so the bar is hidden.
						MCVisibility = System.Windows.Visibility.Collapsed;
					}
				}

				// Leaving a plugin while the video area is visible collapses it, both locally and
				// on the host player.
				if (PluginHost.Player != null)
                {
                    if (PluginHost.Player.VideoViewVisibility == Visibility.Visible)
                    {
                        VideoPlayModeViewVisibility = System.Windows.Visibility.Collapsed;
                        PluginHost.Player.VideoViewVisibility = VideoPlayModeViewVisibility;
                    }
					
				}
                
			}
			// These names must match the public members exactly, including the spelling of
			// CurrenPluginName. A mismatch leaves the bound controls stale without any error.
			OnPropertyChanged("PlayState");
			OnPropertyChanged("Image");
			OnPropertyChanged("CurrenPluginName");
            OnPropertyChanged("FullScreenCommand_CanExecuted");
		}

		#region Player Event Methods
		/// <summary>
		/// Play List Item이 끝까지 재생되었을 때 발생
		/// </summary>
		/// <param name="mediaPlayControl"></param>
		void Player_Ended(IMediaPlayControl mediaPlayControl)
		{
			if(mediaPlayControl != null)
			{
				// On end the slider is pinned to the total length; for example, a 245.3 second
				// item leaves PlayingPosition at 245.3.
				PlayingPosition = mediaPlayControl.Total.TotalSeconds;

				if(!string.IsNullOrEmpty(Player.DisplayMessageMain))
				{
					LastDisplayedTitle = Player.DisplayMessageMain;
					Player.DisplayMessageMain = string.Empty;
				}
			}
						
			// Outside player framework plugins, the bar hides only when nothing will follow:
			// repeat is off and IsNextPlayItem reports no next item.
			if(!(PluginHost.PluginTree.CurrentPlugin is IPlayerControlFramework))
			{
				if(Player.RepeatType == RepeatTypeEnum.None && (!Player.IsNextPlayItem()))
				{
					MCVisibility = System.Windows.Visibility.Collapsed;
				}
			}
			// The name of the plugin shown when playback ended is recorded in
			// CurrentPlayPluginName.
			CurrentPlayPluginName = CurrenPluginName;
			OnPropertyChanged("PlayState");
			OnPropertyChanged("Image");
			OnPropertyChanged("CurrenPluginName");
            OnPropertyChanged("FullScreenCommand_CanExecuted");
		}

		/// <summary>
		/// Play List Item이 끝까지 재생되었을 때 발생(Stopped 다음에 항상 발생)
		/// </summary>
		/// <param name="obj"></param>
		void Player_Closed(IMediaPlayControl obj)
		{
			// Media Controller Reset		
			CurrentPlayTime = string.Empty;
			TotalPlayTime = string.Empty;
			// Closing resets the slider to 0 and blanks both time texts, so the bar shows no stale
			// progress.
			PlayingPosition = 0.0;
			
			// The last main message is kept in LastDisplayedTitle before it is cleared on the
			// player. Clearing it also empties what the title area shows.
			if (!string.IsNullOrEmpty(Player.DisplayMessageMain))
			{
				LastDisplayedTitle = Player.DisplayMessageMain;
				Player.DisplayMessageMain = string.Empty;
			}			

			// Through the setter, a button that was Stop turns into Pause and sets _isStopState.
			// The next click then takes the close branch of PlayButtonClickedCommand_Execute.
			IsPlayed = false;

			// The video adaptor is recognised by its ToString() text. If that type is renamed, or
			// its ToString changes, this block is silently skipped.
			if (obj != null && obj.ToString() == "Kies.Common.MediaPlay.Video.VideoPlayerAdaptor")
			{
                if (VideoPlayModeViewVisibility == Visibility.Visible || PluginHost.Player.VideoViewVisibility == Visibility.Visible)
				{
					VideoPlayModeViewVisibility = System.Windows.Visibility.Collapsed;

					// The local video flag is always collapsed here. The host's video area is
					// collapsed only when nothing else will play: no play list, the current index
					// at LastIndex, or an owner plugin with a non-empty BatActionID.
					if (Player.PlayListProvider == null ||
						Player.PlayListProvider.CurrentIndex == Player.PlayListProvider.LastIndex	||
						((Player.OwnerPlugin != null) && !string.IsNullOrEmpty(Player.OwnerPlugin.BatActionID)))
					{
						PluginHost.Player.VideoViewVisibility = VideoPlayModeViewVisibility;
					}

					// Full screen closes only without repeat and on the last item. For example,
					// with Total 3, CurrentIndex 2 closes it and CurrentIndex 1 keeps it. The cast
					// is not null-checked, so the view must be the concrete type here.
					if ((VideoFullScreenView as Kies.Common.MediaPlay.Video.VideoFullScreenView).IsFullScreenMode	&&
						Player.RepeatType == RepeatTypeEnum.None)
					{
						// VLC Player에서 Next Item이 없는 경우 Player_Stopped 이벤트가 발생하고 Player_Closed 이벤트 순으로 
						// 이벤트가 발생하여 Player.PlayListProvider가 Player_Stopped 이벤트에서 Null로 Setting되기 때문에 
						// Player_Closed 이벤트에서는 null일 수 있다.						
						if (Player.PlayListProvider == null || Player.PlayListProvider.CurrentIndex == Player.PlayListProvider.Total - 1)
						{
							(VideoFullScreenView as Kies.Common.MediaPlay.Video.VideoFullScreenView).CloseFullScreen();
						}
					}
				}
			}

			OnPropertyChanged("PlayState");
			OnPropertyChanged("Image");
			OnPropertyChanged("CurrenPluginName");
            OnPropertyChanged("FullScreenCommand_CanExecuted");
		}

		void Player_PlayListProviderChanged(IPlayListControl argi1)
		{
			// A play list that is null or empty starts the hide animation. Nothing happens if the
			// storyboard was never set or no Application exists.
			if (Player.PlayListProvider == null || Player.PlayListProvider.Total == 0)
			{
				if(HideFullScreenVideoPlayStoryboard != null)
                {
                    if (Application.Current != null)
                    {
                        // Invoke runs Begin on the application's UI thread and waits for it, so
                        // the storyboard starts on the thread that owns it, whichever thread
                        // raised the event.
                        Dispatcher dispatcher = System.Windows.Application.Current.Dispatcher;
                        dispatcher.Invoke(() => { HideFullScreenVideoPlayStoryboard.Begin(); });
                    }
                }
			}
		}

		void Player_CurrentItemPlayed(IPlayListControl arg1, string arg2)
		{
			// IsPlayed copies IsPlaying, and the setter moves ButtonState to Play or Pause.
			// ButtonState is then set to Pause either way.
			IsPlayed = Player.IsPlaying;
			ButtonState = ButtonStates.Pause;
		}

		/// <summary>
		/// Play List Item중 이전 Item이 재생될 시 발생.
		/// </summary>
		/// <param name="arg1"></param>
		/// <param name="arg2"></param>
		void Player_PrevItemPlayed(IPlayListControl arg1, string arg2)
		{
			// Each new item gets the view model's volume, or 0 while muted, so the level chosen in
			// the controller carries over across items.
			if (!IsMute)
			{
				Player.Volume = _VolumePosition;
			}
			else
			{
				Player.Volume = 0;
			}

			// The branches are checked in order, and the first match wins. A Stop button while
			// another plugin owns playback keeps Stop, setting _IsPlayed directly. _isStopState in
			// a player framework also keeps Stop. A playing item sets IsPlayed and Play, and a
			// stalled Pause sets IsPlayed.
			if (ButtonState == ButtonStates.Stop && Player.OwnerPlugin != null && Player.OwnerPlugin != PluginHost.PluginTree.CurrentPlugin)
			{
				_IsPlayed = true;
				OnPropertyChanged("IsPlayed");
			}
			else if (_isStopState && PluginHost.PluginTree.CurrentPlugin is IPlayerControlFramework)
			{
				_IsPlayed = true;
				ButtonState = ButtonStates.Stop;
				OnPropertyChanged("IsPlayed");
			}
			else if (Player.IsPlaying)
			{
				IsPlayed = true;
				ButtonState = ButtonStates.Play;
			}
			else if (!Player.IsPlaying && ButtonState == ButtonStates.Pause)
			{
				IsPlayed = true;
			}

			// If a non-video adaptor is now current while the video area is shown, that area is
			// collapsed on both sides.
			if ((PluginHost.Player.CurrentPlayControl != null)	&&
				(PluginHost.Player.CurrentPlayControl.ToString() != "Kies.Common.MediaPlay.Video.VideoPlayerAdaptor")	&&
                (PluginHost.Player.VideoViewVisibility == Visibility.Visible))
			{
				VideoPlayModeViewVisibility = System.Windows.Visibility.Collapsed;
				PluginHost.Player.VideoViewVisibility = VideoPlayModeViewVisibility;
			}

			// When the video area is still visible, captions restart for the new item. The cast is
			// not null-checked, so the view must be the concrete type.
			if (VideoPlayModeViewVisibility == System.Windows.Visibility.Visible)
			{
				Kies.Common.MediaPlay.Video.VideoFullScreenView vfsv = VideoFullScreenView as Kies.Common.MediaPlay.Video.VideoFullScreenView;
				vfsv.CaptionPlay();
			}
			OnPropertyChanged("PlayState");
			OnPropertyChanged("Image");
			OnPropertyChanged("CurrenPluginName");
            OnPropertyChanged("FullScreenCommand_CanExecuted");
		}

		/// <summary>
		/// Play List Item중 다음 Item이 재생될 시 발생.
		/// </summary>
		/// <param name="arg1"></param>
		/// <param name="arg2"></param>
		void Player_NextItemPlayed(IPlayListControl arg1, string arg2)
		{					
			if (!IsMute)
			{
				Player.Volume = _VolumePosition;
			}
			else
			{
				Player.Volume = 0;
			}
			
			// This is the same sequence as Player_PrevItemPlayed, except that the _isStopState
			// branch here applies in any plugin, not only in a player framework plugin.
			if (ButtonState == ButtonStates.Stop && Player.OwnerPlugin != null && Player.OwnerPlugin != PluginHost.PluginTree.CurrentPlugin)
			{
				_IsPlayed = true;
				OnPropertyChanged("IsPlayed");
			}
			else if (_isStopState)
			{
				_IsPlayed = true;				
				ButtonState = ButtonStates.Stop;
				OnPropertyChanged("IsPlayed");
			}
			else if (Player.IsPlaying)
			{
				IsPlayed = true;
				ButtonState = ButtonStates.Play;
			}
			else if (!Player.IsPlaying && ButtonState == ButtonStates.Pause)
			{
				IsPlayed = true;
			}
						
			if ((PluginHost.Player.CurrentPlayControl != null)	&&
				(PluginHost.Player.CurrentPlayControl.ToString() != "Kies.Common.MediaPlay.Video.VideoPlayerAdaptor")	&&
                (PluginHost.Player.VideoViewVisibility == Visibility.Visible))
			{			
				VideoPlayModeViewVisibility = System.Windows.Visibility.Collapsed;
				PluginHost.Player.VideoViewVisibility = VideoPlayModeViewVisibility;
			}
			if (VideoPlayModeViewVisibility == System.Windows.Visibility.Visible)
			{
				Kies.Common.MediaPlay.Video.VideoFullScreenView vfsv = VideoFullScreenView as Kies.Common.MediaPlay.Video.VideoFullScreenView;
				vfsv.CaptionPlay();	
			}		
			OnPropertyChanged("PlayState");
			OnPropertyChanged("Image");
			OnPropertyChanged("CurrenPluginName");
            OnPropertyChanged("FullScreenCommand_CanExecuted");
		}

		/// <summary>
		/// Play List Item중 특정 Item이 재생될 시 발생.
		/// </summary>
		/// <param name="arg1"></param>
		/// <param name="arg2"></param>
		/// <param name="arg3"></param>
		void Player_SpecificItemPlayed(IPlayListControl arg1, int arg2, string arg3)
		{
			if (!IsMute)
			{
				Player.Volume = _VolumePosition;
			}
			else
			{
				Player.Volume = 0;
			}

			// A jump to a specific item skips the Stop handling of the previous and next handlers.
			// The button simply follows IsPlaying.
			IsPlayed = Player.IsPlaying;
			if (IsPlayed)
			{
				ButtonState = ButtonStates.Play;
			}
			else
			{
				ButtonState = ButtonStates.Pause;
			}
		}

		/// <summary>
		/// Player가 Play할 수 없을 때 발생.
		/// </summary>
		/// <param name="arg1"></param>
		/// <param name="arg2"></param>
		private void Player_Failed(IMediaPlayControl arg1, System.Exception arg2)
		{
			// On failure the button shows Play and the slider resets to 0. IsPlayed, the times and
			// the title are left unchanged.
			ButtonState = ButtonStates.Play;
			PlayingPosition = 0.0;
		}

		/// <summary>
		/// Player의 Mute 여부가 바뀔 때 발생.
		/// </summary>
		/// <param name="arg1"></param>
		/// <param name="arg2"></param>
		void Player_MuteStatusChanged(IPlayerControl arg1, bool arg2)
		{
			// A mute change reported by the player goes through SetMute, so the view model flag
			// and the saved setting both follow it.
			SetMute(arg2);
		}

		/// <summary>
		/// Player의 Message가 바뀔 때 발생.		
		/// </summary>
		/// <param name="arg1"></param>
		/// <param name="arg2"></param>
		void Player_DisplayMessageSubChanged(IPlayerControl arg1, string arg2)
		{
			// 현재 Media Controller에서 Sub 메시지는 사용하지 않음
		}

		/// <summary>
		/// Player의 Message가 바뀔 때 발생.
		/// </summary>
		/// <param name="arg1"></param>
		/// <param name="arg2"></param>
		void Player_DisplayMessageMainChanged(IPlayerControl arg1, string arg2)
		{
			// The main message from the player is used as the title. The sub message is ignored by
			// the handler above.
			Title = arg2;
		}

		/// <summary>
		/// Player의 볼륨이 Control이나 다른 Program에 의해 변경될 때 발생.
		/// </summary>
		/// <param name="obj"></param>
		/// <param name="newValue"></param>
		void MediaControllerVM_VolumeChanged(IMediaPlayControl obj, double newValue)
		{
			// The value is read from obj.Volume rather than newValue. UpdateVolume does nothing
			// when it already equals Player.Volume, but VolumePosition is notified either way.
			UpdateVolume(obj.Volume);
			OnPropertyChanged("VolumePosition");
		}

		/// <summary>
		/// Player가 정지되었을 때 발생.
		/// </summary>
		/// <param name="obj"></param>
		void MediaControllerVM_Stopped(IMediaPlayControl obj)
		{		
			// Through the setter, a Stop button here turns into Pause and sets _isStopState. The
			// time texts and the slider are cleared.
			IsPlayed = false;
			
			CurrentPlayTime = string.Empty;
			TotalPlayTime = string.Empty;
            PlayingPosition = 0;
			
			// Only the video adaptor has captions to stop, and a missing or differently typed view
			// is skipped.
			if (obj != null && obj.ToString() == "Kies.Common.MediaPlay.Video.VideoPlayerAdaptor")
			{
				Kies.Common.MediaPlay.Video.VideoFullScreenView vfsv = VideoFullScreenView as Kies.Common.MediaPlay.Video.VideoFullScreenView;
				if(vfsv != null)
					vfsv.CaptionStop();
			}		
			
			CurrentPlayPluginName = CurrenPluginName;
			OnPropertyChanged("PlayState");
			OnPropertyChanged("Image");
			OnPropertyChanged("CurrenPluginName");
            OnPropertyChanged("FullScreenCommand_CanExecuted");

			// When the owner plugin carries a non-empty BatActionID, the bar hides on stop unless
			// a player framework plugin is on screen.
			if((Player.OwnerPlugin != null) && !string.IsNullOrEmpty(Player.OwnerPlugin.BatActionID) &&
				!(PluginHost.PluginTree.CurrentPlugin is IPlayerControlFramework))
			{
				MCVisibility = System.Windows.Visibility.Collapsed;
			}
		}

		/// <summary>
		/// Player가 일시정지되었을 때 발생.
		/// </summary>
		/// <param name="obj"></param>
		void MediaControllerVM_Paused(IMediaPlayControl obj)
		{
			// Pausing sets IsPlayed to false, which turns the button into Pause, and captions
			// pause for the video adaptor.
			IsPlayed = false;

			if (obj != null && obj.ToString() == "Kies.Common.MediaPlay.Video.VideoPlayerAdaptor")
			{
				Kies.Common.MediaPlay.Video.VideoFullScreenView vfsv = VideoFullScreenView as Kies.Common.MediaPlay.Video.VideoFullScreenView;
				if(vfsv != null)
					vfsv.CaptionPause();
			}
			
			OnPropertyChanged("PlayState");
			OnPropertyChanged("Image");
			OnPropertyChanged("CurrenPluginName");
            OnPropertyChanged("FullScreenCommand_CanExecuted");
		}

		/// <summary>
		/// Player가 Play할 때 발생.
		/// </summary>
		/// <param name="obj"></param>
		void MediaControllerVM_Played(IMediaPlayControl obj)
		{
			// This handler can run before the player is resolved, so a null player ends it early.
			if (Player == null)
			{
				return;
			}
			
			if (!IsMute)
			{
				Player.Volume = _VolumePosition;
			}
			else
			{
				Player.Volume = 0;
			}

			// A play without a source counts as not played. With a source, IsPlayed becomes true
			// and _isStopState is cleared, so the next click pauses instead of closing.
			if (Player.Source != null)
			{
				IsPlayed = true;
				
				if (_isStopState)
				{
					_isStopState = false;
				}
			}
			else
			{
				IsPlayed = false;
			}
						
			// The first play claims ownership for the plugin on screen. PluginTree_PropertyChanged
			// and the item handlers compare against this owner, and the close branch of
			// PlayButtonClickedCommand_Execute sets it back to null.
			if (Player.OwnerPlugin == null)
			{
				Player.OwnerPlugin = PluginHost.PluginTree.CurrentPlugin;
			}

			// For video: run the full-screen animation, show the video area if collapsed, restart
			// captions and call FocusClosed. Any other adaptor runs the hide animation instead.
			if (obj != null && obj.ToString() == "Kies.Common.MediaPlay.Video.VideoPlayerAdaptor")
			{
				if(FullScreenVideoPlayStoryboard != null)
					FullScreenVideoPlayStoryboard.Begin();

				if(PluginHost.Player.VideoViewVisibility == Visibility.Collapsed)
				{
					VideoPlayModeViewVisibility = System.Windows.Visibility.Visible;
					PluginHost.Player.VideoViewVisibility = VideoPlayModeViewVisibility;
				}

				Kies.Common.MediaPlay.Video.VideoFullScreenView vfsv = VideoFullScreenView as Kies.Common.MediaPlay.Video.VideoFullScreenView;
				if ( vfsv != null )
				{
					vfsv.CaptionPlay();
					vfsv.FocusClosed();
				}
			}
			else
			{
				if(HideFullScreenVideoPlayStoryboard != null)
					HideFullScreenVideoPlayStoryboard.Begin();
			}
			
			CurrentPlayPluginName = CurrenPluginName;

			// A hidden bar is shown for video only when the view is not full screen. In full
			// screen it stays hidden, as vfsv_FullScreenOpened left it.
			if ((MCVisibility != System.Windows.Visibility.Visible) &&
				(obj != null && obj.ToString() == "Kies.Common.MediaPlay.Video.VideoPlayerAdaptor"))
			{
				Kies.Common.MediaPlay.Video.VideoFullScreenView vfsv = VideoFullScreenView as Kies.Common.MediaPlay.Video.VideoFullScreenView;
				if (!vfsv.IsFullScreenMode)
				{
					MCVisibility = System.Windows.Visibility.Visible;
				}
			}

			OnPropertyChanged("PlayState");
			OnPropertyChanged("Image");
			OnPropertyChanged("CurrenPluginName");
            OnPropertyChanged("FullScreenCommand_CanExecuted");
		}

		/// <summary>
		/// Player에 저장된 기본 날짜 타입을 인자로 넣으면 string타입으로 반환.
		/// </summary>
		/// <param name="time"></param>
		/// <returns></returns>
		private string GetPlayTimeString(TimeSpan time)
		{
			// Hours appear only when non-zero. For example, 1:02:05 gives 01:02:05, and 0:03:07
			// gives 03:07.
			if (time.Hours > 0)
			{
				return string.Format("{0:00}:{1:00}:{2:00}", time.Hours, time.Minutes, time.Seconds);
			}
			return string.Format("{0:00}:{1:00}", time.Minutes, time.Seconds);
		}

		/// <summary>
		/// 재생목록을 Reset함.
		/// </summary>
		private void ResetPlayList()
		{
			// Dropping the provider and disabling the host's previous and next buttons leaves
			// nothing to step through until a new list is set.
			Player.PlayListProvider = null;
			PluginHost.Player.IsEnablePrevButton = false;
			PluginHost.Player.IsEnableNextButton = false;
		}

		/// <summary>
		/// Player의 진행 상황에 따라 변하는 부분을 표현하는 Method
		/// </summary>
		/// <param name="mediaPlayControl"></param>
		void MediaControllerVM_ProgressUpdated(IMediaPlayControl mediaPlayControl)
		{
			if(mediaPlayControl != null)
			{
				// The total time text is refreshed on every progress tick, even while the user
				// drags.
				TotalPlayTime = GetPlayTimeString(mediaPlayControl.Total);
				
				// 드래깅 중이 아니면서 videoview가 visible한 상태이면 progress bar 시간 업데이트
				// 영상 재생 모드에서 맨 처음 시간 설정이 잘 안되어 mediaPlayControl 한로 최초에 한번 처리하는 로직 추가
				if (!IsDraggingThumb || (IsDraggingThumb && string.IsNullOrEmpty(CurrentPlayTime)) )
				{
					// While the user drags, the current time and position are normally left alone
					// so that ticks do not fight the thumb. The one exception is when
					// CurrentPlayTime is still empty, which fills it once.
					CurrentPlayTime = GetPlayTimeString(mediaPlayControl.Current);
					PlayingPosition = mediaPlayControl.Current.TotalSeconds;
				}
								
				// A total of 0 or less keeps the previous maximum, 100 at first, so an unknown
				// duration does not shrink the slider range to nothing.
				PlayMaximumPosition = mediaPlayControl.Total.TotalSeconds > 0 ? mediaPlayControl.Total.TotalSeconds : PlayMaximumPosition;

				// Video재생 시 VideoWindow에 있는 Progress Bar가 정상적으로 Update되지 않는 문제 수정
				// 영상 재생이 종료되어 Seek되는 경우 Progress Bar의 Postion과 같이 Update되지 않는 문제 보완
                if (Player.CurrentPlayControl != null && Player.CurrentPlayControl.ToString() == "Kies.Common.MediaPlay.Video.VideoPlayerAdaptor" &&
					(PlayingPosition > 0 && PlayingPosition < 2))
				{
					OnPropertyChanged("PlayState");
				}
			}
		}
		#endregion Player Event Methods

        private RelayCommand _PreviousCommand;
		/// <summary>
		/// 이전 버튼 정의
		/// </summary>
		public ICommand PreviousCommand
		{
			get
			{
				if (_PreviousCommand == null)
				{
					// Each command is built once, on first read. Its CanExecute lambda reads a
					// member that may also change the taskbar buttons and menu items as a side
					// effect.
					_PreviousCommand = new RelayCommand((execute)	=> { PreviousCommand_Execute(); }, 
														(canexecute)	=> { return PreviousCommand_CanExecute; });
				}
				return _PreviousCommand;
			}
		}

		/// <summary>
		/// 이전 버튼 이벤트
		/// </summary>
		public void PreviousCommand_Execute()
		{
			// For the music adaptor named here, the player is closed on the UI dispatcher before
			// stepping back. Any exception from that close is swallowed, so PlayPrev still runs.
			if (Player.CurrentPlayControl != null && Player.CurrentPlayControl.ToString() == "Kies.Common.MediaPlay.Music.MelodyPlayerAdaptor")
			{
				try
				{
					Application.Current.Dispatcher.Invoke(new Action(() =>
					{
						Player.Close();
					}));
				}
				catch (Exception)
				{
				}
			}
			Player.PlayPrev();
		}

		/// <summary>
		/// 이전 버튼 활성화 여부
		/// </summary>
		public bool PreviousCommand_CanExecute
		{
			get
			{
				// Every CanExecute query also sets the enabled state of the thumbnail buttons.
				// While the bar is hidden, the previous thumbnail button is disabled.
				if (IsWindows7 && MCVisibility == System.Windows.Visibility.Visible)
				{
					if (PluginHost.PluginTree.CurrentPlugin != null && PluginHost.PluginTree.CurrentPlugin.ToString() == "Kies.Plugin.MusicStore.CP.KTMusic.KTMusicStorePlugin")
					{
						ThumbnailToolbarPlayAndPasuseButton.Enabled = false;
					}
					else
					{
						ThumbnailToolbarPreviousButton.Enabled = PluginHost.Player.IsEnablePrevButton;
					}
				}
				else if (IsWindows7 && MCVisibility != System.Windows.Visibility.Visible)
				{
					ThumbnailToolbarPreviousButton.Enabled = false;
				}

				// The command itself follows only the host's IsEnablePrevButton, whatever the
				// platform.
				return PluginHost.Player.IsEnablePrevButton;
			}
		}

        private RelayCommand _PlayButtonClickedCommand;
		/// <summary>
		/// Play 버튼 정의
		/// </summary>
		public ICommand PlayButtonClickedCommand
		{
			get
			{
				if (_PlayButtonClickedCommand == null)
				{
					_PlayButtonClickedCommand = new RelayCommand((sender)			=> { PlayButtonClickedCommand_Execute(sender); }, 
																(canexecute)		=> { return PlayButtonClickedCommand_CanExecute(); });
				}
				return _PlayButtonClickedCommand;
			}
		}

		/// <summary>
		/// Play 버튼 이벤트
		/// </summary>
		public void PlayButtonClickedCommand_Execute(object sender)
		{
            // A loaded source that is not playing, with a present but empty play list, is cleared,
            // and the click does nothing more. For example, Total 0 clears the source and returns.
            if (Player.Source != null && !Player.IsPlaying
                && Player.PlayListProvider != null && (Player.PlayListProvider.Total <= 0))
            {
                Player.Source = null;
                return;
            }

			// The thumbnail click flips IsPlayed before calling this method, so _IsPlayed holds
			// the state the click asks for. True plays; otherwise a pending stop closes, or a
			// running item pauses.
			if (_IsPlayed)
			{	// Play
				if (Player.Source != null && String.IsNullOrEmpty(Player.DisplayMessageMain))
				{
					// The license check runs only for the adaptor matched by this type name. Any
					// other adaptor never counts as locked.
					bool bIsDRMSource = false;
					if (Player.CurrentPlayControl != null && Player.CurrentPlayControl.ToString() == "Kies.Common.MediaPlay.BassPlayerAdaptor")
					{	// Local 잠금 재생목록 Play 처리
						IDRMManager iDRMManager = _PluginHost.DRMManager.GetDRMManager();						

						bIsDRMSource = !iDRMManager.IsLicenseExist(Player.Source);
					}
                       
					if (bIsDRMSource)
					{   // 잠금일 경우 Play Image 변경 이벤트 방지 - Play Checked false
						// A checked toggle button sender is unchecked before Play is called. A
						// null sender, as the thumbnail button passes, skips this.
						ImageToggleButton imgtglBtn = sender as ImageToggleButton;
						if (imgtglBtn != null)
						{
							if (imgtglBtn.IsChecked == true && imgtglBtn.IsChecked != null)
							{
								imgtglBtn.IsChecked = false;
							}
						}
					}
					else
					{	// 잠금 아닐 경우
                        if (String.IsNullOrEmpty(Player.DisplayMessageMain))
                        {
                            ImageToggleButton imgtglBtn = sender as ImageToggleButton;
                            if (imgtglBtn != null)
                            {
                                if (imgtglBtn.IsChecked == true && imgtglBtn.IsChecked != null)
                                {
                                    imgtglBtn.IsChecked = false;
                                }
                            }
                        }
					}                        
				}
				else if (Player.Source == null)
				{	// Play List가 없거나, 노래 갯수가 0개의 경우에도 Play 이벤트 발생
					// With no source at all, the toggle is unchecked, and PlayerControl raises its
					// play-button event so that its listeners can react. The cast is not
					// null-checked, so Player must be a PlayerControl.
					ImageToggleButton imgtglBtn = sender as ImageToggleButton;
					if (imgtglBtn != null)
					{
						if (imgtglBtn.IsChecked == true && imgtglBtn.IsChecked != null)
						{
							imgtglBtn.IsChecked = false;
						}						
					}
					
					(Player as Kies.Common.MainUI.PlayerControl).InvokePlayButtonEvent();                    
				}

				// Play is called in every branch of this block, after any toggle handling, whether
				// or not a license was found.
				Player.Play();
				if (Player.CurrentPlayControl != null && Player.CurrentPlayControl.ToString() == "Kies.Common.MediaPlay.Video.VideoPlayerAdaptor"
					&& PluginHost.Player != null  && PluginHost.Player.VideoViewVisibility == Visibility.Collapsed)
				{
					VideoPlayModeViewVisibility = Visibility.Visible;
					PluginHost.Player.VideoViewVisibility = VideoPlayModeViewVisibility;
				}

				// Outside player framework plugins the button turns to Stop. _IsPlayed is set
				// directly so that the setter does not move it back to Play.
				if (!(PluginHost.PluginTree.CurrentPlugin is IPlayerControlFramework))
				{
					_IsPlayed = true;
					ButtonState = ButtonStates.Stop;
					OnPropertyChanged("IsPlayed");
				}
			}
			else if (_isStopState)
			{	// Stop
				// The close branch runs while a stop is pending. It closes the player, clears the
				// message and the owner, and resets the play list. Outside player framework
				// plugins it also hides the bar and resets the media control.
				Player.Close();
				_isStopState = false;
				Player.DisplayMessageMain = string.Empty;
				Player.OwnerPlugin = null;
				ResetPlayList();
				if (!(PluginHost.PluginTree.CurrentPlugin is IPlayerControlFramework))
				{
					MCVisibility = System.Windows.Visibility.Collapsed;
					Player.ResetMediaPlayControl();
				}
			}
			else if (Player.IsPlaying)
			{	// Pause
				// When neither playing nor a pending stop is requested, a running item is paused,
				// and a click with nothing running does nothing.
				Player.Pause();
			}
		}

		/// <summary>
		/// Play 버튼을 활성화 여부
		/// </summary>
		public bool PlayButtonClickedCommand_CanExecute()
		{
			// The play/pause thumbnail button is synced on each query. It is disabled while the
			// bar is hidden, and otherwise follows EnablePlayPauseButton unless the shown plugin's
			// ToString matches the store plugin type name.
			if (IsWindows7 && MCVisibility == System.Windows.Visibility.Visible)
			{
				if (PluginHost.PluginTree.CurrentPlugin != null && PluginHost.PluginTree.CurrentPlugin.ToString() == "Kies.Plugin.MusicStore.CP.KTMusic.KTMusicStorePlugin")
				{
					ThumbnailToolbarPlayAndPasuseButton.Enabled = false;
				}
				else
				{
					ThumbnailToolbarPlayAndPasuseButton.Enabled = PluginHost.Player.EnablePlayPauseButton;
				}				
			}
			else if (IsWindows7 && MCVisibility != System.Windows.Visibility.Visible)
			{
				ThumbnailToolbarPlayAndPasuseButton.Enabled = false;
			}
			// The command's own enabled state is always the host's EnablePlayPauseButton.
			return PluginHost.Player.EnablePlayPauseButton;
		}

        private RelayCommand _NextCommand;
		/// <summary>
		/// 다음 버튼 정의
		/// </summary>
		public ICommand NextCommand
		{
			get
			{
				if (_NextCommand == null)
				{
					_NextCommand = new RelayCommand((execute)		=> { NextCommand_Execute(); }, 
													(canexecute)	=> { return NextCommand_CanExecute; });
				}

				return _NextCommand;
			}
		}

		/// <summary>
		/// 다음 버튼 이벤트
		/// </summary>
		public void NextCommand_Execute()
		{
		
			// This mirrors PreviousCommand_Execute: for the music adaptor named here, the player
			// is closed on the dispatcher, any exception is swallowed, and then PlayNext runs.
			if (Player.CurrentPlayControl != null && Player.CurrentPlayControl.ToString() == "Kies.Common.MediaPlay.Music.MelodyPlayerAdaptor")
			{
				try
				{
					Application.Current.Dispatcher.Invoke(new Action(() =>
						{
							Player.Close();
						}));
				}
				catch (Exception)
				{
				}
			}
			Player.PlayNext();
		}

		/// <summary>
		/// 다음 버튼 활성화 여부
		/// </summary>
		public bool NextCommand_CanExecute
		{
			get
			{
				if (IsWindows7 && MCVisibility == System.Windows.Visibility.Visible)
				{
					if (PluginHost.PluginTree.CurrentPlugin != null && PluginHost.PluginTree.CurrentPlugin.ToString() == "Kies.Plugin.MusicStore.CP.KTMusic.KTMusicStorePlugin")
					{
						ThumbnailToolbarPlayAndPasuseButton.Enabled = false;
					}
					else
					{
						ThumbnailToolbarNextButton.Enabled = PluginHost.Player.IsEnableNextButton;
					}						
				}
				else if (IsWindows7 && MCVisibility != System.Windows.Visibility.Visible)
				{
					ThumbnailToolbarNextButton.Enabled = false;
				}
				return PluginHost.Player.IsEnableNextButton;
			}
		}		

        private RelayCommand _PlayerSliderPreviewMouseLeftButtonUpCommand;
		/// <summary>
		/// Progress Bar 관련 이벤트 정의
		/// </summary>
		public ICommand PlayerSliderPreviewMouseLeftButtonUpCommand
		{
			get
			{
				if (_PlayerSliderPreviewMouseLeftButtonUpCommand == null)
				{
					_PlayerSliderPreviewMouseLeftButtonUpCommand = new RelayCommand((execute) => { PlayerSliderPreviewMouseLeftButtonUpCommand_Execute(); }, 
																					(canexecute) => { return true; });
				}
				return _PlayerSliderPreviewMouseLeftButtonUpCommand;
			}
		}

		/// <summary>
		/// Progress Bar 관련 이벤트
		/// </summary>
		public void PlayerSliderPreviewMouseLeftButtonUpCommand_Execute()
		{
			// Releasing the thumb ends the drag, so progress ticks may move the slider again, and
			// seeks to the slider value in seconds.
			IsDraggingThumb = false;
			// _PlayingPosition holds seconds. For example, a thumb at 90.5 seeks to 00:01:30.5,
			// and captions receive the same point as 905,000,000 ticks.
			Player.Seek(TimeSpan.FromSeconds(_PlayingPosition));

			if(VideoPlayModeViewVisibility == System.Windows.Visibility.Visible)
			{
				Kies.Common.MediaPlay.Video.VideoFullScreenView vfsv = VideoFullScreenView as Kies.Common.MediaPlay.Video.VideoFullScreenView;
				if(vfsv != null)
					vfsv.CaptionSeek(TimeSpan.FromSeconds(_PlayingPosition).Ticks);
			}
			// This text is always minutes and seconds from Player.Current, without the hours part
			// that GetPlayTimeString adds.
			CurrentPlayTime = string.Format("{0:00}:{1:00}", Player.Current.Minutes, Player.Current.Seconds);
		}

        private RelayCommand _PlayerSliderPreviewMouseLeftButtonDownCommand;
		/// <summary>
		/// Progress Bar 관련 이벤트 정의
		/// </summary>
		public ICommand PlayerSliderPreviewMouseLeftButtonDownCommand
		{
			get
			{
				if (_PlayerSliderPreviewMouseLeftButtonDownCommand == null)
				{
					_PlayerSliderPreviewMouseLeftButtonDownCommand = new RelayCommand((execute) => { PlayerSliderPreviewMouseLeftButtonDownCommand_Execute(); }, 
																						(canexecute) => { return true; });
				}
				return _PlayerSliderPreviewMouseLeftButtonDownCommand;
			}
		}

		/// <summary>
		/// Progress Bar 관련 이벤트
		/// </summary>
		public void PlayerSliderPreviewMouseLeftButtonDownCommand_Execute()
		{
			// Pressing the thumb starts a drag. ProgressUpdated then stops overwriting the
			// position, and the PlayingPosition setter shows the dragged time instead.
			IsDraggingThumb = true;
		}

		private bool _isDraggingThumb;
		/// <summary>
		/// Progress Bar Slider가 땅겨지는 중인지 체크
		/// </summary>
		public bool IsDraggingThumb
		{
			get
			{
				return _isDraggingThumb;
			}
			private set
			{
				_isDraggingThumb = value;
			}
		}

        private RelayCommand _RepeatStateCommand;
		/// <summary>
		/// 반복 모드 정의
		/// </summary>
		public ICommand RepeatStateCommand
		{
			get
			{
				if (_RepeatStateCommand == null)
				{
					_RepeatStateCommand = new RelayCommand((execute)	=> { RepeatStateCommand_Execute(); }, 
															(canexecute)	=> { return RepeatStateCommand_CanExecute; });
				}
				return _RepeatStateCommand;
			}
		}

		/// <summary>
		/// 반복 모드 이벤트
		/// </summary>
		public void RepeatStateCommand_Execute()
		{
			// The player's own RepeatTypeChanged event maps only a change from All to None back
			// into RepeatState. Other external changes are not reflected.
			switch (RepeatState)
			{
				case RepeatStates.NoRepeat:
					RepeatState = RepeatStates.AllRepeat;
					Player.RepeatType = RepeatTypeEnum.All;
					break;
				case RepeatStates.AllRepeat:
					RepeatState = RepeatStates.OneSongRepeat;
					Player.RepeatType = RepeatTypeEnum.One;
					break;
				case RepeatStates.OneSongRepeat:
					RepeatState = RepeatStates.NoRepeat;
					Player.RepeatType = RepeatTypeEnum.None;
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// 반복 모드 활성화 여부
		/// </summary>
		public bool RepeatStateCommand_CanExecute
		{
			get
			{
				return PluginHost.Player.IsEnableRepeatButton;
			}
		}

        private RelayCommand _PlayTypeCommand;
		/// <summary>
		/// 셔플 모드 정의
		/// </summary>
		public ICommand PlayTypeCommand
		{
			get
			{
				if (_PlayTypeCommand == null)
				{
					_PlayTypeCommand = new RelayCommand((execute)		=> { PlayTypeCommand_Execute(); }, 
														(canexecute)	=> { return PlayTypeCommand_CanExecute; });
				}
				return _PlayTypeCommand;
			}
		}

		/// <summary>
		/// 셔플 모드 상태 변수
		/// </summary>
		public PlayTypes PlayType
		{
			get
			{
				return _PlayType;
			}
			set
			{
				if (_PlayType != value)
				{
					_PlayType = value;
					OnPropertyChanged("PlayType");
				}
			}
		}
		private PlayTypes _PlayType;

		/// <summary>
		/// 셔플 모드 이벤트
		/// </summary>
		public void PlayTypeCommand_Execute()
		{
			// Any value other than these two leaves both PlayType and the player's order
			// unchanged.
			switch (PlayType)
			{
				case PlayTypes.Sequential:
					PlayType = PlayTypes.Random;
					Player.PlayOrderType = PlayOrderTypeEnum.Random;
					break;
				case PlayTypes.Random:
					PlayType = PlayTypes.Sequential;
					Player.PlayOrderType = PlayOrderTypeEnum.Normal;
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// 셔플 모드 활성화 여부
		/// </summary>
		public bool PlayTypeCommand_CanExecute
		{
			get
			{
				return PluginHost.Player.IsEnablePlayTypeButton;
			}
		}

		/// <summary>
		/// Progress Bar의 Event를 받으려면 true를 반환.
		/// </summary>
		public bool ProgressDockPanelMouseEnterCommand_CanExecute
		{
			get
			{
				// This property is true exactly when IsMiniPlayerMode is set.
				if (IsMiniPlayerMode)
					return true;
				else
					return false;
			}
		}

        private RelayCommand _SetVideoOriginalSizeCommand;
		/// <summary>
		/// 원본 면 비율 정의
		/// </summary>
		public ICommand SetVideoOriginalSizeCommand
		{
			get
			{
				if (_SetVideoOriginalSizeCommand == null)
				{
					_SetVideoOriginalSizeCommand = new RelayCommand(	(execute)		=> { SetVideoOriginalSizeCommand_Execute(execute); },
																		(canexecute)	=> { return SetVideoOriginalSizeCommand_CanExecuted(); });
				}
				return _SetVideoOriginalSizeCommand;
			}
		}

		/// <summary>
		/// 원본 면 비율 이벤트 비디오 창 사이즈를 원본 크기로 변경
		/// </summary>
		public void SetVideoOriginalSizeCommand_Execute(object sender)
		{
			// After the size change, the menu check mark moves to the item whose CommandParameter
			// is the sender passed in.
			if (VideoFullScreenView != null)
			{
				Kies.Common.MediaPlay.Video.VideoFullScreenView vfsv = VideoFullScreenView as Kies.Common.MediaPlay.Video.VideoFullScreenView;
				if (vfsv != null)
				{
					vfsv.SetVideoScreenSize(VideoScreenSizeType.Original);
				}
				CheckContextMenuOfVideoSize(sender);
			}			
		}

		/// <summary>
		/// 원본 면 비율 활성화 여부
		/// </summary>
		public bool SetVideoOriginalSizeCommand_CanExecuted()
		{
			// Like the other size CanExecute methods, this one shows or hides its menu item as a
			// side effect of each query, following the player's video visibility.
			if (Player.VideoViewVisibility == Visibility.Visible)   // MPeg Codec Download도 한개의 Menu로 진행하니, 자칫 Visibility여부로만 판단하면 잘못 처리 될 수 있음.
			{                                       
				PluginHost.MainMenu.ShowMenuCommand(Kies.Locale.Resources.Res.MNU_View, Res.MNU_VideoScreenRealSize);
				return true;
			}
			else
			{
				PluginHost.MainMenu.HideMenuCommand(Kies.Locale.Resources.Res.MNU_View, Res.MNU_VideoScreenRealSize);
				return false;
			}
		}

        private RelayCommand _SetVideoScreenSizeCommand;
		/// <summary>
		/// 화면 면 비율로 출력하기 정의
		/// </summary>
		public ICommand SetVideoScreenSizeCommand
		{
			get
			{
				if(_SetVideoScreenSizeCommand == null)
				{
					_SetVideoScreenSizeCommand = new RelayCommand(	(execute)		=> { SetVideoScreenSizeCommand_Execute(execute); },
																	(canexecute)	=> { return SetVideoScreenSizeCommand_CanExecuted(); });
				}
				return _SetVideoScreenSizeCommand;
			}
		}

		/// <summary>
		/// 화면 면 비율로 출력하기 이벤트 비디오 창 사이즈를 화면 크기로 변경
		/// </summary>
		public void SetVideoScreenSizeCommand_Execute(object sender)
		{
			// The type test makes the later null check redundant. The check mark is updated only
			// when the view is the concrete type.
			if (VideoFullScreenView != null && VideoFullScreenView is Kies.Common.MediaPlay.Video.VideoFullScreenView)
			{
				Kies.Common.MediaPlay.Video.VideoFullScreenView vfsv = VideoFullScreenView as Kies.Common.MediaPlay.Video.VideoFullScreenView;
				if(vfsv != null)
				{
					vfsv.SetVideoScreenSize(VideoScreenSizeType.Screen);
				}
				
				CheckContextMenuOfVideoSize(sender);
			}
		}

		/// <summary>
		/// 화면 면 비율로 출력하기 이벤트 활성화 여부
		/// </summary>
		public bool SetVideoScreenSizeCommand_CanExecuted()
		{
			if (Player.VideoViewVisibility == Visibility.Visible)
			{
				PluginHost.MainMenu.ShowMenuCommand(Kies.Locale.Resources.Res.MNU_View, Res.MNU_SetWindow);
				return true;
			}
			else
			{
				PluginHost.MainMenu.HideMenuCommand(Kies.Locale.Resources.Res.MNU_View, Res.MNU_SetWindow);
				return false;
			}
		}

        private RelayCommand _SetVideoPlayScreenSizeCommand;
		/// <summary>
		/// Fit to Device video size command Binding
		/// </summary> 
		public ICommand SetVideoPlayScreenSizeCommand
		{
			get
			{
				if(_SetVideoPlayScreenSizeCommand == null)
				{
					_SetVideoPlayScreenSizeCommand = new RelayCommand(	(execute)		=> { SetVideoPlayScreenSizeCommand_Executed(execute); },
																		(canexecute)	=> { return SetVideoPlayScreenSizeCommand_CanExecuted(); });
				}
				return _SetVideoPlayScreenSizeCommand;
			}
		}

		/// <summary>
		/// Fit to Device video size command Binding
		/// </summary> 
		public void SetVideoPlayScreenSizeCommand_Executed(object sender)
		{
		}

		/// <summary>
		/// Fit to Device video size command Binding
		/// </summary> 
		public bool SetVideoPlayScreenSizeCommand_CanExecuted()
		{
			// Two items are toggled together here, the same screen-size item that
			// SetVideoScreenSizeCommand_CanExecuted handles and the full-screen item.
			if (Player.VideoViewVisibility == Visibility.Visible)
			{
				PluginHost.MainMenu.ShowMenuCommand(Kies.Locale.Resources.Res.MNU_View, Res.MNU_SetWindow);
				PluginHost.MainMenu.ShowMenuCommand(Kies.Locale.Resources.Res.MNU_View, Res.MNU_VideoScreenFullSize);
				return true;
			}
			else
			{
				PluginHost.MainMenu.HideMenuCommand(Kies.Locale.Resources.Res.MNU_View, Res.MNU_SetWindow);
				PluginHost.MainMenu.HideMenuCommand(Kies.Locale.Resources.Res.MNU_View, Res.MNU_VideoScreenFullSize);
				return false;
			}
		}

        private RelayCommand _SetVideoHalfSizeCommand;
		/// <summary>
		/// 화면 면 비율로 출력하기 정의
		/// </summary>
		public ICommand SetVideoHalfSizeCommand
		{
			get
			{
				if (_SetVideoHalfSizeCommand == null)
				{
					// Half and double size are always executable. Their parameter, if it is one of
					// the size values, leaves every size item unchecked in
					// CheckContextMenuOfVideoSize.
					_SetVideoHalfSizeCommand = new RelayCommand(	(execute)		=> { SetVideoHalfSizeCommand_Executed(execute); }, 
																	(canexecute)	=> { return true; });
				}
				return _SetVideoHalfSizeCommand;
			}
		}

		/// <summary>
		/// 화면 면 비율로 출력하기 이벤트
		/// </summary>
		public void SetVideoHalfSizeCommand_Executed(object sender)
		{
			if (VideoFullScreenView != null)
			{
				Kies.Common.MediaPlay.Video.VideoFullScreenView vfsv = VideoFullScreenView as Kies.Common.MediaPlay.Video.VideoFullScreenView;
				if(vfsv != null)
				{
					vfsv.SetVideoScreenSize(VideoScreenSizeType.HalfSize);
				}
				
				CheckContextMenuOfVideoSize(sender);
			}
		}

        private RelayCommand _SetVideoDoubleSizeCommand;
		/// <summary>
		/// 화면 면 비율로 출력하기 정의
		/// </summary>
		public ICommand SetVideoDoubleSizeCommand
		{
			get
			{
				if (_SetVideoDoubleSizeCommand == null)
				{
					_SetVideoDoubleSizeCommand = new RelayCommand(	(execute)		=> { SetVideoDoubleSizeCommand_Executed(execute); },
																	(canexecute)	=> { return true; });
				}
				return _SetVideoDoubleSizeCommand;
			}
		}

		/// <summary>
		/// 화면 면 비율로 출력하기 이벤트
		/// </summary>
		public void SetVideoDoubleSizeCommand_Executed(object sender)
		{
			if (VideoFullScreenView != null)
			{
				Kies.Common.MediaPlay.Video.VideoFullScreenView vfsv = VideoFullScreenView as Kies.Common.MediaPlay.Video.VideoFullScreenView;
				if(vfsv != null)
				{
					vfsv.SetVideoScreenSize(VideoScreenSizeType.DoubleSize);
				}
				
				CheckContextMenuOfVideoSize(sender);
			}
		}

        private RelayCommand _SetVideoFullScreenSizeCommand;
		/// <summary>
		/// 전체 화면으로 출력하기 정의
		/// </summary>
		public ICommand SetVideoFullScreenSizeCommand
		{
			get
			{
				if (_SetVideoFullScreenSizeCommand == null)
				{
					_SetVideoFullScreenSizeCommand = new RelayCommand((execute) => 
						{
							SetVideoFullScreenSizeCommand_Executed(execute); 
						},
						(canexecute) => 
						{ 
							return SetVideoFullScreenSizeCommand_CanExecuted(); 
						});
				}
				return _SetVideoFullScreenSizeCommand;
			}
		}

		/// <summary>
		/// 전체 화면으로 출력하기 이벤트
		/// </summary>
		public void SetVideoFullScreenSizeCommand_Executed(object sender)
		{
			if(VideoFullScreenView != null)
			{
				Kies.Common.MediaPlay.Video.VideoFullScreenView vfsv = VideoFullScreenView as Kies.Common.MediaPlay.Video.VideoFullScreenView;
				if(vfsv != null)
				{
					// Full screen is requested on the view. The view's FullScreenOpened event then
					// hides the controller bar through vfsv_FullScreenOpened.
					vfsv.SetVideoFullScreen();
				}
				CheckContextMenuOfVideoSize(sender);
			}
		}

		/// <summary>
		/// 전체 화면으로 출력하기 활성화 상태
		/// </summary>
		public bool SetVideoFullScreenSizeCommand_CanExecuted()
		{
			if (Player.VideoViewVisibility == Visibility.Visible)
			{
				PluginHost.MainMenu.ShowMenuCommand(Kies.Locale.Resources.Res.MNU_View, Res.MNU_VideoScreenFullSize);
				return true;
			}
			else
			{
				PluginHost.MainMenu.HideMenuCommand(Kies.Locale.Resources.Res.MNU_View, Res.MNU_VideoScreenFullSize);
				return false;
			}			
		}

        private RelayCommand _SetShowHideSubtitleCommand;
		/// <summary>
		/// 자막 보이기/숨기기 정의
		/// </summary>
		public ICommand SetShowHideSubtitleCommand
		{
			get
			{
				if (_SetShowHideSubtitleCommand == null)
				{
					_SetShowHideSubtitleCommand = new RelayCommand(	(execute)		=> { SetShowHideSubtitleCommand_Executed(execute); },
																	(canexecute)	=> { return SetShowHideSubtitleCommand_CanExecute(); });
				}
				return _SetShowHideSubtitleCommand;
			}
		}

		/// <summary>
		/// 자막 보이기/숨기기 이벤트
		/// </summary>
		public void SetShowHideSubtitleCommand_Executed(object sender)
		{
			if (VideoFullScreenView != null)
			{
				Kies.Common.MediaPlay.Video.VideoFullScreenView vfsv = VideoFullScreenView as Kies.Common.MediaPlay.Video.VideoFullScreenView;
				if (vfsv != null)
				{
					vfsv.SetShowSubTitleToggle();
				}
			}
		}

		/// <summary>
		/// 자막 보이기/숨기기 활성화 여부
		/// </summary>
		public bool SetShowHideSubtitleCommand_CanExecute()
		{
			// With video visible, only the matching subtitle item is shown: Hide while subtitles
			// show, Show while they are hidden. Without video both are hidden and the command is
			// disabled.
			if (Player != null && Player.VideoViewVisibility == Visibility.Visible)
			{
				if (VideoFullScreenView != null)
				{
					Kies.Common.MediaPlay.Video.VideoFullScreenView vfsv = VideoFullScreenView as Kies.Common.MediaPlay.Video.VideoFullScreenView;
					if (vfsv != null)
					{
						if (vfsv.IsShowSubtitle())
						{
							PluginHost.MainMenu.ShowMenuCommand(Kies.Locale.Resources.Res.MNU_View, Res.MNU_HideSubtitles);
							PluginHost.MainMenu.HideMenuCommand(Kies.Locale.Resources.Res.MNU_View, Res.MNU_ShowSubtitles);
						}
						else
						{
							PluginHost.MainMenu.ShowMenuCommand(Kies.Locale.Resources.Res.MNU_View, Res.MNU_ShowSubtitles);
							PluginHost.MainMenu.HideMenuCommand(Kies.Locale.Resources.Res.MNU_View, Res.MNU_HideSubtitles);
						}
					}
				}
				return true;
			}
			PluginHost.MainMenu.HideMenuCommand(Kies.Locale.Resources.Res.MNU_View, Res.MNU_ShowSubtitles);
			PluginHost.MainMenu.HideMenuCommand(Kies.Locale.Resources.Res.MNU_View, Res.MNU_HideSubtitles);
			return false;
		}

        private RelayCommand _MuteChangedCommand;
		/// <summary>
		/// Mute 변경 정의
		/// </summary>
		public ICommand MuteChangedCommand
		{
			get
			{
				if (_MuteChangedCommand == null)
				{
					_MuteChangedCommand = new RelayCommand(	(execute)		=> { MuteChangedCommand_Executed(execute); },
															(canexecute)	=> { return MuteChangedCommand_CanExecuted; });
				}
				return _MuteChangedCommand;
			}
		}

		/// <summary>
		/// Mute 변경 이벤트
		/// </summary>
		public void MuteChangedCommand_Executed(object sender)
		{
			// This command only mutes when the volume has reached 0. It never unmutes.
			if (!IsMute && _VolumePosition == 0)
			{
				IsMute = true;
			}
		}

		/// <summary>
		/// Mute 변경 활성화 여부
		/// </summary>
		public bool MuteChangedCommand_CanExecuted
		{
			get
			{
				return true;
			}
		}

        private RelayCommand _FullScreenCommand;
		/// <summary>
		/// 전체 화면 버튼 정의
		/// </summary>
		public ICommand FullScreenCommand
		{
			get
			{
				if (_FullScreenCommand == null)
				{
					_FullScreenCommand = new RelayCommand(	(execute)		=> { FullScreenCommand_Execute(); },
															(canexecute)	=> { return true; });
				}
				return _FullScreenCommand;
			}
		}

		/// <summary>
		/// 전체 화면 버튼 이벤트
		/// </summary>
		public void FullScreenCommand_Execute()
		{
			// Full screen is entered only while the host's video area is visible. Otherwise the
			// click is ignored.
			if (VideoFullScreenView != null && PluginHost.Player.VideoViewVisibility == Visibility.Visible)
			{
				Kies.Common.MediaPlay.Video.VideoFullScreenView vfsv = VideoFullScreenView as Kies.Common.MediaPlay.Video.VideoFullScreenView;
				if (vfsv != null)
				{
					vfsv.SetVideoFullScreen();
				}
			}
		}

		/// <summary>
		/// 전체 화면 버튼 활성화 여부
		/// </summary>
		public bool FullScreenCommand_CanExecuted
		{
			get
			{
				// This value is raised as a notification from many handlers so that bindings
				// re-read it as video visibility changes.
				if (PluginHost.Player != null && PluginHost.Player.VideoViewVisibility == Visibility.Visible)
					return true;
				return false;
			}
		}

		/// <summary>
		/// MediaController visibility
		/// </summary>
		private System.Windows.Visibility _MCVisibility = System.Windows.Visibility.Collapsed;

		private double _MediaControllerHeight = 67;

		/// <summary>
		/// Player Button State
		/// </summary>
		private ButtonStates _ButtonState = ButtonStates.Stop;

		/// <summary>
		/// This property holds the main message that Player_Ended and Player_Closed clear from the
		/// player.
		/// </summary>
		private string LastDisplayedTitle
		{
			get;
			set;
		}

		/// <summary>
		/// IPluginHost
		/// </summary>
		private IPluginHost _PluginHost;
		/// <summary>
		/// IPluginHost
		/// </summary>
		public IPluginHost PluginHost
		{
			get
			{
				return _PluginHost;
			}
			set
			{
				if (_PluginHost != value)
				{
					_PluginHost = value;
					OnPropertyChanged("PluginHost");
				}
			}
		}

		/// <summary>
		/// MediaController visibility
		/// </summary>
		public System.Windows.Visibility MCVisibility
		{
			get
			{
				return _MCVisibility;
			}
			set
			{
				if (_MCVisibility != value)
				{
					_MCVisibility = value;
					OnPropertyChanged("MCVisibility");
				}
			}
		}

		/// <summary>
		/// MediaController height
		/// </summary>
		public double MediaControllerHeight
		{
			get
			{
				return _MediaControllerHeight;
			}
			set
			{
				if (_MediaControllerHeight != value)
				{
					_MediaControllerHeight = value;
					OnPropertyChanged("MediaControllerHeight");
				}
			}
		}

		/// <summary>
		/// use minimized player
		/// </summary>
		public bool IsMiniPlayerMode
		{
			get;
			set;
		}

		/// <summary>
		/// Check Play State : Stop
		/// </summary>
		private bool _isStopState;

		/// <summary>
		/// Check Play State : IsPlayed
		/// </summary>
		private bool _IsPlayed;
		
		/// <summary>
		/// Check Play State : IsPlayed
		/// </summary>
		public bool IsPlayed
		{
			get
			{
				return _IsPlayed;
			}
			set
			{
				// Only a real change runs the side effects. To change the flag without moving
				// ButtonState, callers write _IsPlayed and raise IsPlayed themselves.
				if (_IsPlayed != value)
				{
					_IsPlayed = value;

					// True always makes the button Play.
					if (_IsPlayed)
					{
						ButtonState = ButtonStates.Play;
					}
					else
					{
						// Going false from a Stop button marks a pending stop before the button
						// becomes Pause. For example, Stop then false gives _isStopState true and
						// a Pause button, so the next click closes the player.
						if (ButtonState == ButtonStates.Stop)
						{
							_isStopState = true;
						}
						ButtonState = ButtonStates.Pause;
					}

					OnPropertyChanged("IsPlayed");
                    OnPropertyChanged("FullScreenCommand_CanExecuted");
				}
			}
		}

		/// <summary>
		/// Changes player Button State.
		/// </summary>
		public ButtonStates ButtonState
		{
			get
			{
				return _ButtonState;
			}
			set
			{
				// The thumbnail icon is chosen after each change. On a supported platform the
				// buttons and icons must already exist, which the constructor ensures by creating
				// them before any code there sets ButtonState.
				if (_ButtonState != value)
				{
					_ButtonState = value;
					OnPropertyChanged("ButtonState");

					if (IsWindows7)
					{
						// && binds tighter than ||. With no pending stop, IsPlayed and a non-Stop
						// button, the pause icon shows. With no pending stop and not played, or a
						// pending stop, not played and Pause, the play icon shows. Every other
						// case, such as played with Stop, shows the stop icon.
						if (!_isStopState && IsPlayed && _ButtonState != ButtonStates.Stop)
						{
							ThumbnailToolbarPlayAndPasuseButton.Icon = ThumbnailToolbarButtonIcons[ButtonStates.Pause];
							ThumbnailToolbarPlayAndPasuseButton.Tooltip = "Pause";
						}
						else if (!_isStopState && !IsPlayed || _isStopState && !IsPlayed && _ButtonState == ButtonStates.Pause)
						{
							ThumbnailToolbarPlayAndPasuseButton.Icon = ThumbnailToolbarButtonIcons[ButtonStates.Play];
							ThumbnailToolbarPlayAndPasuseButton.Tooltip = "Play";
						}
						else
						{
							ThumbnailToolbarPlayAndPasuseButton.Icon = ThumbnailToolbarButtonIcons[ButtonStates.Stop];
							ThumbnailToolbarPlayAndPasuseButton.Tooltip = "Stop";
						}			
					}
				}
			}
		}

		/// <summary>
		/// Player.CurrentPlayState  Binding 을 위한 변수.
		/// In Window Media Player 구현 로직상 변경되는 부분이 있을지 몰라 추가 해놓음.
		/// </summary>
		public Kies.Interface.Multimedia.PlayStates PlayState
		{
			get
			{
				// The state is read live from the player on each get. Handlers raise PlayState so
				// that bindings pull the fresh value.
				return Player.CurrentPlayState;
			}
		}

		private bool _IsEQMode = true;
		/// <summary>
		/// 이퀄라이저 상태
		/// </summary>
		public bool IsEQMode
		{
			get
			{
				return _IsEQMode;
			}
			set
			{
				if (_IsEQMode != value)
				{
					_IsEQMode = value;
					OnPropertyChanged("IsEQMode");
				}
			}
		}
		
		/// <summary>
		/// 반복 모드 상태 변수
		/// </summary>
		private RepeatStates _RepeatState;
		/// <summary>
		/// 반복 모드 상태 변수
		/// </summary>
		public RepeatStates RepeatState
		{
			get
			{
				return _RepeatState;
			}
			set
			{
				if (_RepeatState != value)
				{
					_RepeatState = value;
					OnPropertyChanged("RepeatState");
				}
			}
		}

        public void CheckContextMenuOfVideoSize(object Parameter)
        {
            // The five items are looked up each call, and a missing item makes the next line
            // throw. Any exception, including a parameter that is not a
            // VideoScreenSizeContextType, is caught and ignored.
            try
            {
                MenuItem viewOriginalSizeMenuItem = PluginHost.MainMenu.GetCategorySubMenu(Kies.Locale.Resources.Res.MNU_View, Res.MNU_ViewOriginalSize);
                MenuItem viewScreenSizeMenuItem = PluginHost.MainMenu.GetCategorySubMenu(Kies.Locale.Resources.Res.MNU_View, Res.MNU_ViewScreenSize);

                MenuItem originalSizeMenuItem = PluginHost.MainMenu.GetCategorySubMenu(Kies.Locale.Resources.Res.MNU_View, Res.MNU_VideoScreenRealSize);
                MenuItem screenSizeMenuItem = PluginHost.MainMenu.GetCategorySubMenu(Kies.Locale.Resources.Res.MNU_View, Res.MNU_SetWindow);
                MenuItem fullScreenSizeMenuItem = PluginHost.MainMenu.GetCategorySubMenu(Kies.Locale.Resources.Res.MNU_View, Res.MNU_VideoScreenFullSize);

                // Every size item is unchecked first so that at most one ends up checked.
                viewOriginalSizeMenuItem.IsChecked = false;
                viewScreenSizeMenuItem.IsChecked = false;
                originalSizeMenuItem.IsChecked = false;
                screenSizeMenuItem.IsChecked = false;
                fullScreenSizeMenuItem.IsChecked = false;

                switch ((VideoScreenSizeContextType)Parameter)
                {
                    case VideoScreenSizeContextType.MainOriginalSize:
                        viewOriginalSizeMenuItem.IsChecked = true;
                        break;
                    case VideoScreenSizeContextType.MainScreenSize:
                        viewScreenSizeMenuItem.IsChecked = true;
                        break;
                    case VideoScreenSizeContextType.OriginalSize:
                        originalSizeMenuItem.IsChecked = true;
                        break;
                    case VideoScreenSizeContextType.ScreenSize:
                        screenSizeMenuItem.IsChecked = true;
                        break;
                    case VideoScreenSizeContextType.FullScreen:
                        fullScreenSizeMenuItem.IsChecked = true;
                        break;
                }
            }
            catch
            {

            }
        }

		/// <summary>
		/// 0.4.1에 추가된 View Mneu 항목 
		/// </summary>
		public void InitMainMenu()
		{
            // Both subtitle items share one toggle command. Its CanExecute decides which of the
            // two is visible.
            PluginHost.MainMenu.SetMenuCommand(Kies.Locale.Resources.Res.MNU_View, Res.MNU_ShowSubtitles, SetShowHideSubtitleCommand);
            PluginHost.MainMenu.SetMenuCommand(Kies.Locale.Resources.Res.MNU_View, Res.MNU_HideSubtitles, SetShowHideSubtitleCommand);
            
            // The size items are made checkable and carry their enum value as parameter, which the
            // Execute methods hand on to CheckContextMenuOfVideoSize.
            MenuItem originalSizeMenuItem = PluginHost.MainMenu.GetCategorySubMenu(Kies.Locale.Resources.Res.MNU_View, Res.MNU_VideoScreenRealSize);
            if (originalSizeMenuItem != null)
            {
                originalSizeMenuItem.IsCheckable = true;
                originalSizeMenuItem.Command = SetVideoOriginalSizeCommand;
                originalSizeMenuItem.CommandParameter = VideoScreenSizeContextType.OriginalSize;
            }

            MenuItem screenSizeMenuItem = PluginHost.MainMenu.GetCategorySubMenu(Kies.Locale.Resources.Res.MNU_View, Res.MNU_SetWindow);
            if (screenSizeMenuItem != null)
            {
                screenSizeMenuItem.IsCheckable = true;
                // The screen-size item starts checked as the default mode.
                screenSizeMenuItem.IsChecked = true;
                screenSizeMenuItem.Command = SetVideoScreenSizeCommand;
                screenSizeMenuItem.CommandParameter = VideoScreenSizeContextType.ScreenSize;
            }

            MenuItem fullScreenSizeMenuItem = PluginHost.MainMenu.GetCategorySubMenu(Kies.Locale.Resources.Res.MNU_View, Res.MNU_VideoScreenFullSize);
            if (fullScreenSizeMenuItem != null)
            {
                fullScreenSizeMenuItem.IsCheckable = true;
                fullScreenSizeMenuItem.Command = SetVideoFullScreenSizeCommand;
                fullScreenSizeMenuItem.CommandParameter = VideoScreenSizeContextType.FullScreen;

            }

		}

		/// <summary>
		/// Check Player Mute State.
		/// </summary>
		private bool _IsMute = Settings.Default.IsVolumeMute;

		/// <summary>
		/// Get Or set player's mute state.
		/// </summary>		
		public bool IsMute
		{
			get
			{
				return _IsMute;
			}
			set
			{
				// _IsMute is changed before the volume is touched. The nested VolumePosition and
				// Player.IsMute updates then see the new state and do not call back into this
				// setter.
				if (_IsMute != value)
				{
                   
					if (!_IsMute)
					{
						_IsMute = true;

                        // _IsMute is already true here, so the VolumePosition getter returns the
                        // cached value without reading the player. For example, 0.4 is saved into
                        // _prevVolume. A volume of 0 keeps the older saved value, 0.1 at first.
                        if (VolumePosition > 0)
                        {
                            _prevVolume = VolumePosition;
                        }

						// With _IsMute already true, this line assigns _prevVolume. The
						// VolumePosition assignment that follows sets the player to 0.
						Player.Volume = !_IsMute ? 0 : _prevVolume;
						VolumePosition = 0;

						if (!Player.IsMute)
						{
							Player.IsMute = true;
						}
					}
					else
					{
						// On unmute the saved level comes back, for example 0.4. The
						// VolumePosition setter sees a non-zero value with IsMute already false,
						// so it just applies it.
						_IsMute = false;

						VolumePosition = _prevVolume;
						Player.Volume = VolumePosition;

						if (Player.IsMute)
						{
							Player.IsMute = false;
						}
					}

					OnPropertyChanged("IsMute");
				}
			}
		}

		/// <summary>
		/// Mute 되기 전의 Volume 값.
		/// </summary>
		private double _prevVolume = 0.1;

		/// <summary>
		/// A player-reported mute becomes the view model's state and is also saved in Settings.
		/// </summary>
		private void SetMute(bool flag)
		{
			IsMute = flag;
					
			Settings.Default.IsVolumeMute = flag;
			try
			{	// Media Player Mute 상태를 Reg에 저장
				// A failed save is logged and ignored, so the mute state still changes in memory.
				Settings.Default.Save();
			}
			catch (Exception e)
			{
				KiesLogger.Log(e.ToString());
			}
		}

		/// <summary>
		/// volume mute의 현재 volume 값을 저장해두는 변수
		/// </summary>
		private double vilumTemp;

        private RelayCommand _VolumMuteEvent;
		/// <summary>
		/// Mute 버튼 정의
		/// </summary>
		public ICommand VolumMuteEvent
		{
			get
			{
				if (_VolumMuteEvent == null)
				{
					_VolumMuteEvent = new RelayCommand(	(execute)		=> { VolumMuteEvent_Executed(execute); },
														(canexecute)	=> { return true; });
				}
				return _VolumMuteEvent;

			}
		}

		/// <summary>
		/// Mute 버튼 이벤트
		/// </summary>
		/// <param name="sender"></param>
		public void VolumMuteEvent_Executed(object sender)
		{		
			// Unmuting restores the volume saved at the last mute, vilumTemp, through
			// VolumePosition. A non-zero value clears IsMute on the way, and a saved 0 lets the
			// IsMute setter restore _prevVolume.
			if (IsMute)
			{
				VolumePosition = vilumTemp;
				IsMute = false;
			}
			else
			{
				// The player's real volume is saved before muting. Setting VolumePosition to 0
				// already mutes through its setter, so the assignment after it finds nothing to
				// change.
				vilumTemp = Player.Volume;
				VolumePosition = 0;
				IsMute = true;
			}
		}
		
		/// <summary>
		/// 현재 음악 Play 위치 값을 받아 저장하는 변수
		/// </summary>
		private double _PlayingPosition = 0;
		/// <summary>
		/// 현재 음악 Play 위치 값을 받아 저장하는 변수
		/// </summary>
		public double PlayingPosition
		{
			get
			{
				return _PlayingPosition;
			}
			set
			{
				// Only a real change updates the video view's progress bar and, during a drag over
				// a playing item, the time text. For example, dragging to 125 s shows 02:05.
				if (_PlayingPosition != value)
				{
					_PlayingPosition = value;
					if(PluginHost.Player.VideoViewVisibility == System.Windows.Visibility.Visible)
					{
						Kies.Common.MediaPlay.Video.VideoFullScreenView vfsv = VideoFullScreenView as Kies.Common.MediaPlay.Video.VideoFullScreenView;
						if(vfsv != null)
							vfsv.UpdateProgress(value);
					}

					// Updating the time text during a drag lets the user see the target time
					// before releasing, while ticks are kept out by IsDraggingThumb.
					if (IsDraggingThumb && Player.IsPlaying)				
					{	// Player가 Seek 중일 때에도 Media Controller에 시간을 표기
						CurrentPlayTime = GetPlayTimeString(TimeSpan.FromSeconds(_PlayingPosition));						
					}				
				}
				// The notification is raised even when the value is unchanged, so bindings re-read
				// the position after every assignment.
				OnPropertyChanged("PlayingPosition");
			}
		}

		/// <summary>
		/// 현재 음악 Play 최대 위치 값을 받아 저장하는 변수
		/// </summary>
		private double _PlayMaximumPosition = 100.0;
		/// <summary>
		/// 현재 음악 Play 최대 위치 값을 받아 저장하는 변수
		/// </summary>
		public double PlayMaximumPosition
		{
			get
			{
				return _PlayMaximumPosition;
			}
			set
			{
				if (_PlayMaximumPosition != value)
				{
					_PlayMaximumPosition = value;
					OnPropertyChanged("PlayMaximumPosition");
				}
			}
		}

		/// <summary>
		/// 현재 음악 Play 타이틀 표시용
		/// </summary>
		private string _Title = string.Empty;
		/// <summary>
		/// 현재 음악 Play 타이틀 표시용
		/// </summary>
		public string Title
		{
			get
			{
				return _Title;
			}
			set
			{
				if (_Title != value)
				{
					_Title = value;
					OnPropertyChanged("Title");
				}
			}
		}

		/// <summary>
		/// 현재 음악 Play 시간 표시용
		/// </summary>
		private string _CurrentPlayTime = "";
		/// <summary>
		/// 현재 음악 Play 시간 표시용
		/// </summary>
		public string CurrentPlayTime
		{
			get
			{
				return _CurrentPlayTime;
			}
			set
			{
				if (_CurrentPlayTime != value)
				{
					_CurrentPlayTime = value;
					OnPropertyChanged("CurrentPlayTime");
				}
			}
		}

		/// <summary>
		/// 현재 음악 Play 전체 시간 표시용
		/// </summary>
		private string _TotalPlayTime = "";
		/// <summary>
		/// 현재 음악 Play 전체 시간 표시용
		/// </summary>
		public string TotalPlayTime
		{
			get
			{
				return _TotalPlayTime;
			}
			set
			{
				if (_TotalPlayTime != value)
				{
					_TotalPlayTime = value;
					OnPropertyChanged("TotalPlayTime");
				}
			}
		}

		/// <summary>
		/// 볼륨 크기를 저장하는 변수
		/// </summary>
		private double _VolumePosition = 0.5;		
		/// <summary>
		/// Volume Indicate : 상대적인 음악 출력 크기를 설정함(바인딩용)
		/// 현재로는 Md File에만 적용되는 것 같고, 다른 File에는 Media Player에 의해
		/// 강제로 On Volume Control로 setting됨
		/// </summary>
		public double VolumePosition
		{
			get
			{
				// wmp SLD plugin 실행 중 위치 변경 시 볼륨 0.1로 변경, 어쩔 수 없이 문제되는 현상임
				// Application의 문제가 아니라 SLD Device로 mp3 복사 시 Playing 재생목록이 Create되면서 
				// 발생되는 문제로, Application 코드 수정 방법은 없음
				if (Player.Source != null &&
					IsMute == false)
				{
					// While a source is loaded and not muted, the getter re-reads the player's
					// actual volume and caches it. Changes made elsewhere show up on the next
					// read.
					_VolumePosition = Player.Volume;
				}

				return _VolumePosition;
			}
			set
			{
				// The value goes straight to the player before any mute logic runs.
				_VolumePosition = value;

				Player.Volume = value;

				// Dragging to 0 while unmuted mutes. The IsMute setter saves the previous level,
				// reading the player's volume, which is now 0, so the older saved value is kept.
				if (_VolumePosition == 0 && IsMute == false)
				{
					IsMute = true;
				}
				else if (_VolumePosition != 0 && IsMute == true)
				{
					// Leaving 0 while muted unmutes first. That restores _prevVolume, so the
					// requested value is applied again afterwards. For example, with 0.3 saved and
					// 0.6 requested, the volume ends at 0.6.
					IsMute = false;
					_VolumePosition = value;
					Player.Volume = value;
				}

				OnPropertyChanged("VolumePosition");
			}
		}

		/// <summary>
		/// Stream의 Volume변경시 Media Controller에 Update 시킴.
		/// </summary>
		/// <param name="newVolume"></param>
		private void UpdateVolume(double newVolume)
		{
			// An update equal to the player's current volume does nothing, so values already in
			// place cause no further work.
			if(Player.Volume != newVolume)
			{
				if (!IsMute)
				{
					_VolumePosition = newVolume;
				}
				else if (newVolume != 0)
				{
					// Unmuting below puts back _prevVolume, so it takes the new volume.
					_VolumePosition = _prevVolume = newVolume;
				}

				Player.Volume = newVolume;
				OnPropertyChanged("VolumePosition");

				// The mute flag follows the result: 0 mutes, and any other level unmutes. While
				// muted, a 0 leaves _VolumePosition alone, but muting still stands.
				if (_VolumePosition == 0)
				{
					IsMute = true;
				}
				else
				{
					IsMute = false;
				}
			}
		}

		/// <summary>
		/// Volume 버튼이 눌렸는지 체크
		/// </summary>
		private bool _VolumeButtonIsChecked = false;
		/// <summary>
		/// Volume 버튼이 눌렸는지 체크
		/// </summary>
		public bool VolumeButtonIsChecked
		{
			get
			{
				return _VolumeButtonIsChecked;
			}
			set
			{
				if (_VolumeButtonIsChecked != value)
				{
					_VolumeButtonIsChecked = value;
					OnPropertyChanged("VolumeButtonIsChecked");
				}
			}
		}

		/// <summary>
		/// 재생 모드에 따른 비디오 보여줄 창 Visibility
		/// </summary>
		private System.Windows.Visibility _VideoPlayModeViewVisibility = System.Windows.Visibility.Collapsed;
		/// <summary>
		/// 재생 모드에 따른 비디오를 보여줄 창 Visibility
		/// </summary>
		public System.Windows.Visibility VideoPlayModeViewVisibility
		{
			get
			{
				return _VideoPlayModeViewVisibility;
			}
			set
			{
				if (_VideoPlayModeViewVisibility != value)
				{					
					_VideoPlayModeViewVisibility = value;
					OnPropertyChanged("VideoPlayModeViewVisibility");
				}
			}
		}

		/// <summary>
		/// 비디오 재생 화면
		/// </summary>
		private System.Windows.FrameworkElement _VideoFullScreenView;
		/// <summary>
		/// VideoFullScreenView 비디오 재생 화면
		/// </summary>
		public System.Windows.FrameworkElement VideoFullScreenView
		{
			get
			{
				return _VideoFullScreenView;
			}
			set
			{
				if (_VideoFullScreenView != value)
				{
					// The view is set once in the constructor. PluginHost must already be set,
					// because it is handed to the view here.
					_VideoFullScreenView = value;
					Kies.Common.MediaPlay.Video.VideoFullScreenView vfsv = VideoFullScreenView as Kies.Common.MediaPlay.Video.VideoFullScreenView;
					if(vfsv != null)
					{
						// The full-screen previous and next buttons call this view model's own
						// methods, so they follow the same path, including the close for the music
						// adaptor.
						vfsv.SetPluginHost(PluginHost);
						vfsv.SetFullScreenPrevCommand(new Common.MediaPlay.Video.VideoFullScreenView._PrevCommand_Execute(PreviousCommand_Execute));
						vfsv.SetFullScreenNextCommand(new Common.MediaPlay.Video.VideoFullScreenView._NextCommand_Execute(NextCommand_Execute));
					}
					OnPropertyChanged("VideoFullScreenView");
				}
			}
		}

		private IVideoPlayerUI _VideoPlayScreen;

		/// <summary>
		/// 현재 재생되고 있는 앨범 자켓이미지를 보여줌
		/// </summary>
		public BitmapImage Image
		{
			get
			{
                // No play list means no cover image.
                if (Player.PlayListProvider == null) return null;
				return Player.PlayListProvider.Image;
			}
		}

		/// <summary>
		/// 현재 Plugin의 이름을 반호나.
		/// PlayerControlFramework 인터페이스를 상속받을 경우 current plugin이 존재하지 않으면 에러 발생하므로 try catch 처리
		/// </summary>
		public string CurrenPluginName
		{
			get
			{
				// Any exception on this path, such as a null current plugin, gives an empty name
				// instead.
				try
				{
					return PluginHost.PluginTree.CurrentPlugin.PluginName;
				}
				catch
				{
					return "";
				}
			}
		}

		/// <summary>
		/// 상위 Plugin의 이름을 저장하는 변수
		/// </summary>
		private string _CurrentPlayPluginName;
		/// <summary>
		/// This property is set to CurrenPluginName when playback ends, stops or starts.
		/// </summary>
		public string CurrentPlayPluginName
		{
			get
			{
				return _CurrentPlayPluginName;
			}
			set
			{
				if (_CurrentPlayPluginName != value)
				{
					_CurrentPlayPluginName = value;
					OnPropertyChanged("CurrentPlayPluginName");
				}
			}
		}
		
		#region Window7 ThumbnailToolbar 처리
		/// <summary>
		/// The three thumbnail buttons stay null until InitializeThumbnailToolbarButtons creates
		/// them. All code that touches them is behind IsWindows7.
		/// </summary>
		private ThumbnailToolBarButton ThumbnailToolbarPreviousButton
		{
			get;
			set;
		}

		private ThumbnailToolBarButton ThumbnailToolbarPlayAndPasuseButton
		{
			get;
			set;
		}

		private ThumbnailToolBarButton ThumbnailToolbarNextButton
		{
			get;
			set;
		}

		/// <summary>
		/// The icons are keyed by ButtonStates. Dictionary.Add throws on a duplicate key, so
		/// InitializeThumbnailToolbarButtons must run only once per instance.
		/// </summary>
		private Dictionary<ButtonStates, System.Drawing.Icon> ThumbnailToolbarButtonIcons = new Dictionary<ButtonStates,System.Drawing.Icon>();

		/// <summary>
		/// OS가 Windows7인지 판단
		/// </summary>
		private bool IsWindows7
		{
			get
			{
				// This is true exactly when TaskbarManager reports the taskbar API as supported on
				// this system.
				if (TaskbarManager.IsPlatformSupported)
				{
					// MicroSoft Window7 SDK
					return true;
				}

				return false;
			}
		}

		/// <summary>
		/// Window7 Thumbnail Toolbar 버튼 초기화
		/// </summary>
		private void InitializeThumbnailToolbarButtons()
		{
			// Each icon loads from an application resource. Any failure falls back to the system
			// WinLogo icon, so every button gets some icon.
			System.Drawing.Icon pauseIcon = null;
			try
			{
				System.Uri iconUri = new Uri("pack://application:,,,/Kies.Theme;component/Icons/media_player_pause_normal.ico", UriKind.RelativeOrAbsolute);
				System.IO.Stream iconStream = Application.GetResourceStream(iconUri).Stream;
				pauseIcon = new System.Drawing.Icon(iconStream);
			}
			catch (Exception)
			{
				pauseIcon = System.Drawing.SystemIcons.WinLogo;
			}

			System.Drawing.Icon playIcon = null;
			try
			{
				System.Uri iconUri = new Uri("pack://application:,,,/Kies.Theme;component/Icons/media_player_play_normal.ico", UriKind.RelativeOrAbsolute);
				System.IO.Stream iconStream = Application.GetResourceStream(iconUri).Stream;
				playIcon = new System.Drawing.Icon(iconStream);
			}
			catch (Exception)
			{
				playIcon = System.Drawing.SystemIcons.WinLogo;
			}

			System.Drawing.Icon stopIcon = null;
			try
			{
				System.Uri iconUri = new Uri("pack://application:,,,/Kies.Theme;component/Icons/media_player_stop_normal.ico", UriKind.RelativeOrAbsolute);
				System.IO.Stream iconStream = Application.GetResourceStream(iconUri).Stream;
				stopIcon = new System.Drawing.Icon(iconStream);
			}
			catch (Exception)
			{
				stopIcon = System.Drawing.SystemIcons.WinLogo;
			}

			// The three play-button roles get their icons here, and the ButtonState setter looks
			// them up by key.
			ThumbnailToolbarButtonIcons.Add(ButtonStates.Pause, pauseIcon);
			ThumbnailToolbarButtonIcons.Add(ButtonStates.Play, playIcon);
			ThumbnailToolbarButtonIcons.Add(ButtonStates.Stop, stopIcon);
			
			// The buttons are built only when none exists yet. They start disabled and are enabled
			// later by the CanExecute queries and UpdateButtonsIsEnabled.
			if(ThumbnailToolbarPreviousButton == null && 
				ThumbnailToolbarPlayAndPasuseButton == null &&
				ThumbnailToolbarNextButton == null)
			{
				System.Drawing.Icon prevIcon = null;
				try
				{
					System.Uri iconUri = new Uri("pack://application:,,,/Kies.Theme;component/Icons/media_player_prev_normal.ico", UriKind.RelativeOrAbsolute);
					System.IO.Stream iconStream = Application.GetResourceStream(iconUri).Stream;
					prevIcon = new System.Drawing.Icon(iconStream);
				}
				catch (Exception)
				{
					prevIcon = System.Drawing.SystemIcons.WinLogo;
				}

				if (prevIcon != null)
				{
					ThumbnailToolbarPreviousButton = new ThumbnailToolBarButton(prevIcon, "Previous");
					ThumbnailToolbarPreviousButton.Enabled = false;
					ThumbnailToolbarPreviousButton.Click += ThumbnailToolbarPreviousButton_Click;				
				}

				// The middle button starts with the play icon from the dictionary. The ButtonState
				// setter swaps its icon and tooltip later.
				System.Drawing.Icon playAndPauseIcon = ThumbnailToolbarButtonIcons[ButtonStates.Play];
				if (playAndPauseIcon != null)
				{
					ThumbnailToolbarPlayAndPasuseButton = new ThumbnailToolBarButton(playAndPauseIcon, "Pause");
					ThumbnailToolbarPlayAndPasuseButton.Enabled = false;
					ThumbnailToolbarPlayAndPasuseButton.Click += ThumbnailToolbarPlayAndPasuseButton_Click;
				}

				System.Drawing.Icon nextIcon = null;
				try
				{
					System.Uri iconUri = new Uri("pack://application:,,,/Kies.Theme;component/Icons/media_player_next_normal.ico", UriKind.RelativeOrAbsolute);
					System.IO.Stream iconStream = Application.GetResourceStream(iconUri).Stream;
					nextIcon = new System.Drawing.Icon(iconStream);
				}
				catch (Exception)
				{
					nextIcon = System.Drawing.SystemIcons.WinLogo;
				}

				if (nextIcon != null)
				{
					ThumbnailToolbarNextButton = new ThumbnailToolBarButton(nextIcon, "Next");
					ThumbnailToolbarNextButton.Enabled = false;
					ThumbnailToolbarNextButton.Click += ThumbnailToolbarNextButton_Click;				
				}


				// The buttons are attached to the main window's handle. Without a main window yet,
				// they exist but are never shown on the taskbar.
				if (Application.Current != null && Application.Current.MainWindow != null)
					TaskbarManager.Instance.ThumbnailToolBars.AddButtons(new WindowInteropHelper(Application.Current.MainWindow).Handle, ThumbnailToolbarPreviousButton, ThumbnailToolbarPlayAndPasuseButton, ThumbnailToolbarNextButton);				
			}
		}

		void ThumbnailToolbarNextButton_Click(object sender, ThumbnailButtonClickedEventArgs e)
		{
			NextCommand_Execute();
			UpdateButtonsIsEnabled();
		}

		void ThumbnailToolbarPlayAndPasuseButton_Click(object sender, ThumbnailButtonClickedEventArgs e)
		{
			// With a source present, IsPlayed is flipped first so that
			// PlayButtonClickedCommand_Execute reads the requested state. The null sender skips
			// all toggle-button handling there.
			if (Player.Source != null)
			{
				IsPlayed = !IsPlayed;
			}

			// After each thumbnail click, the enabled state of all three buttons is recomputed
			// from the commands.
			PlayButtonClickedCommand_Execute(null);
			UpdateButtonsIsEnabled();
		}

		void ThumbnailToolbarPreviousButton_Click(object sender, ThumbnailButtonClickedEventArgs e)
		{
			PreviousCommand_Execute();
			UpdateButtonsIsEnabled();
		}

		private void UpdateButtonsIsEnabled()
		{
			// While the bar is visible, the CanExecute members decide each button's state. A
			// hidden bar disables all three.
			if (MCVisibility == System.Windows.Visibility.Visible)
			{
				ThumbnailToolbarPreviousButton.Enabled = PreviousCommand_CanExecute;
				ThumbnailToolbarPlayAndPasuseButton.Enabled = PlayButtonClickedCommand_CanExecute();
				ThumbnailToolbarNextButton.Enabled = NextCommand_CanExecute;

				// A minimized main window is restored to Normal when the current adaptor is the
				// video one, so the video area appears again after a thumbnail click.
				if (Application.Current.MainWindow.WindowState == WindowState.Minimized && Player.CurrentPlayControl != null && 
					Player.CurrentPlayControl.ToString() == "Kies.Common.MediaPlay.Video.VideoPlayerAdaptor")
				{
					Application.Current.MainWindow.WindowState = WindowState.Normal;
				}
			}
			else
			{
				ThumbnailToolbarPreviousButton.Enabled = false;
				ThumbnailToolbarPlayAndPasuseButton.Enabled = false;
				ThumbnailToolbarNextButton.Enabled = false;
			}		
		}

		#endregion Window7 ThumbnailToolbar 처리
		/// <summary>
		/// Player의 반복 상태가 바뀔 시 호출
		/// </summary>
		/// <param name="obj"></param>
		/// <param name="repeatType"></param>
		private void Player_RepeatTypeChanged(IPlayerControl obj, RepeatTypeEnum repeatType)
		{
			// Only one case is reconciled: AllRepeat falls back to NoRepeat when the player
			// reports None. Other repeat changes from the player leave RepeatState as it is.
			if (RepeatState == RepeatStates.AllRepeat &&
				repeatType == RepeatTypeEnum.None)
			{
				RepeatState = RepeatStates.NoRepeat;
			}
		}
	}
}
