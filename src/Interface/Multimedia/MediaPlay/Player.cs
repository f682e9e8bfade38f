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
    /// What plays one media item: its position and length, its volume and mute.
    /// </summary>
    public interface IMediaPlayControl
    {
        TimeSpan Current { get; }

        TimeSpan Total { get; }

        double Volume { get; set; }

        /// <summary>
        /// Silences the item without changing its volume.
        /// </summary>
        bool IsMute { get; set; }
    }

    /// <summary>
    /// The play list a plugin gives the player: its items' files by index, and the item the player
    /// is on. The player moves CurrentIndex as items end and next/previous are pressed.
    /// </summary>
    public interface IPlayListControl
    {
        int CurrentIndex { get; set; }

        /// <summary>
        /// The index of the list's last item (Total - 1).
        /// </summary>
        int LastIndex { get; }

        int Total { get; }

        /// <summary>
        /// The cover of the current item, or null.
        /// </summary>
        BitmapImage Image { get; }

        /// <summary>
        /// The file of the item at index.
        /// </summary>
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

        /// <summary>
        /// Raised when the bar's play button is pressed with nothing loaded, so the plugin that owns
        /// the bar can give the player its play list (Play follows).
        /// </summary>
        event Action<IPlayerControl> PlayButtonClicked;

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

        string DisplayMessageSub { get; set; }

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

        /// <summary>
        /// Plays the play list's item at index.
        /// </summary>
        void PlaySpecificItem(int index);

        bool IsNextPlayItem();

        void ResetMediaPlayControl();
    }

    /// <summary>
    /// Plays media files on the UI thread for the player control, one at a time.
    /// </summary>
    public interface IPlayManager
    {
        event Action<IMediaPlayControl> MediaEnded;

        event Action<IMediaPlayControl, Exception> MediaFailed;

        /// <summary>
        /// Raised twice a second while an item plays, for the position.
        /// </summary>
        event Action<IMediaPlayControl> ProgressUpdated;

        IVideoPlayerUI VideoPlayerUI { get; }

        /// <summary>
        /// Opens the file, closing the one before, and gives the control of its kind (audio or video).
        /// </summary>
        IMediaPlayControl Open(string source);

        void Play();

        void Pause();

        void Stop();

        void Close();

        void Seek(TimeSpan position);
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
