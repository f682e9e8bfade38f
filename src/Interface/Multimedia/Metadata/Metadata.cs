/*
 * Declares three interfaces with no members: IMetadataManager, IMediaFileInfo and ILyricsHelper.
 */
namespace Kies.Interface.Multimedia.Metadata
{
    public interface IMetadataManager
    {
    }

    public interface IMediaFileInfo
    {
    }

    public interface ILyricsHelper
    {
    }
}
