using System;
using System.ComponentModel;
using System.Net;
using System.Windows;
using System.Windows.Input;
using Kies.Locale.Resources;
using Kies.MVVM;
using Kies.UI.Dialogs;

namespace Kies.Popup
{
    /// <summary>
    /// Downloads a file to a path while its DownloadingPopup shows the progress; at the end sets
    /// the popup's DialogResult (true when the file is complete) and closes its frame.
    /// </summary>
    public class DownloadingPopupVM : ViewModelBase
    {
        private readonly string _url;
        private readonly string _path;
        private WebClient _client;
        private int _progress;
        private RelayCommand _cancelCommand;

        public DownloadingPopupVM(string url, string path)
        {
            _url = url;
            _path = path;
        }

        public DownloadingPopup PopupWindow { get; set; }

        /// <summary>
        /// The percentage downloaded.
        /// </summary>
        public int Progress
        {
            get
            {
                return _progress;
            }
            set
            {
                _progress = value;
                OnPropertyChanged("Progress");
            }
        }

        public ICommand CancelCommand
        {
            get
            {
                if (_cancelCommand == null)
                {
                    _cancelCommand = new RelayCommand(execute => _client.CancelAsync(), canexecute => _client != null);
                }
                return _cancelCommand;
            }
        }

        /// <summary>
        /// Starts the download, a relative address taken from Kies' folder; the popup calls it once
        /// it is shown.
        /// </summary>
        public void StartDownload()
        {
            _client = new WebClient();
            _client.DownloadProgressChanged += (sender, e) => Progress = e.ProgressPercentage;
            _client.DownloadFileCompleted += Client_DownloadFileCompleted;
            _client.DownloadFileAsync(new Uri(new Uri(AppDomain.CurrentDomain.BaseDirectory), _url), _path);
        }

        private void Client_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            _client.Dispose();

            if (!e.Cancelled && e.Error != null)
            {
                KiesMessageBox.Show(e.Error.Message, Res.MNU_Error, MessageBoxButton.OK, MessageBoxImage.Error);
            }

            PopupWindow.DialogResult = !e.Cancelled && e.Error == null;
            Window frame = Window.GetWindow(PopupWindow);
            if (frame != null)
            {
                frame.Close();
            }
        }
    }
}
