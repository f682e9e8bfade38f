using System.Windows.Controls;

namespace Kies.Common.DeviceService.Popup
{
    /// <summary>
    /// The list of firmware updates to recover.
    /// </summary>
    public partial class FirmwareRestoreListPopup : UserControl
    {
        public FirmwareRestoreListPopup()
        {
            InitializeComponent();
        }
    }
}
