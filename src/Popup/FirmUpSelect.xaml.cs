/*
 * Lets the user pick a local firmware file through the IOpenFileDialog passed in, keeps the chosen
 * name in FilePath and then ends the hosting dialog window with the result true.
 */
using System.Windows;
using System.Windows.Controls;
using Kies.Interface.MainUI;

namespace Kies.Popup
{
    /// <summary>
    /// Chooses a local firmware file; choosing one ends the popup with FilePath set.
    /// </summary>
    public partial class FirmUpSelect : UserControl
    {
        private readonly IOpenFileDialog _openFileDialog;

        public FirmUpSelect(IOpenFileDialog openFileDialog)
        {
            _openFileDialog = openFileDialog;
            InitializeComponent();
        }

        public string FilePath { get; private set; }

        private void ui_btnSelectFile_Click(object sender, RoutedEventArgs e)
        {
            if (_openFileDialog.ShowDialog())
            {
                FilePath = _openFileDialog.FileName;
                // Setting DialogResult closes the window and works only if it was opened with
                // ShowDialog. A cancelled file dialog leaves FilePath null and the window open.
                Window.GetWindow(this).DialogResult = true;
            }
        }
    }
}
