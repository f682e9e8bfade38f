namespace Kies.Interface.Database
{
    /// <summary>
    /// The core store the host's databases are kept in.
    /// </summary>
    public interface IDBManager
    {
        /// <summary>
        /// Appends one record, its fields in order, to the named table.
        /// </summary>
        void AddRecord(string table, params string[] fields);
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
