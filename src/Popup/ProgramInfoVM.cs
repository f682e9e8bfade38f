/*
 * Carries the version and licence address given to its constructor, which stay fixed afterwards
 * because their setters are private.
 */
using Kies.MVVM;

namespace Kies.Popup
{
    public class ProgramInfoVM : ViewModelBase
    {
        public ProgramInfoVM(string version, string licenceUrl)
        {
            Version = version;
            LicenceUrl = licenceUrl;
        }

        public string Version { get; private set; }

        public string LicenceUrl { get; private set; }
    }
}
