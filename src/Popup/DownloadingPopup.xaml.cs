using System.Windows;
using System.Windows.Controls;

namespace Kies.Popup
{
    /// <summary>
    /// The progress of a download (DownloadingPopupVM), which starts once the popup is shown.
    /// </summary>
    public partial class DownloadingPopup : UserControl
    {
        public DownloadingPopup()
        {
            InitializeComponent();
        }

        /// <summary>
        /// True when the download completed; set by DownloadingPopupVM.
        /// </summary>
        public bool? DialogResult { get; set; }

        private void DownloadingPopup_Loaded(object sender, RoutedEventArgs e)
        {
            ((DownloadingPopupVM)DataContext).StartDownload();
        }

        // Closing the frame before the end cancels the download.
        private void DownloadingPopup_Unloaded(object sender, RoutedEventArgs e)
        {
            ((DownloadingPopupVM)DataContext).CancelCommand.Execute(null);
        }
    }
}
