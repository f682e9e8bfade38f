/*
 * Keeps a three-way play state (Play, Pause, Stop) and forwards each command to the play manager,
 * raising the matching event only after the state has changed. Settings that outlive an item live
 * in a PlayerRules instance, which also picks previous and next indexes. Every move through the
 * list goes through PlayItem: it closes the open item, moves the list's CurrentIndex, and then
 * PlaySource opens, plays and raises Played. When the play manager reports an ended item,
 * PlayManager_MediaEnded asks for the next index. If the rules give none, the player stops and
 * closes.
 */
using System;
using System.IO;
using System.Windows;
using Kies.Common.MediaPlay;
using Kies.Interface.Framework;
using Kies.Interface.Multimedia;
using Kies.Interface.Multimedia.MediaPlay;

namespace Kies.Common.MainUI
{
    /// <summary>
    /// The player bar's player, over the play manager: plays a file or the items of a plugin's play
    /// list, choosing what follows by PlayerRules, and tells the bar of each change.
    /// </summary>
    public class PlayerControl : IPlayerControl, IVideoPlayerUISupport
    {
        /// <summary>
        /// Does the actual opening and playing; the constructor subscribes to its ended, failed and
        /// progress events.
        /// </summary>
        private readonly IPlayManager _playManager;
        /// <summary>
        /// Holds volume, mute, repeat and order, plus the open item's control; Reset is called
        /// whenever PlayListProvider changes to another list.
        /// </summary>
        private readonly PlayerRules _rules = new PlayerRules();
        private IPlayListControl _playListProvider;
        private string _displayMessageMain;
        private string _displayMessageSub;

        public PlayerControl(IPlayManager playManager)
        {
            _playManager = playManager;
            // Ended and failed go through handlers that also change the play state; progress is
            // passed straight through by the lambda below.
            _playManager.MediaEnded += PlayManager_MediaEnded;
            _playManager.MediaFailed += PlayManager_MediaFailed;
            _playManager.ProgressUpdated += control => Raise(ProgressUpdated, control);

            // Prev and next stay disabled until a play list with items is set.
            EnablePlayPauseButton = true;
            IsEnableRepeatButton = true;
            IsEnablePlayTypeButton = true;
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
        public event Action<IPlayerControl> PlayButtonClicked;
        public event Action<IMediaPlayControl, double> VolumeChanged;
        public event Action<IMediaPlayControl> ProgressUpdated;

        /// <summary>
        /// The file playing or last played; Play plays it again after a stop.
        /// </summary>
        public string Source { get; set; }

        public IPlugin OwnerPlugin { get; set; }

        /// <summary>
        /// The play list; previous and next are enabled while it has items.
        /// </summary>
        public IPlayListControl PlayListProvider
        {
            get
            {
                return _playListProvider;
            }
            set
            {
                // Compares references, so setting the same list again neither resets the rules nor
                // raises the event. Example: a list with Total 3 enables prev and next; one with
                // Total 0, or null, disables both.
                if (_playListProvider != value)
                {
                    _playListProvider = value;
                    _rules.Reset();
                    IsEnablePrevButton = value != null && value.Total > 0;
                    IsEnableNextButton = IsEnablePrevButton;

                    Action<IPlayListControl> handler = PlayListProviderChanged;
                    if (handler != null)
                    {
                        handler(value);
                    }
                }
            }
        }

        /// <summary>
        /// The control of the item open or last closed, until ResetMediaPlayControl.
        /// </summary>
        public IMediaPlayControl CurrentPlayControl
        {
            get
            {
                // Set by PlaySource from the play manager's Open. Close does not clear it, so
                // after an item closes this still returns that item's control.
                return _rules.Control;
            }
        }

        public PlayStates CurrentPlayState { get; private set; }

        /// <summary>
        /// True while an item is playing or paused.
        /// </summary>
        public bool IsPlaying
        {
            get
            {
                // PlayManager_MediaFailed sets Stop, so a failed item counts as not playing.
                return CurrentPlayState != PlayStates.Stop;
            }
        }

        public TimeSpan Current
        {
            get
            {
                // Zero when no item's control is held.
                return CurrentPlayControl != null ? CurrentPlayControl.Current : TimeSpan.Zero;
            }
        }

        /// <summary>
        /// The volume (0 to 1), kept between items and while muted.
        /// </summary>
        public double Volume
        {
            get
            {
                return _rules.Volume;
            }
            set
            {
                // The new value is always stored in the rules, but VolumeChanged is raised only
                // while a control is held.
                if (_rules.Volume != value)
                {
                    _rules.Volume = value;
                    if (CurrentPlayControl != null)
                    {
                        Action<IMediaPlayControl, double> handler = VolumeChanged;
                        if (handler != null)
                        {
                            handler(CurrentPlayControl, value);
                        }
                    }
                }
            }
        }

        public bool IsMute
        {
            get
            {
                return _rules.IsMute;
            }
            set
            {
                // The event fires only on a real change.
                if (_rules.IsMute != value)
                {
                    _rules.IsMute = value;
                    Action<IPlayerControl, bool> handler = MuteStatusChanged;
                    if (handler != null)
                    {
                        handler(this, value);
                    }
                }
            }
        }

        public RepeatTypeEnum RepeatType
        {
            get
            {
                return _rules.RepeatType;
            }
            set
            {
                // The event fires only on a real change.
                if (_rules.RepeatType != value)
                {
                    _rules.RepeatType = value;
                    Action<IPlayerControl, RepeatTypeEnum> handler = RepeatTypeChanged;
                    if (handler != null)
                    {
                        handler(this, value);
                    }
                }
            }
        }

        public PlayOrderTypeEnum PlayOrderType
        {
            get
            {
                return _rules.PlayOrderType;
            }
            set
            {
                // No equality check and no event; the value is used by the next index the rules
                // pick.
                _rules.PlayOrderType = value;
            }
        }

        /// <summary>
        /// The bar's title: the file name of the item played, unless a plugin sets another.
        /// </summary>
        public string DisplayMessageMain
        {
            get
            {
                return _displayMessageMain;
            }
            set
            {
                // PlaySource sets this for every item, for example "C:\Music\song.mp3" becomes
                // "song", so a plugin's own title lasts only until the next item plays.
                if (_displayMessageMain != value)
                {
                    _displayMessageMain = value;
                    Action<IPlayerControl, string> handler = DisplayMessageMainChanged;
                    if (handler != null)
                    {
                        handler(this, value);
                    }
                }
            }
        }

        public string DisplayMessageSub
        {
            get
            {
                return _displayMessageSub;
            }
            set
            {
                if (_displayMessageSub != value)
                {
                    _displayMessageSub = value;
                    Action<IPlayerControl, string> handler = DisplayMessageSubChanged;
                    if (handler != null)
                    {
                        handler(this, value);
                    }
                }
            }
        }

        public bool IsEnablePrevButton { get; set; }
        public bool IsEnableNextButton { get; set; }
        public bool EnablePlayPauseButton { get; set; }
        public bool IsEnableRepeatButton { get; set; }
        public bool IsEnablePlayTypeButton { get; set; }

        /// <summary>
        /// Where the main window shows the video (the view the bar hosts).
        /// </summary>
        public FrameworkElement VideoScreenView { get; set; }

        /// <summary>
        /// Shows or hides the video view.
        /// </summary>
        public Visibility VideoViewVisibility
        {
            get
            {
                // Without a view this reads Collapsed, and setting it does nothing.
                return VideoScreenView != null ? VideoScreenView.Visibility : Visibility.Collapsed;
            }
            set
            {
                if (VideoScreenView != null)
                {
                    VideoScreenView.Visibility = value;
                }
            }
        }

        public IVideoPlayerUI VideoFullScreenView
        {
            get
            {
                return _playManager.VideoPlayerUI;
            }
        }

        /// <summary>
        /// Resumes a paused item; otherwise plays Source, or the play list's current item when there
        /// is no Source.
        /// </summary>
        public void Play()
        {
            // A paused item resumes without being reopened. From Stop a file is opened, and from
            // Play nothing happens.
            if (CurrentPlayState == PlayStates.Pause)
            {
                _playManager.Play();
                CurrentPlayState = PlayStates.Play;
                Raise(Played, CurrentPlayControl);
            }
            else if (CurrentPlayState == PlayStates.Stop)
            {
                // PlaySource sets Source and nothing here clears it, so after the first item a
                // stop followed by Play replays that file, not the list's current index.
                if (Source != null)
                {
                    PlaySource(Source);
                }
                else if (_playListProvider != null && _playListProvider.Total > 0)
                {
                    // A CurrentIndex below zero (no item chosen) is clamped to the first item; for
                    // example -1 becomes 0.
                    int index = Math.Max(_playListProvider.CurrentIndex, 0);
                    string source = PlayItem(index);
                    Action<IPlayListControl, string> handler = CurrentItemPlayed;
                    if (handler != null)
                    {
                        handler(_playListProvider, source);
                    }
                }
            }
        }

        public void Pause()
        {
            // Only a playing item can pause.
            if (CurrentPlayState == PlayStates.Play)
            {
                _playManager.Pause();
                CurrentPlayState = PlayStates.Pause;
                Raise(Paused, CurrentPlayControl);
            }
        }

        public void Stop()
        {
            // Does nothing when already stopped, so Stopped is raised once per stop.
            if (CurrentPlayState != PlayStates.Stop)
            {
                _playManager.Stop();
                CurrentPlayState = PlayStates.Stop;
                Raise(Stopped, CurrentPlayControl);
            }
        }

        /// <summary>
        /// Stops and closes the item; Closed always follows Stopped.
        /// </summary>
        public void Close()
        {
            // CloseItem runs even when already stopped, so Closed is raised each call.
            Stop();
            CloseItem();
        }

        public void Seek(TimeSpan position)
        {
            // Passed on whatever the play state is.
            _playManager.Seek(position);
        }

        public void PlayNext()
        {
            // Passes false, where the end handler passes true, so the rules can tell a press from
            // an item that ran out.
            PlayNextItem(false);
        }

        public void PlayPrev()
        {
            if (_playListProvider == null)
            {
                return;
            }
            // A negative index means there is no previous item: nothing plays and no event is
            // raised.
            int index = _rules.PrevIndex(_playListProvider.CurrentIndex, _playListProvider.Total);
            if (index >= 0)
            {
                string source = PlayItem(index);
                Action<IPlayListControl, string> handler = PrevItemPlayed;
                if (handler != null)
                {
                    handler(_playListProvider, source);
                }
            }
        }

        public void PlaySpecificItem(int index)
        {
            // The index is not checked here, and a play list must be set, because PlayItem uses it
            // directly.
            string source = PlayItem(index);
            Action<IPlayListControl, int, string> handler = SpecificItemPlayed;
            if (handler != null)
            {
                handler(_playListProvider, index, source);
            }
        }

        /// <summary>
        /// Whether an item plays after the current one ends.
        /// </summary>
        public bool IsNextPlayItem()
        {
            // Uses ended=true, as PlayManager_MediaEnded does, so this predicts what the end of
            // the current item will do without playing anything.
            return NextIndex(true) >= 0;
        }

        /// <summary>
        /// Drops the closed item's control, so the player holds no item.
        /// </summary>
        public void ResetMediaPlayControl()
        {
            // Afterwards CurrentPlayControl is null, Current reads zero and volume changes raise
            // no event.
            _rules.Control = null;
        }

        /// <summary>
        /// Tells the plugin that owns the bar that play was pressed with nothing loaded.
        /// </summary>
        public void InvokePlayButtonEvent()
        {
            // Raised only when something calls it.
            Action<IPlayerControl> handler = PlayButtonClicked;
            if (handler != null)
            {
                handler(this);
            }
        }

        private int NextIndex(bool ended)
        {
            // Without a list there is never a next item.
            if (_playListProvider == null)
            {
                return -1;
            }
            return _rules.NextIndex(_playListProvider.CurrentIndex, _playListProvider.Total, ended);
        }

        /// <summary>
        /// Plays the item the rules give after the current one; false when there is none.
        /// </summary>
        private bool PlayNextItem(bool ended)
        {
            // On a negative index nothing plays; PlayManager_MediaEnded then closes the player.
            int index = NextIndex(ended);
            if (index < 0)
            {
                return false;
            }
            string source = PlayItem(index);
            Action<IPlayListControl, string> handler = NextItemPlayed;
            if (handler != null)
            {
                handler(_playListProvider, source);
            }
            return true;
        }

        /// <summary>
        /// Closes the open item (without Stopped: another follows), moves the play list to index and
        /// plays its file.
        /// </summary>
        private string PlayItem(int index)
        {
            // Sets Stop without calling the manager's Stop or raising Stopped, so switching items
            // raises Closed and then Played.
            if (CurrentPlayState != PlayStates.Stop)
            {
                CurrentPlayState = PlayStates.Stop;
                CloseItem();
            }
            // The list's index moves before its source is read, so the list already points at the
            // new item when Played and the item events are raised.
            _playListProvider.CurrentIndex = index;
            string source = _playListProvider.GetSource(index);
            PlaySource(source);
            return source;
        }

        private void PlaySource(string source)
        {
            Source = source;
            // The title is the file name without its extension.
            DisplayMessageMain = Path.GetFileNameWithoutExtension(source);
            // The control returned by Open replaces the old one in the rules before Played carries
            // it.
            _rules.Control = _playManager.Open(source);
            _playManager.Play();
            CurrentPlayState = PlayStates.Play;
            Raise(Played, CurrentPlayControl);
        }

        private void CloseItem()
        {
            _playManager.Close();
            // The control has not yet been replaced here, so Closed handlers get the item being
            // closed.
            Raise(Closed, CurrentPlayControl);
        }

        /// <summary>
        /// After Ended, the rules pick the next item; with none the player stops and closes.
        /// </summary>
        private void PlayManager_MediaEnded(IMediaPlayControl control)
        {
            // Ended is raised while the state is still Play. A next item then brings Closed and
            // Played; with none, Close brings Stopped and Closed.
            Raise(Ended, control);
            if (!PlayNextItem(true))
            {
                Close();
            }
        }

        private void PlayManager_MediaFailed(IMediaPlayControl control, Exception exception)
        {
            // Only the state changes: no Stopped or Closed is raised, and the next Play takes the
            // Stop branch and reopens Source.
            CurrentPlayState = PlayStates.Stop;
            Action<IMediaPlayControl, Exception> handler = Failed;
            if (handler != null)
            {
                handler(control, exception);
            }
        }

        /// <summary>
        /// A null handler means no subscribers, so nothing is raised.
        /// </summary>
        private static void Raise(Action<IMediaPlayControl> handler, IMediaPlayControl control)
        {
            if (handler != null)
            {
                handler(control);
            }
        }
    }
}
