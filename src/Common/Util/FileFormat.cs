/*
 * Finds a file's media type from its path by looking up the path's extension in one fixed table
 * that every instance shares. The table lookup ignores letter case, so "Song.MP3" and "song.mp3"
 * both give AUDIO_MP3.
 */
using System.Collections.Generic;
using System.IO;
using Kies.Interface.Multimedia;

namespace Kies.Common.Util
{
    /// <summary>
    /// A file's extension (in any case) to its media type; an unknown extension is no type (0).
    /// </summary>
    public class FileFormat : IFileFormatManager
    {
        /// <summary>
        /// Several extensions map to the same type: .m4a shares AUDIO_AAC with .aac, .m4v shares
        /// MOVIE_MP4 with .mp4, and .rmvb shares a type with .rm. A new extension needs its own
        /// entry. The OrdinalIgnoreCase comparer makes each key match in any letter case.
        /// </summary>
        private static readonly Dictionary<string, EMediaType> _mediaTypes = new Dictionary<string, EMediaType>(System.StringComparer.OrdinalIgnoreCase)
        {
            { ".mp3", EMediaType.AUDIO_MP3 },
            { ".aac", EMediaType.AUDIO_AAC },
            { ".m4a", EMediaType.AUDIO_AAC },
            { ".wma", EMediaType.AUDIO_WMA },
            { ".ogg", EMediaType.AUDIO_OGG },
            { ".flac", EMediaType.AUDIO_FLAC },
            { ".wav", EMediaType.AUDIO_WAV },
            { ".pcm", EMediaType.AUDIO_PCM },
            { ".mp4", EMediaType.MOVIE_MP4 },
            { ".m4v", EMediaType.MOVIE_MP4 },
            { ".avi", EMediaType.MOVIE_AVI },
            { ".wmv", EMediaType.MOVIE_WMV },
            { ".3gp", EMediaType.MOVIE_3GP },
            { ".mpg", EMediaType.MOVIE_MPEG4_ASP_PCM_ASP_ACC },
            { ".mpeg", EMediaType.MOVIE_MPEG4_ASP_PCM_ASP_ACC },
            { ".rm", EMediaType.MOVIE_RV9_AAC_LC },
            { ".rmvb", EMediaType.MOVIE_RV9_AAC_LC },
            { ".jpg", EMediaType.IMAGE_JPEG },
            { ".jpeg", EMediaType.IMAGE_JPEG },
            { ".png", EMediaType.IMAGE_PNG },
            { ".gif", EMediaType.IMAGE_GIF },
            { ".bmp", EMediaType.IMAGE_BMP },
            { ".tif", EMediaType.IMAGE_TIFF },
            { ".tiff", EMediaType.IMAGE_TIFF },
            { ".wbmp", EMediaType.IMAGE_WBMP },
            { ".mid", EMediaType.RINGTONE_MIDI },
            { ".midi", EMediaType.RINGTONE_MIDI },
            { ".amr", EMediaType.RINGTONE_AMR },
            { ".vcf", EMediaType.CONTACT_VCF }
        };

        public EMediaType RetrieveFileMediaType(string filePath)
        {
            EMediaType mediaType;
            // Path.GetExtension keeps the leading dot, so it matches the keys: "clip.Mp4" gives
            // ".Mp4", which is found as MOVIE_MP4. A path with no extension gives an empty string,
            // which matches no key. A null path gives a null extension, and the dictionary throws
            // on a null key.
            _mediaTypes.TryGetValue(Path.GetExtension(filePath), out mediaType);
            // The TryGetValue result is not checked; on a miss the out value is left at the enum's
            // default, and that value is returned.
            return mediaType;
        }
    }
}
