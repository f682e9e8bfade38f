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

        public bool? DialogResult { get; set; }
    }
}
