using System;
using System.Windows.Media;
using Kies.Interface.Multimedia.MediaPlay;

namespace Kies.Common.MediaPlay
{
    /// <summary>
    /// The open item on the play manager's MediaPlayer: its position, length, volume and mute, read and
    /// set on the player's thread. The bar tells the kinds apart by the adaptor's type name.
    /// </summary>
    public abstract class MediaPlayerAdaptor : IMediaPlayControl
    {
        private readonly MediaPlayer _player;

        protected MediaPlayerAdaptor(MediaPlayer player)
        {
            _player = player;
        }

        public TimeSpan Current
        {
            get
            {
                return _player.Dispatcher.Invoke(() => _player.Position);
            }
        }

        /// <summary>
        /// The length, or zero until the file is open.
        /// </summary>
        public TimeSpan Total
        {
            get
            {
                return _player.Dispatcher.Invoke(() => _player.NaturalDuration.HasTimeSpan ? _player.NaturalDuration.TimeSpan : TimeSpan.Zero);
            }
        }

        public double Volume
        {
            get
            {
                return _player.Dispatcher.Invoke(() => _player.Volume);
            }
            set
            {
                _player.Dispatcher.Invoke(() => _player.Volume = value);
            }
        }

        public bool IsMute
        {
            get
            {
                return _player.Dispatcher.Invoke(() => _player.IsMuted);
            }
            set
            {
                _player.Dispatcher.Invoke(() => _player.IsMuted = value);
            }
        }
    }

    /// <summary>
    /// An audio item; the bar checks the licence of these before playing them again.
    /// </summary>
    public class BassPlayerAdaptor : MediaPlayerAdaptor
    {
        public BassPlayerAdaptor(MediaPlayer player)
            : base(player)
        {
        }
    }
}
