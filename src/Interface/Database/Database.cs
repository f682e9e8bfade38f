namespace Kies.Interface.Database
{
    /// <summary>
    /// The core store the host's databases are kept in.
    /// </summary>
    public interface IDBManager
    {
    }

    public interface IDeviceFileDBManager
    {
    }

    public interface IMusicDB
    {
    }

    public interface IPhotoDB
    {
    }

    public interface IVideoDB
    {
    }

    public interface IPodcastDB
    {
    }

    public interface IEBookDB
    {
    }

    public interface IDiscAlbumDB
    {
    }
}
