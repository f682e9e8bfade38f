namespace Kies.Interface.Multimedia.DRM
{
    public interface IDRMManagement
    {
        IDRMManager GetDRMManager();
    }

    /// <summary>
    /// The licences of protected media files.
    /// </summary>
    public interface IDRMManager
    {
        bool IsLicenseExist(string filePath);
    }
}
