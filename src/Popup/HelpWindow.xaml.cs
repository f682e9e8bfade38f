using System.Windows;

namespace Kies.Popup
{
    /// <summary>
    /// The help for a locale and region.
    /// </summary>
    public partial class HelpWindow : Window
    {
        public HelpWindow(string locale, string region)
        {
            InitializeComponent();
        }
    }
}
