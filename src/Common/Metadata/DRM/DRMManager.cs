using Kies.Interface.Multimedia.DRM;

namespace Kies.Common.Metadata.DRM
{
    /// <summary>
    /// The licences of protected media files. There is no licence store here, so no file has a
    /// licence.
    /// </summary>
    public class DRMManager : IDRMManager
    {
        public bool IsLicenseExist(string filePath)
        {
            return false;
        }
    }
}
