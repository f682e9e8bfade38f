using System;
using Kies.Interface.Framework;
using Kies.MVVM;

namespace Kies.MainFrame.Popup
{
    public class ExceptionPopupVM : ViewModelBase
    {
        public ExceptionPopupVM(string details, Exception exception, IPluginHost pluginHost)
        {
            Details = details;
            Exception = exception;
        }

        public string Details { get; private set; }

        public Exception Exception { get; private set; }

        /// <summary>
        /// 1 ignore, 2 quit, 3 retry.
        /// </summary>
        public int UserSelection { get; set; }
    }
}
