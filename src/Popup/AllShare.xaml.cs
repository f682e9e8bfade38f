using System.Windows;
using System.Windows.Controls;

namespace Kies.Popup
{
    /// <summary>
    /// The notice that AllShare is not installed, asking whether to download it.
    /// </summary>
    public partial class AllShare : UserControl
    {
        public AllShare()
        {
            InitializeComponent();
        }

        /// <summary>
        /// True when the user chose to download; null while the notice was closed without a choice.
        /// </summary>
        public bool? DialogResult { get; set; }

        private void DownloadButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            Window.GetWindow(this).Close();
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Window.GetWindow(this).Close();
        }
    }
}
