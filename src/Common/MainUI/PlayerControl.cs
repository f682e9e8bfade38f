using System;
using System.Windows;
using Kies.Interface.Framework;
using Kies.Interface.Multimedia;
using Kies.Interface.Multimedia.MediaPlay;

namespace Kies.Common.MainUI
{
    /// <summary>
    /// The player bar's player, over the play manager.
    /// </summary>
    public class PlayerControl : IPlayerControl, IVideoPlayerUISupport
    {
        private readonly IPlayManager _playManager;

        public PlayerControl(IPlayManager playManager)
        {
            _playManager = playManager;
        }

        public event Action<IMediaPlayControl> Played;
        public event Action<IMediaPlayControl> Paused;
        public event Action<IMediaPlayControl> Stopped;
        public event Action<IMediaPlayControl> Ended;
        public event Action<IMediaPlayControl> Closed;
        public event Action<IMediaPlayControl, Exception> Failed;
        public event Action<IPlayerControl, string> DisplayMessageMainChanged;
        public event Action<IPlayerControl, string> DisplayMessageSubChanged;
        public event Action<IPlayerControl, bool> MuteStatusChanged;
        public event Action<IPlayerControl, RepeatTypeEnum> RepeatTypeChanged;
        public event Action<IPlayListControl, string> NextItemPlayed;
        public event Action<IPlayListControl, string> PrevItemPlayed;
        public event Action<IPlayListControl, int, string> SpecificItemPlayed;
        public event Action<IPlayListControl, string> CurrentItemPlayed;
        public event Action<IPlayListControl> PlayListProviderChanged;
        public event Action<IMediaPlayControl, double> VolumeChanged;
        public event Action<IMediaPlayControl> ProgressUpdated;

        public string Source { get; set; }
        public IPlugin OwnerPlugin { get; set; }
        public IPlayListControl PlayListProvider { get; set; }
        public IMediaPlayControl CurrentPlayControl { get; private set; }
        public PlayStates CurrentPlayState { get; private set; }
        public bool IsPlaying { get; private set; }
        public TimeSpan Current { get; private set; }
        public double Volume { get; set; }
        public bool IsMute { get; set; }
        public RepeatTypeEnum RepeatType { get; set; }
        public PlayOrderTypeEnum PlayOrderType { get; set; }
        public string DisplayMessageMain { get; set; }
        public bool IsEnablePrevButton { get; set; }
        public bool IsEnableNextButton { get; set; }
        public bool EnablePlayPauseButton { get; set; }
        public bool IsEnableRepeatButton { get; set; }
        public bool IsEnablePlayTypeButton { get; set; }
        public FrameworkElement VideoScreenView { get; set; }
        public Visibility VideoViewVisibility { get; set; }
        public IVideoPlayerUI VideoFullScreenView { get; private set; }

        public void Play() { throw new NotImplementedException(); }
        public void Pause() { throw new NotImplementedException(); }
        public void Stop() { throw new NotImplementedException(); }
        public void Close() { throw new NotImplementedException(); }
        public void Seek(TimeSpan position) { throw new NotImplementedException(); }
        public void PlayNext() { throw new NotImplementedException(); }
        public void PlayPrev() { throw new NotImplementedException(); }
        public bool IsNextPlayItem() { throw new NotImplementedException(); }
        public void ResetMediaPlayControl() { throw new NotImplementedException(); }
        public void InvokePlayButtonEvent() { throw new NotImplementedException(); }
    }
}
