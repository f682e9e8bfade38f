using System;
using Kies.MVVM;

namespace Kies.Common.MainUI.ViewModel
{
    public class BluetoothConnectionVM : ViewModelBase
    {
        public bool IsAvailbleBluetooth()
        {
            throw new NotImplementedException();
        }
    }
}
