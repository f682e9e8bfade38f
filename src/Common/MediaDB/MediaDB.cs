/*
 * Seven database types, one for each of the interfaces they implement. Each constructor accepts an
 * IDBManager and stores nothing, and the classes declare no other members.
 */
using Kies.Interface.Database;

namespace Kies.Common.MediaDB
{
    public class MusicDB : IMusicDB
    {
        public MusicDB(IDBManager dbManager)
        {
        }
    }

    public class PhotoDB : IPhotoDB
    {
        public PhotoDB(IDBManager dbManager)
        {
        }
    }

    public class VideoDB : IVideoDB
    {
        public VideoDB(IDBManager dbManager)
        {
        }
    }

    public class PodcastDB : IPodcastDB
    {
        public PodcastDB(IDBManager dbManager)
        {
        }
    }

    public class EBookDB : IEBookDB
    {
        public EBookDB(IDBManager dbManager)
        {
        }
    }

    public class DiscAlbumDB : IDiscAlbumDB
    {
        public DiscAlbumDB(IDBManager dbManager)
        {
        }
    }

    /// <summary>
    /// Implements IDeviceFileDBManager, not a media database interface.
    /// </summary>
    public class DeviceMediaDBManager : IDeviceFileDBManager
    {
        public DeviceMediaDBManager(IDBManager dbManager)
        {
        }
    }
}
