using System;
using System.Windows;
using System.Windows.Media.Imaging;
using Kies.Interface.Framework;

namespace Kies.Interface.Multimedia.MediaPlay
{
    public enum RepeatTypeEnum
    {
        None,
        One,
        All
    }

    public enum PlayOrderTypeEnum
    {
        Normal,
        Random
    }

    public enum VideoScreenSizeType
    {
        Original,
        Screen,
        HalfSize,
        DoubleSize
    }

    /// <summary>
    /// What plays one media item: its position and length, and its volume.
    /// </summary>
    public interface IMediaPlayControl
    {
        TimeSpan Current { get; }

        TimeSpan Total { get; }

        double Volume { get; set; }
    }

    /// <summary>
    /// The play list a plugin gives the player: the items' sources by index.
    /// </summary>
    public interface IPlayListControl
    {
        int CurrentIndex { get; set; }

        int LastIndex { get; }

        int Total { get; }

        BitmapImage Image { get; }

        string GetSource(int index);
    }

    /// <summary>
    /// The player bar's player.
    /// </summary>
    public interface IPlayerControl
    {
        event Action<IMediaPlayControl> Played;

        event Action<IMediaPlayControl> Paused;

        event Action<IMediaPlayControl> Stopped;

        event Action<IMediaPlayControl> Ended;

        event Action<IMediaPlayControl> Closed;

        event Action<IMediaPlayControl, Exception> Failed;

        event Action<IPlayerControl, string> DisplayMessageMainChanged;

        event Action<IPlayerControl, string> DisplayMessageSubChanged;

        event Action<IPlayerControl, bool> MuteStatusChanged;

        event Action<IPlayerControl, RepeatTypeEnum> RepeatTypeChanged;

        event Action<IPlayListControl, string> NextItemPlayed;

        event Action<IPlayListControl, string> PrevItemPlayed;

        event Action<IPlayListControl, int, string> SpecificItemPlayed;

        event Action<IPlayListControl, string> CurrentItemPlayed;

        event Action<IPlayListControl> PlayListProviderChanged;

        string Source { get; set; }

        IPlugin OwnerPlugin { get; set; }

        IPlayListControl PlayListProvider { get; set; }

        IMediaPlayControl CurrentPlayControl { get; }

        PlayStates CurrentPlayState { get; }

        bool IsPlaying { get; }

        TimeSpan Current { get; }

        double Volume { get; set; }

        bool IsMute { get; set; }

        RepeatTypeEnum RepeatType { get; set; }

        PlayOrderTypeEnum PlayOrderType { get; set; }

        string DisplayMessageMain { get; set; }

        bool IsEnablePrevButton { get; set; }

        bool IsEnableNextButton { get; set; }

        bool EnablePlayPauseButton { get; set; }

        bool IsEnableRepeatButton { get; set; }

        bool IsEnablePlayTypeButton { get; set; }

        FrameworkElement VideoScreenView { get; set; }

        Visibility VideoViewVisibility { get; set; }

        void Play();

        void Pause();

        void Stop();

        void Close();

        void Seek(TimeSpan position);

        void PlayNext();

        void PlayPrev();

        bool IsNextPlayItem();

        void ResetMediaPlayControl();
    }

    /// <summary>
    /// Plays media items on the UI thread for the player control.
    /// </summary>
    public interface IPlayManager
    {
    }

    /// <summary>
    /// The video view of the player.
    /// </summary>
    public interface IVideoPlayerUI
    {
    }

    public interface IVideoPlayerUISupport
    {
        IVideoPlayerUI VideoFullScreenView { get; }
    }
}
