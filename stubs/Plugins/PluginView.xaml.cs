// Stand-in for the main views of the plugins Kies hosts: it shows its plugin's Description.
using System.Windows.Controls;

namespace Kies.Stubs.Plugins
{
    public partial class PluginView : UserControl
    {
        public PluginView()
        {
            InitializeComponent();
        }
    }
}
