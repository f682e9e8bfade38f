/*
 * Metadata, media-file-information and lyrics helper classes that add no members to the interfaces
 * they implement.
 */
using Kies.Interface.Multimedia.Metadata;

namespace Kies.Common.Metadata
{
    public class MetadataManagerFacade : IMetadataManager
    {
    }

    public class MediaFileInfo : IMediaFileInfo
    {
    }

    public class LyricsHelper : ILyricsHelper
    {
        public LyricsHelper(string region)
        {
        }
    }
}
