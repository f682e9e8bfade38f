using System.Windows;

namespace Kies.Common.MainUI.View
{
    /// <summary>
    /// The window shown while the main window loads.
    /// </summary>
    public partial class SplashWindow : Window
    {
        public SplashWindow()
        {
            InitializeComponent();
        }
    }
}
