using System.Windows.Controls;

namespace Kies.MainFrame.Popup
{
    /// <summary>
    /// Tells of an unhandled exception and asks whether to ignore it, quit or retry.
    /// </summary>
    public partial class ExceptionPopup : UserControl
    {
        public ExceptionPopup()
        {
            InitializeComponent();
        }
    }
}
