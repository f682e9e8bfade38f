using System.Windows.Controls;

namespace Kies.Popup
{
    /// <summary>
    /// The progress of a download.
    /// </summary>
    public partial class DownloadingPopup : UserControl
    {
        public DownloadingPopup()
        {
            InitializeComponent();
        }

        public bool? DialogResult { get; set; }
    }
}
