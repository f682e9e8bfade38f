using System;
using Kies.Interface.Framework;

namespace Kies.Interface.Multimedia
{
    /// <summary>
    /// The media groups, as the group bits of EMediaType.
    /// </summary>
    public enum EMediaGroup
    {
        AUDIO = 0x0100,
        VIDEO = 0x0200,
        IMAGE = 0x0400,
        RINGTONE = 0x0800,
        CONTACT = 0x1000
    }

    /// <summary>
    /// A file's media type: its group's bits with a number in the group, and the flag whether
    /// Kies plays and transfers it (SUPPORT) or only knows it (NOT_SUPPORT). Zero is no known type.
    /// </summary>
    [Flags]
    public enum EMediaType
    {
        EMediaType_ALL_ID_MASK = 0x00FF,
        EMediaType_ALL_EXT_MASK = 0xFF00,
        EMediaType_SUPPORT_MASK = 0x10000,
        EMediaType_NOT_SUPPORT_MASK = 0x20000,

        AUDIO_MP3 = EMediaGroup.AUDIO | 0x01 | EMediaType_SUPPORT_MASK,
        AUDIO_AAC = EMediaGroup.AUDIO | 0x02 | EMediaType_SUPPORT_MASK,
        AUDIO_WMA = EMediaGroup.AUDIO | 0x03 | EMediaType_SUPPORT_MASK,
        AUDIO_OGG = EMediaGroup.AUDIO | 0x04 | EMediaType_SUPPORT_MASK,
        AUDIO_FLAC = EMediaGroup.AUDIO | 0x05 | EMediaType_SUPPORT_MASK,
        AUDIO_WAV = EMediaGroup.AUDIO | 0x06 | EMediaType_SUPPORT_MASK,
        AUDIO_WAV_PCM = EMediaGroup.AUDIO | 0x07 | EMediaType_NOT_SUPPORT_MASK,
        AUDIO_PCM = EMediaGroup.AUDIO | 0x08 | EMediaType_NOT_SUPPORT_MASK,
        AUDIO_ADPCM = EMediaGroup.AUDIO | 0x09 | EMediaType_NOT_SUPPORT_MASK,

        MOVIE_MP4 = EMediaGroup.VIDEO | 0x01 | EMediaType_SUPPORT_MASK,
        MOVIE_AVI = EMediaGroup.VIDEO | 0x02 | EMediaType_SUPPORT_MASK,
        MOVIE_WMV = EMediaGroup.VIDEO | 0x03 | EMediaType_SUPPORT_MASK,
        MOVIE_3GP = EMediaGroup.VIDEO | 0x04 | EMediaType_SUPPORT_MASK,
        MOVIE_MPEG4_ASP_PCM_ASP_ACC = EMediaGroup.VIDEO | 0x05 | EMediaType_SUPPORT_MASK,
        MOVIE_RV9_AAC_LC = EMediaGroup.VIDEO | 0x06 | EMediaType_NOT_SUPPORT_MASK,

        IMAGE_JPEG = EMediaGroup.IMAGE | 0x01 | EMediaType_SUPPORT_MASK,
        IMAGE_PNG = EMediaGroup.IMAGE | 0x02 | EMediaType_SUPPORT_MASK,
        IMAGE_GIF = EMediaGroup.IMAGE | 0x03 | EMediaType_SUPPORT_MASK,
        IMAGE_BMP = EMediaGroup.IMAGE | 0x04 | EMediaType_SUPPORT_MASK,
        IMAGE_TIFF = EMediaGroup.IMAGE | 0x05 | EMediaType_NOT_SUPPORT_MASK,
        IMAGE_WBMP = EMediaGroup.IMAGE | 0x06 | EMediaType_NOT_SUPPORT_MASK,

        RINGTONE_MIDI = EMediaGroup.RINGTONE | 0x01 | EMediaType_SUPPORT_MASK,
        RINGTONE_AMR = EMediaGroup.RINGTONE | 0x02 | EMediaType_SUPPORT_MASK,

        CONTACT_VCF = EMediaGroup.CONTACT | 0x01 | EMediaType_SUPPORT_MASK
    }

    public interface IFileFormatManager
    {
        EMediaType RetrieveFileMediaType(string filePath);
    }

    public enum PlayStates
    {
        Stop,
        Play,
        Pause
    }

    public interface IVideoEncoder
    {
    }

    public interface IEPubConverter
    {
    }

    /// <summary>
    /// Checks for the codec pack the player needs.
    /// </summary>
    public interface IMyfreeCodecCheck
    {
        IPluginHost PluginHost { get; set; }
    }
}
