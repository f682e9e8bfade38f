using Kies.Interface.Multimedia.DRM;

namespace Kies.Common.Metadata.DRM
{
    /// <summary>
    /// Gives the licence manager of protected media.
    /// </summary>
    public class DRMManagement : IDRMManagement
    {
        private readonly IDRMManager _drmManager = new DRMManager();

        public IDRMManager GetDRMManager()
        {
            return _drmManager;
        }
    }
}
