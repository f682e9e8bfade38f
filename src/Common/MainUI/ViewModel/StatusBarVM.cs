using Kies.Interface.Framework;
using Kies.MVVM;

namespace Kies.Common.MainUI.ViewModel
{
    /// <summary>
    /// The status bar: the progress manager's messages and tasks.
    /// </summary>
    public class StatusBarVM : ViewModelBase
    {
        private readonly IPluginHost _pluginHost;

        public StatusBarVM(IPluginHost pluginHost)
        {
            _pluginHost = pluginHost;
        }
    }
}
