using System;
using System.Collections.Generic;
using System.Linq;
using Kies.Interface.Multimedia.MediaPlay;

namespace Kies.Common.MediaPlay
{
    /// <summary>
    /// The player's rules, kept free of WPF types: which play-list item plays next or before under
    /// the repeat and order settings, and the volume and mute the open item gets.
    /// </summary>
    public class PlayerRules
    {
        private readonly Random _random = new Random();

        /// <summary>
        /// The list's indexes in play order; rebuilt when the list's size or the order type changes.
        /// </summary>
        private List<int> _order = new List<int>();

        private PlayOrderTypeEnum _playOrderType = PlayOrderTypeEnum.Normal;
        private IMediaPlayControl _control;
        private double _volume = 0.5;
        private bool _isMute;

        public RepeatTypeEnum RepeatType { get; set; }

        public PlayOrderTypeEnum PlayOrderType
        {
            get
            {
                return _playOrderType;
            }
            set
            {
                _playOrderType = value;
                Reset();
            }
        }

        /// <summary>
        /// The open item's control; it gets the kept volume and mute.
        /// </summary>
        public IMediaPlayControl Control
        {
            get
            {
                return _control;
            }
            set
            {
                _control = value;
                ApplyVolume();
            }
        }

        /// <summary>
        /// The volume (0 to 1), kept between items; mute leaves it as it is.
        /// </summary>
        public double Volume
        {
            get
            {
                return _volume;
            }
            set
            {
                _volume = value;
                ApplyVolume();
            }
        }

        public bool IsMute
        {
            get
            {
                return _isMute;
            }
            set
            {
                _isMute = value;
                ApplyVolume();
            }
        }

        /// <summary>
        /// Forgets the play order, so the next move builds it for a new list.
        /// </summary>
        public void Reset()
        {
            _order.Clear();
        }

        /// <summary>
        /// The index to play after current, or -1 for none. An item that ended plays again under
        /// repeat One; past the order's end repeat All starts it again.
        /// </summary>
        public int NextIndex(int current, int total, bool ended)
        {
            if (total <= 0)
            {
                return -1;
            }
            int position = PositionOf(current, total);
            if (ended && RepeatType == RepeatTypeEnum.One && position >= 0)
            {
                return current;
            }
            if (position + 1 < total)
            {
                return _order[position + 1];
            }
            return RepeatType == RepeatTypeEnum.All ? _order[0] : -1;
        }

        /// <summary>
        /// The index to play before current, or -1 for an empty list. Before the order's start
        /// repeat All goes to its end; otherwise the first item plays again.
        /// </summary>
        public int PrevIndex(int current, int total)
        {
            if (total <= 0)
            {
                return -1;
            }
            int position = PositionOf(current, total);
            if (position > 0)
            {
                return _order[position - 1];
            }
            return RepeatType == RepeatTypeEnum.All ? _order[total - 1] : _order[0];
        }

        /// <summary>
        /// Where current stands in the play order (-1 when it is not in the list). A new random
        /// order starts with current, so the item playing counts as played.
        /// </summary>
        private int PositionOf(int current, int total)
        {
            if (_order.Count != total)
            {
                _order = Enumerable.Range(0, total).ToList();
                if (_playOrderType == PlayOrderTypeEnum.Random)
                {
                    for (int i = total - 1; i > 0; i--)
                    {
                        int j = _random.Next(i + 1);
                        int swap = _order[i];
                        _order[i] = _order[j];
                        _order[j] = swap;
                    }
                    int start = _order.IndexOf(current);
                    if (start > 0)
                    {
                        _order[start] = _order[0];
                        _order[0] = current;
                    }
                }
            }
            return _order.IndexOf(current);
        }

        private void ApplyVolume()
        {
            if (_control != null)
            {
                _control.Volume = _volume;
                _control.IsMute = _isMute;
            }
        }
    }
}
