/*
 * Plays media on one WPF MediaPlayer built on the given dispatcher, and every public call runs
 * there through Invoke, which blocks the caller until the work is done. Open picks an adaptor by
 * the host's media type and keeps it as the current item, which every event passes to its
 * handlers. A half-second timer raises ProgressUpdated while playing: Play starts it, and Pause,
 * Stop, Close, Open and a failed item stop it. The video view draws this same player.
 */
using System;
using System.IO;
using System.Windows.Media;
using System.Windows.Threading;
using Kies.Common.MediaPlay.Video;
using Kies.Interface.Framework;
using Kies.Interface.Multimedia;
using Kies.Interface.Multimedia.MediaPlay;

namespace Kies.Common.MediaPlay
{
    /// <summary>
    /// Plays the player's media items on the UI dispatcher with one WPF MediaPlayer, which the video
    /// view draws.
    /// </summary>
    public class MediaPlayManager : IPlayManager
    {
        private readonly Dispatcher _dispatcher;
        private readonly IPluginHost _pluginHost;
        private MediaPlayer _mediaPlayer;
        private VideoFullScreenView _videoView;
        private DispatcherTimer _progressTimer;
        private IMediaPlayControl _current;

        public MediaPlayManager(Dispatcher dispatcher, IPluginHost pluginHost)
        {
            _dispatcher = dispatcher;
            _pluginHost = pluginHost;

            // MediaPlayer, the view and the timer belong to the dispatcher's thread; Invoke waits,
            // so every field is set when the constructor returns.
            _dispatcher.Invoke(() =>
            {
                _mediaPlayer = new MediaPlayer();
                _mediaPlayer.MediaEnded += (sender, e) => Raise(MediaEnded);
                _mediaPlayer.MediaFailed += (sender, e) =>
                {
                    _progressTimer.Stop();
                    // The local copy keeps a handler that unsubscribes between the check and the
                    // call from leaving a null delegate.
                    Action<IMediaPlayControl, Exception> failed = MediaFailed;
                    if (failed != null)
                    {
                        failed(_current, e.ErrorException);
                    }
                };

                _videoView = new VideoFullScreenView();
                _videoView.SetMediaPlayer(_mediaPlayer);

                _progressTimer = new DispatcherTimer(DispatcherPriority.Normal, _dispatcher);
                _progressTimer.Interval = TimeSpan.FromMilliseconds(500);
                _progressTimer.Tick += (sender, e) => Raise(ProgressUpdated);
            });
        }

        public event Action<IMediaPlayControl> MediaEnded;
        public event Action<IMediaPlayControl, Exception> MediaFailed;
        public event Action<IMediaPlayControl> ProgressUpdated;

        public IVideoPlayerUI VideoPlayerUI
        {
            get
            {
                return _videoView;
            }
        }

        public IMediaPlayControl Open(string source)
        {
            // The host's file formats tell video from audio.
            EMediaType mediaType = _pluginHost.FileFormatManager.RetrieveFileMediaType(source);
            // Only a type whose masked group bits equal VIDEO gets the video adaptor; any other
            // type, unknown ones included, gets the audio adaptor.
            bool isVideo = ((int)mediaType & (int)EMediaType.EMediaType_ALL_EXT_MASK) == (int)EMediaGroup.VIDEO;

            _dispatcher.Invoke(() =>
            {
                // No progress for the previous item is reported while the new one opens and before
                // Play.
                _progressTimer.Stop();
                // GetFullPath turns a relative source into the absolute path the Uri constructor
                // needs.
                _mediaPlayer.Open(new Uri(Path.GetFullPath(source)));
                _current = isVideo ? (IMediaPlayControl)new VideoPlayerAdaptor(_mediaPlayer) : new BassPlayerAdaptor(_mediaPlayer);
            });
            // Invoke has returned, so this is the adaptor just made.
            return _current;
        }

        public void Play()
        {
            _dispatcher.Invoke(() =>
            {
                _mediaPlayer.Play();
                _progressTimer.Start();
            });
        }

        public void Pause()
        {
            _dispatcher.Invoke(() =>
            {
                _mediaPlayer.Pause();
                _progressTimer.Stop();
            });
        }

        public void Stop()
        {
            _dispatcher.Invoke(() =>
            {
                _mediaPlayer.Stop();
                _progressTimer.Stop();
            });
        }

        public void Close()
        {
            _dispatcher.Invoke(() =>
            {
                _mediaPlayer.Close();
                _progressTimer.Stop();
            });
        }

        public void Seek(TimeSpan position)
        {
            // The timer is left as it is; while playing, its next tick reports the new position.
            _dispatcher.Invoke(() => _mediaPlayer.Position = position);
        }

        /// <summary>
        /// Before the first Open the current item is null, and handlers receive that null.
        /// </summary>
        private void Raise(Action<IMediaPlayControl> handler)
        {
            if (handler != null)
            {
                handler(_current);
            }
        }
    }
}
