/*
 * Backs the firmware recovery list: it loads the recorded failed updates on construction, exposes
 * them with a selection, and offers a command that recovers the selected device and then reloads
 * the list. The list and the selection raise PropertyChanged so that a bound view refreshes after
 * a recovery.
 */
using System.Collections.Generic;
using System.Windows.Input;
using Kies.Common.DeviceServiceLib.FirmwareUpdate.Downloader;
using Kies.Common.DeviceServiceLib.FirmwareUpdate.FirmwareUpdateAgentHelper;
using Kies.MVVM;

namespace Kies.Common.DeviceService.ViewModel
{
    /// <summary>
    /// The recovery list of failed firmware updates; restarts the recovery of the chosen one.
    /// </summary>
    public class FirmWareRestoreVM : ViewModelBase
    {
        private List<RecoveryInfo> _recoveryList;
        private RecoveryInfo _selectedRecovery;
        private RelayCommand _startRecoveryCommand;

        public FirmWareRestoreVM()
        {
            _recoveryList = DownloaderUtil.GetRecoveryList();
        }

        public List<RecoveryInfo> RecoveryList
        {
            get
            {
                return _recoveryList;
            }
            private set
            {
                _recoveryList = value;
                OnPropertyChanged("RecoveryList");
            }
        }

        public RecoveryInfo SelectedRecovery
        {
            get
            {
                return _selectedRecovery;
            }
            set
            {
                _selectedRecovery = value;
                OnPropertyChanged("SelectedRecovery");
            }
        }

        public ICommand StartRecoveryCommand
        {
            get
            {
                if (_startRecoveryCommand == null)
                {
                    // Built lazily once; the can-execute test keeps the command disabled until an
                    // entry is selected, so execution through the command always has a non-null
                    // SelectedRecovery.
                    _startRecoveryCommand = new RelayCommand((execute) => StartRecoveryCommand_Execute(), (canexecute) => SelectedRecovery != null);
                }
                return _startRecoveryCommand;
            }
        }

        /// <summary>
        /// Has the agent recover the chosen device, then shows what is left to recover.
        /// </summary>
        public void StartRecoveryCommand_Execute()
        {
            FUSAgentHelper.Instance.StartFUS((int)FUSType.Recovery, SelectedRecovery.DeviceID);
            // Reloading through the private setter rather than the field raises PropertyChanged,
            // so a bound list shows the recovery list as it stands after the recovery.
            RecoveryList = DownloaderUtil.GetRecoveryList();
        }
    }
}
