using Kies.MVVM;

namespace Kies.Common.DeviceService.ViewModel
{
    public class FirmWareRestoreVM : ViewModelBase
    {
    }
}
