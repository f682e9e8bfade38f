/*
 * Shows the program information panel. Its OK button closes whichever window hosts the panel,
 * which it finds through Window.GetWindow.
 */
using System.Windows;
using System.Windows.Controls;

namespace Kies.Popup
{
    /// <summary>
    /// The program information: version and licence.
    /// </summary>
    public partial class ProgramInfo : UserControl
    {
        public ProgramInfo()
        {
            InitializeComponent();
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            Window.GetWindow(this).Close();
        }
    }
}
