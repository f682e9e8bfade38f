using System.Windows.Media;

namespace Kies.Common.MediaPlay.Video
{
    /// <summary>
    /// A video item; the bar shows the video view while one plays.
    /// </summary>
    public class VideoPlayerAdaptor : MediaPlayerAdaptor
    {
        public VideoPlayerAdaptor(MediaPlayer player)
            : base(player)
        {
        }
    }
}
