using System;
using System.Windows;
using System.Windows.Input;
using Kies.Interface.Framework;
using Kies.MVVM;

namespace Kies.MainFrame.Popup
{
    /// <summary>
    /// An unhandled exception and the user's answer to it; each command takes the ExceptionPopup
    /// and closes its frame.
    /// </summary>
    public class ExceptionPopupVM : ViewModelBase
    {
        private readonly IPluginHost _pluginHost;
        private RelayCommand _ignoreCommand;
        private RelayCommand _quitCommand;
        private RelayCommand _retryCommand;

        public ExceptionPopupVM(string details, Exception exception, IPluginHost pluginHost)
        {
            Details = details;
            Exception = exception;
            _pluginHost = pluginHost;
        }

        /// <summary>
        /// Each exception of the chain with its type and stack trace.
        /// </summary>
        public string Details { get; private set; }

        public Exception Exception { get; private set; }

        /// <summary>
        /// 1 ignore, 2 quit, 3 retry.
        /// </summary>
        public int UserSelection { get; set; }

        public ICommand IgnoreCommand
        {
            get
            {
                if (_ignoreCommand == null)
                {
                    _ignoreCommand = new RelayCommand(sender => Select(1, sender));
                }
                return _ignoreCommand;
            }
        }

        public ICommand QuitCommand
        {
            get
            {
                if (_quitCommand == null)
                {
                    _quitCommand = new RelayCommand(sender => Select(2, sender));
                }
                return _quitCommand;
            }
        }

        public ICommand RetryCommand
        {
            get
            {
                if (_retryCommand == null)
                {
                    _retryCommand = new RelayCommand(sender => Select(3, sender));
                }
                return _retryCommand;
            }
        }

        private void Select(int selection, object sender)
        {
            UserSelection = selection;

            DependencyObject popup = sender as DependencyObject;
            Window frame = popup == null ? null : Window.GetWindow(popup);
            if (frame != null)
            {
                frame.Close();
            }

            // Quit ends Kies through its host; without one (no main window yet) the caller kills
            // the process.
            KiesPluginHost host = _pluginHost as KiesPluginHost;
            if (selection == 2 && host != null)
            {
                host.NormalTerminate();
            }
        }
    }
}
