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
    }
}
