using System.Windows;
using System.Windows.Controls;

namespace Kies.MainFrame
{
    /// <summary>
    /// The settings, shown in a popup frame.
    /// </summary>
    public partial class SettingsPopup : UserControl
    {
        public SettingsPopup()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Closes the frame the popup is shown in.
        /// </summary>
        public void Close()
        {
            Window window = Window.GetWindow(this);
            if (window != null)
            {
                window.Close();
            }
        }
    }
}
