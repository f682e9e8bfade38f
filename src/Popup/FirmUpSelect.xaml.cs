using System.Windows.Controls;
using Kies.Interface.MainUI;

namespace Kies.Popup
{
    /// <summary>
    /// Chooses a local firmware file.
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
    }
}
