using System.Collections.ObjectModel;
using Kies.Interface.Framework;
using Kies.MVVM;

namespace Kies.Common.MainUI.ViewModel
{
    /// <summary>
    /// The status bar: the progress manager's messages in the task list.
    /// </summary>
    public class StatusBarVM : ViewModelBase
    {
        private readonly ProgressManager _progressManager;

        public StatusBarVM(IPluginHost pluginHost)
        {
            _progressManager = (ProgressManager)pluginHost.ProgressManager;
        }

        /// <summary>
        /// The messages lbx_TaskList shows.
        /// </summary>
        public ObservableCollection<string> TaskList
        {
            get { return _progressManager.MessageList; }
        }
    }
}
