using System;
using Kies.Interface.Multimedia.DRM;

namespace Kies.Common.Metadata.DRM
{
    public class DRMManagement : IDRMManagement
    {
        public IDRMManager GetDRMManager()
        {
            throw new NotImplementedException();
        }
    }
}
