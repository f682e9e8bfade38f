using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace Kies.Common.MediaPlay.Video
{
    /// <summary>
    /// The captions of a video: the SubRip (.srt) file of the same name beside it, if there is one.
    /// </summary>
    public class Captions
    {
        private readonly List<Tuple<TimeSpan, TimeSpan, string>> _cues = new List<Tuple<TimeSpan, TimeSpan, string>>();

        /// <summary>
        /// Reads the captions of the video at videoPath; none when it has no .srt file.
        /// </summary>
        public Captions(string videoPath)
        {
            string path = string.IsNullOrEmpty(videoPath) ? null : Path.ChangeExtension(videoPath, ".srt");
            if (path == null || !File.Exists(path))
            {
                return;
            }

            // A cue is a block of lines: its number, "start --> end", then the text.
            string[] blocks = File.ReadAllText(path).Replace("\r", "").Split(new[] { "\n\n" }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string block in blocks)
            {
                List<string> lines = block.Split('\n').ToList();
                int timeLine = lines.FindIndex(line => line.Contains("-->"));
                if (timeLine < 0)
                {
                    continue;
                }
                string[] times = lines[timeLine].Split(new[] { "-->" }, StringSplitOptions.None);
                _cues.Add(Tuple.Create(ParseTime(times[0]), ParseTime(times[1]),
                    string.Join(Environment.NewLine, lines.Skip(timeLine + 1).Where(line => line.Length > 0))));
            }
        }

        /// <summary>
        /// The caption shown at position, or an empty string.
        /// </summary>
        public string TextAt(TimeSpan position)
        {
            Tuple<TimeSpan, TimeSpan, string> cue = _cues.FirstOrDefault(c => c.Item1 <= position && position < c.Item2);
            return cue != null ? cue.Item3 : string.Empty;
        }

        private static TimeSpan ParseTime(string text)
        {
            return TimeSpan.ParseExact(text.Trim(), @"hh\:mm\:ss\,fff", CultureInfo.InvariantCulture);
        }
    }
}
