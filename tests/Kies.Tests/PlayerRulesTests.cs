/*
 * Pins down PlayerRules, which picks the next and previous index in a play list from its repeat
 * and order modes and pushes its volume and mute onto each play control it is given, and Captions,
 * which reads the .srt file beside a video. NextIndex takes the current index, the item count and
 * a flag, and returns -1 when nothing should play. In random order the rules keep the drawn order
 * between calls, so PrevIndex can retrace it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Kies.Common.MediaPlay;
using Kies.Common.MediaPlay.Video;
using Kies.Interface.Multimedia.MediaPlay;
using Xunit;

namespace Kies.Tests
{
    public class PlayerRulesTests
    {
        /// <summary>
        /// Only Volume and IsMute are stored, which is all the volume test reads.
        /// </summary>
        private class FakePlayControl : IMediaPlayControl
        {
            public TimeSpan Current { get { return TimeSpan.Zero; } }

            public TimeSpan Total { get { return TimeSpan.Zero; } }

            public double Volume { get; set; }

            public bool IsMute { get; set; }
        }

        [Fact]
        public void NextItemFollowsRepeatAndTheLastItem()
        {
            PlayerRules rules = new PlayerRules();
            // A current index of -1 starts at the first item.
            Assert.Equal(0, rules.NextIndex(-1, 3, false));
            Assert.Equal(2, rules.NextIndex(1, 3, true));
            // Past the last item with no repeat gives -1, and so does an empty list.
            Assert.Equal(-1, rules.NextIndex(2, 3, true));
            Assert.Equal(-1, rules.NextIndex(0, 0, false));

            rules.RepeatType = RepeatTypeEnum.One;
            // Repeat One stays on item 1 only with the flag set; cleared, it advances and still
            // stops after the last item.
            Assert.Equal(1, rules.NextIndex(1, 3, true));
            Assert.Equal(2, rules.NextIndex(1, 3, false));
            Assert.Equal(-1, rules.NextIndex(2, 3, false));

            rules.RepeatType = RepeatTypeEnum.All;
            // Repeat All wraps from the last index, 2, back to 0.
            Assert.Equal(0, rules.NextIndex(2, 3, true));
        }

        [Fact]
        public void PreviousItemStaysOnTheFirstOrWrapsUnderRepeatAll()
        {
            PlayerRules rules = new PlayerRules();
            Assert.Equal(1, rules.PrevIndex(2, 3));
            // Without Repeat All, previous from the first item stays at 0; with it, 0 wraps to the
            // last index, 2.
            Assert.Equal(0, rules.PrevIndex(0, 3));

            rules.RepeatType = RepeatTypeEnum.All;
            Assert.Equal(2, rules.PrevIndex(0, 3));
        }

        [Fact]
        public void RandomOrderPlaysEachItemOnceFromTheCurrentAndPreviousRetracesIt()
        {
            PlayerRules rules = new PlayerRules { PlayOrderType = PlayOrderTypeEnum.Random };
            List<int> played = new List<int> { 3 };
            // Starting from 3, random next is followed until it returns -1; the count check ends
            // the loop if an index ever came back.
            for (int index = rules.NextIndex(3, 10, true); index >= 0; index = rules.NextIndex(index, 10, true))
            {
                played.Add(index);
                Assert.True(played.Count <= 10);
            }
            // Ten distinct values among the start and the visits means each index 0..9 played
            // exactly once.
            Assert.Equal(10, new HashSet<int>(played).Count);
            // Walking back through the list checks that PrevIndex follows the same remembered
            // order rather than drawing a new one.
            for (int i = played.Count - 1; i > 0; i--)
            {
                Assert.Equal(played[i - 1], rules.PrevIndex(played[i], 10));
            }

            rules.RepeatType = RepeatTypeEnum.All;
            // played[9] is the last of the order, so under Repeat All next wraps to its start, 3.
            Assert.Equal(3, rules.NextIndex(played[9], 10, true));

            // A list of another size gets a new order of its own indexes.
            Assert.InRange(rules.NextIndex(0, 4, false), 1, 3);

            rules.PlayOrderType = PlayOrderTypeEnum.Normal;
            // Back in normal order, next is simply the current index plus one.
            Assert.Equal(4, rules.NextIndex(3, 10, false));
        }

        [Fact]
        public void VolumeAndMuteKeepTheirValuesAcrossItems()
        {
            // Assigning Control copies the stored volume and mute onto it, overriding the
            // control's own values, as the second control's starting volume of 1 shows.
            PlayerRules rules = new PlayerRules { Volume = 0.3 };
            FakePlayControl first = new FakePlayControl();
            rules.Control = first;
            Assert.Equal(0.3, first.Volume);

            // Mute is applied without touching the volume, and unmuting later leaves the volume as
            // it was.
            rules.IsMute = true;
            Assert.True(first.IsMute);
            Assert.Equal(0.3, first.Volume);

            rules.Volume = 0.6;
            FakePlayControl second = new FakePlayControl { Volume = 1 };
            rules.Control = second;
            Assert.Equal(0.6, second.Volume);
            Assert.True(second.IsMute);

            rules.IsMute = false;
            Assert.False(second.IsMute);
            Assert.Equal(0.6, second.Volume);
        }

        [Fact]
        public void CaptionsShowTheCueOfThePositionFromTheSrtBesideTheVideo()
        {
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            try
            {
                // Cue 1 spans 1.0 to 2.5 s over two text lines, which come back joined by
                // Environment.NewLine; cue 2 starts at 60 s, leaving a gap between the two.
                File.WriteAllText(Path.Combine(folder, "clip.srt"),
                    "1\r\n00:00:01,000 --> 00:00:02,500\r\nHello\r\nthere\r\n\r\n2\r\n00:01:00,000 --> 00:01:01,000\r\nBye\r\n");
                // Captions gets the video path and finds the .srt of the same name in the same
                // folder; other.mp4 has none, so it yields empty text.
                Captions captions = new Captions(Path.Combine(folder, "clip.mp4"));

                Assert.Equal("Hello" + Environment.NewLine + "there", captions.TextAt(TimeSpan.FromSeconds(1.5)));
                // 2.5 s is cue 1's end time, so a cue's end counts as outside it.
                Assert.Equal(string.Empty, captions.TextAt(TimeSpan.FromSeconds(2.5)));
                Assert.Equal("Bye", captions.TextAt(TimeSpan.FromSeconds(60.2)));
                Assert.Equal(string.Empty, new Captions(Path.Combine(folder, "other.mp4")).TextAt(TimeSpan.FromSeconds(1.5)));
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }
    }
}
