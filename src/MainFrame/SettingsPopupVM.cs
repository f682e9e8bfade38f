/*
 * Backs a settings popup. It loads option values from the plugin host's environment variables, a
 * language list from an XML resource embedded in the assembly, the connected devices, and a list
 * of backup files recorded as registry subkeys. Most edits only change bound properties:
 * ConfirmGeneralCommand compares each one with the host's current value, writes only those that
 * differ to the registry, and then closes the window passed as its parameter. The crash-report
 * option is the exception and is written the moment it changes. Choosing a device rebuilds four
 * sync entries whose dates come from Metadata.Sync files under application data, and the checked
 * entries can be reset by deleting their folders. Checked backup entries can be deleted from disk.
 */
using System;
using System.Collections.Generic;
using Kies.MVVM;
using Microsoft.Win32;
using System.Collections.ObjectModel;
using System.Windows.Input;
using System.Windows;
using System.Windows.Controls;
using System.IO;
using System.Xml.Serialization;
using Kies.Interface;
using Kies.Interface.Util;
using Kies.Interface.Framework;
using Kies.Interface.Device;
using Kies.Interface.MainUI;
using Kies.UI.Dialogs;
using Kies.Common.Util;
using Kies.Common.DeviceServiceLib.DeviceDataService;
using KiesMD = Kies.Common.MediaDB;
using RegistryManager = Kies.Common.Util.RegistryManager;
using System.Reflection;
using System.ComponentModel;
using Kies.Common.DeviceServiceLib.Interface.DeviceManagement;
using Kies.Common.MainUI;
using System.Windows.Controls.Primitives;



namespace Kies.MainFrame
{
    class SettingsPopupVM : ViewModelBase
    {
        #region [폴더 선택]

        /// <summary>
        /// Folder picked in the folder dialog. It stays empty until a pick succeeds, and
        /// ConfirmGeneralCommand_execute writes it only when it is non-empty and differs from the
        /// host's DefaultFolder.
        /// </summary>
        string SaveDefaultFolder = "";       

        #endregion

        #region [FileList(TreeView에 백업한 폴더 목록 표시)]

        /// <summary>
        /// Backup entries shown in the tree. BackUpFileListUp fills it once from the registry, and
        /// BackUpFilesDeleteCommand_Execute removes entries whose files were deleted.
        /// </summary>
        private ObservableCollection<BackUpFilesInfo> _FileList = new ObservableCollection<BackUpFilesInfo>();

        public ObservableCollection<BackUpFilesInfo> FileList
        {
            get
            {
                // Recreates the collection if something set it to null, so callers and bindings
                // never get null from this getter.
                if (this._FileList == null) this._FileList = new ObservableCollection<BackUpFilesInfo>();
                return this._FileList;
            }
            set
            {
                this._FileList = value;
                OnPropertyChanged("FileList");
            }
        }

        private BackUpFilesInfo _currentSBUFileInfo;

        /// <summary>
        /// The selected backup row. Its setter ties DeleteSBUEnable to whether a row is selected,
        /// while ItemCheckUnCheckCommand_Execute ties the same flag to the check boxes, so
        /// whichever runs last decides the button state.
        /// </summary>
        public BackUpFilesInfo CurrentSBUFileInfo
        {
            get
            {
                return _currentSBUFileInfo;
            }

            set
            {
                _currentSBUFileInfo = value;

                if (_currentSBUFileInfo != null)
                {
                    DeleteSBUEnable = true;
                }
                else
                {
                    DeleteSBUEnable = false;
                }

                OnPropertyChanged("CurrentSBUFileInfo");
            }
        }

        #endregion
             
        /// <summary>
        /// Scratch list holding the checked backups during one delete. It is cleared at the start
        /// of each delete, so nothing carries over between runs.
        /// </summary>
        ObservableCollection<BackUpFilesInfo> SelectedBackupItems = new ObservableCollection<BackUpFilesInfo>();

        /// <summary>
        /// The host must be stored before init runs, because init and everything it calls read
        /// Pluginhost.EnvironVar and DeviceCenter. The backup list is loaded afterwards.
        /// </summary>
        public SettingsPopupVM(IPluginHost pluginhost)
        {
            this.Pluginhost = pluginhost;

            init();
            BackUpFileListUp();
        }

        /// <summary>
        /// Copies the host's current settings into the bound properties so the dialog opens showing
        /// them. Because the IsAutoRun setter records a CRM action whenever it receives true,
        /// loading an enabled autorun records that action too. The language list must be loaded
        /// before CurrentRegistryCommand looks up the current language in it. GetDeviceInfoInfo may
        /// also fill SyncInfoList as a side effect.
        /// </summary>
        public void init()
        {
            IsAutoRun = Pluginhost.EnvironVar.IsAutoRun;            
            IsNotifyUpdate = Pluginhost.EnvironVar.IsNotifyUpdate;
            IsAutoResizeImage = Pluginhost.EnvironVar.IsAutoResizeImage;
            IsVideoAutoTranscoding = Pluginhost.EnvironVar.IsVideoAutoTranscoding;
            DefaultFolderPath = Pluginhost.EnvironVar.DefaultFolder;

            // Assigns the backing field directly. If the resource cannot be read it stays null;
            // CurrentRegistryCommand accepts a null list and returns null in that case.
            _LanguageInfoLIst = GetLanguageInfo();
            _DeviceInfoList = GetDeviceInfoInfo();
            CurrentRegistry = CurrentRegistryCommand(_LanguageInfoLIst);

            IsEnableKiesHelper = Pluginhost.EnvironVar.IsEnableKiesHelper;

            InitIsSendMobileLogAutomaticallyChecked();
        }

        /// <summary>
        /// Deserializes the language list from a manifest resource. Any failure is written to the
        /// console and gives null instead of an exception. The finally block disposes the resource
        /// stream on both the success and the failure path.
        /// </summary>
        private List<LanguageInfo> GetLanguageInfo()
        {
            List<LanguageInfo> resultData = null;            
            Stream XmlStream = null;

            try
            {                
                XmlSerializer serializer = new XmlSerializer(typeof(List<LanguageInfo>));
                // GetManifestResourceStream returns null when no resource has this name, and
                // whatever Deserialize then throws ends up in the catch below.
                XmlStream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("Kies.Settings.XML.Locale.xml");               
                resultData = serializer.Deserialize(XmlStream) as List<LanguageInfo>;

                return resultData;

            }
            catch (System.Exception ex)
            {
                System.Console.WriteLine(ex.Message);

                return null;
            }
            finally
            {
                if (XmlStream != null)
                    XmlStream.Dispose();
            }
        }
        /// <summary>
        /// Language chosen in the dialog. The setter raises no change notification, so the view
        /// only sees a new value that it sets itself. ConfirmGeneralCommand_execute persists this
        /// entry's Locale.
        /// </summary>
        private LanguageInfo _CurrentRegistry = null;
        public LanguageInfo CurrentRegistry
        {
            get
            {
                return _CurrentRegistry;
            }
            set
            {
                _CurrentRegistry = value;
            }
        }

        /// <summary>
        /// Returns the first entry whose Locale text equals the host's Locale, or null when the
        /// list is null or nothing matches. For example, with entries for locales A and B and a
        /// host locale equal to B, the B entry is returned and becomes the initial selection.
        /// </summary>
        public LanguageInfo CurrentRegistryCommand(List<LanguageInfo> list)
        {
            if (list != null)
            {
                string locale = Pluginhost.EnvironVar.Locale;

                foreach (LanguageInfo LI in list)
                {
                    if (LI.Locale.ToString() == locale)
                    {
                        return LI;
                    }
                }
            }

            return null;
        }

        private IPluginHost Pluginhost { get; set; }

        public Stream SchemaXMLStream { get; set; }

        /// <summary>
        /// Builds one DeviceInfo for each connected device. If at least one device is found, it
        /// marks a device as connected, selects the first one and fills the sync list for it. If
        /// the connected-device query itself throws, it returns null, and the DeviceInfoList getter
        /// then substitutes an empty list.
        /// </summary>
        private List<DeviceInfo> GetDeviceInfoInfo()
        {
            List<DeviceInfo> deviceInfoList = new List<DeviceInfo>();

            try
            {
                IList<IDeviceInfo> deviceList = Pluginhost.DeviceCenter.GetConnectedDeviceList();

                foreach (IDeviceInfo info in deviceList)
                {
                    // A device whose connection info cannot be read is left out; the others stay.
                    try
                    {
                        string Displayname = info.DisplayName.ToString();
                        if (DeviceType.Phone == info.Type)
                        {
                            // Phones show their number in parentheses; a display name X with
                            // number 123 becomes "X (123)".
                            Displayname = Displayname + " (" + info.PhoneNumber.ToString() + ")";
                        }

                        IDeviceHelper DeviceHelper = Pluginhost.DeviceCenter.GetDeviceHelper(info);
                        IDeviceConnection DeviceConnectionType = (IDeviceConnection)DeviceHelper.Device.GetPCLinkConnection();

                        // D8 pads the connection ID with zeros to at least eight digits; an ID of
                        // 42 becomes "00000042". This string is part of the sync folder names
                        // built in SelectionDeviceChangedCommand_Execute.
                        string ConnectionID = String.Format("{0:D8}", ((IDeviceConnectionInfo)DeviceConnectionType).DeviceConnectionID);

                        deviceInfoList.Add(new DeviceInfo(Displayname, info.DisplayName, ConnectionID));
                    }
                    catch (Exception e)
                    {
                        THNRLogger.Log(e.ToString());
                    }
                }

                // CurrentDevice must be set before SelectionDeviceChangedCommand_Execute runs,
                // because that method reads its Displayname and ConnectionID without a null check.
                if (deviceInfoList.Count > 0)
                {
                    IsConnectDevice = true;

                    CurrentDevice = deviceInfoList[0];

                    SelectionDeviceChangedCommand_Execute();
                }


                return deviceInfoList;

            }
            catch
            {
                return null;
            }
        }

        private DeviceInfo _CurrentDevice;
        /// <summary>
        /// Device whose sync history is shown. Both SelectionDeviceChangedCommand_Execute and the
        /// sync-reset path depend on it being non-null.
        /// </summary>
        public DeviceInfo CurrentDevice
        {
            get
            {
                return _CurrentDevice;
            }
            set
            {
                _CurrentDevice = value;

                OnPropertyChanged("CurrentDevice");
            }
        }

        private bool _IsConnectDevice = false;
        /// <summary>
        /// Set to true only in GetDeviceInfoInfo and never cleared in this class, so it stays false
        /// when no device could be read.
        /// </summary>
        public bool IsConnectDevice
        {
            get
            {
                return _IsConnectDevice;
            }
            set
            {
                _IsConnectDevice = value;

                OnPropertyChanged("IsConnectDevice");
            }
        }

        private bool _isAutoRun;

        public bool IsAutoRun
        {
            get
            {
                return this._isAutoRun;
            }
            set
            {
                this._isAutoRun = value;
                // Records a CRM action every time true is assigned, including the assignment made
                // while init loads the stored value.
                if (value == true)
                {
                    this.Pluginhost.CRMManager.AddAction(CRM_Category.CRM_4, MainAction.SaveLogOut, true);
                }
                OnPropertyChanged("IsAutoRun");
            }
        }

        private bool _IsEnableKiesHelper;

        public bool IsEnableKiesHelper
        {
            get
            {
                return _IsEnableKiesHelper;
            }
            set
            {
                _IsEnableKiesHelper = value;
                OnPropertyChanged("IsEnableKiesHelper");
            }
        }


        private bool _isNotifyUpdate;

        public bool IsNotifyUpdate
        {
            get
            {
                return this._isNotifyUpdate;
            }
            set
            {
                this._isNotifyUpdate = value;
                OnPropertyChanged("IsNotifyUpdate");
            }
        }

        private bool _isAutoResizeImage;

        public bool IsAutoResizeImage
        {
            get
            {
                return this._isAutoResizeImage;
            }
            set
            {
                this._isAutoResizeImage = value;
                OnPropertyChanged("IsAutoResizeImage");
            }
        }

        private bool _isVideoAutoTranscoding;

        public bool IsVideoAutoTranscoding
        {
            get
            {
                return this._isVideoAutoTranscoding;
            }
            set
            {
                this._isVideoAutoTranscoding = value;
                OnPropertyChanged("IsVideoAutoTranscoding");
            }
        }


        IOpenFolderDialog _commonDlg;
        string _DefaultFolderPath;

        /// <summary>
        /// The host's folder dialog is fetched on first access and then cached, so every later call
        /// reuses the same dialog instance.
        /// </summary>
        public IOpenFolderDialog CommonDialog
        {
            get
            {
                if (this._commonDlg == null)
                {
                    this._commonDlg = this.Pluginhost.CommonDialog.OpenFolderDlg;
                }
                return this._commonDlg;
            }
        }

        public string DefaultFolderPath
        {
            get
            {
                return this._DefaultFolderPath;
            }
            set
            {
                this._DefaultFolderPath = value;
                OnPropertyChanged("DefaultFolderPath");
            }
        }
        private string _LocalVersion;

        /// <summary>
        /// This and the next four text properties are refreshed each time WPF queries
        /// UpdateNowCommand_CanExecute.
        /// </summary>
        public string LocalVersion
        {
            get
            {
                return this._LocalVersion;
            }
            set
            {
                this._LocalVersion = value;
                OnPropertyChanged("LocalVersion");
            }
        }

        private string _LastestUpdate;

        public string LastestUpdate
        {
            get
            {
                return this._LastestUpdate;
            }
            set
            {
                this._LastestUpdate = value;
                OnPropertyChanged("LastestUpdate");
            }
        }

        private string _QuavilorKies;

        public string QuavilorKies
        {
            get
            {
                return this._QuavilorKies;
            }
            set
            {
                this._QuavilorKies = value;
                OnPropertyChanged("QuavilorKies");
            }
        }

        private string _PressUpdateButton;

        public string PressUpdateButton
        {
            get
            {
                return this._PressUpdateButton;
            }
            set
            {
                this._PressUpdateButton = value;
                OnPropertyChanged("PressUpdateButton");
            }
        }

        private string _ExcuteUpdate;

        public string ExcuteUpdate
        {
            get
            {
                return this._ExcuteUpdate;
            }
            set
            {
                this._ExcuteUpdate = value;
                OnPropertyChanged("ExcuteUpdate");
            }
        }


        List<ToWebItem> _WebList;

        public List<ToWebItem> WebList
        {
            get
            {
                if (this._WebList == null) { this._WebList = new List<ToWebItem>(); }
                return this._WebList;
            }
        }

        List<LanguageInfo> _LanguageInfoLIst;

        /// <summary>
        /// Returns an empty list instead of null when the language resource could not be loaded, so
        /// the bound list never sees null.
        /// </summary>
        public List<LanguageInfo> LanguageInfoList
        {
            get
            {
                if (this._LanguageInfoLIst == null) { this._LanguageInfoLIst = new List<LanguageInfo>(); }
                return this._LanguageInfoLIst;
            }
        }

        List<DeviceInfo> _DeviceInfoList;

        /// <summary>
        /// Falls back to an empty list when GetDeviceInfoInfo returned null.
        /// </summary>
        public List<DeviceInfo> DeviceInfoList
        {
            get
            {
                if (this._DeviceInfoList == null) { this._DeviceInfoList = new List<DeviceInfo>(); }
                return this._DeviceInfoList;
            }
        }

        ObservableCollection<SyncInfo> _SyncInfoList;

        /// <summary>
        /// Holds the four sync entries (contact, calendar, task, memo) for CurrentDevice, rebuilt
        /// by SelectionDeviceChangedCommand_Execute.
        /// </summary>
        public ObservableCollection<SyncInfo> SyncInfoList
        {
            get
            {
                if (this._SyncInfoList == null) { this._SyncInfoList = new ObservableCollection<SyncInfo>(); }
                return this._SyncInfoList;
            }
        }

        bool _IsInputuse_Checked;

        public bool IsInputuse_Checked
        {
            get
            {
                return _IsInputuse_Checked;
            }
            set
            {
                _IsInputuse_Checked = value;
            }
        }

        bool _IsUseSyncReset;

        /// <summary>
        /// Drives ClickSyncResetCommand's CanExecute. CheckChanged_Execute sets it to true while at
        /// least one sync entry is checked for deletion.
        /// </summary>
        public bool IsUseSyncReset
        {
            get
            {
                return _IsUseSyncReset;
            }
            set
            {
                _IsUseSyncReset = value;

                OnPropertyChanged("IsUseSyncReset");
            }
        }

        bool deleteSBUEnable = false;

        /// <summary>
        /// Enables the backup-delete button; it is set from the current selection, from the check
        /// boxes, and reset after a delete.
        /// </summary>
        public bool DeleteSBUEnable
        {
            get
            {
                return deleteSBUEnable;
            }
            set
            {
                deleteSBUEnable = value;
                OnPropertyChanged("DeleteSBUEnable");
            }
        }
        
        RelayCommand _DefaultFolderSelectCommand;

        public ICommand DefaultFolderSelectCommand
        {
            get
            {
                if (this._DefaultFolderSelectCommand == null)
                {
                    this._DefaultFolderSelectCommand = new RelayCommand(execute => this.DefalutFolderSelectCommand_execute(), canexecute => { return true; });
                }
                return this._DefaultFolderSelectCommand;
            }
        }
        /// <summary>
        /// Shows the folder dialog and, on OK, stores the chosen path both for display and for
        /// saving. A FileNotFoundException clears both, so Confirm then skips the folder write; any
        /// other exception propagates to the caller.
        /// </summary>
        public void DefalutFolderSelectCommand_execute()
        {
            try
            {
                if (this.CommonDialog.ShowDialog())
                {
                    this.DefaultFolderPath = this.CommonDialog.SelectedPath;
                    this.SaveDefaultFolder = this.DefaultFolderPath;

                }
            }
            catch (System.IO.FileNotFoundException e)
            {
                this.DefaultFolderPath = String.Empty;
                this.SaveDefaultFolder = String.Empty;
             }
        }

        bool _isSendMobileLogAutomaticallyChecked;
        /// <summary>
        /// Unlike the other options, this one goes to the registry as soon as it changes, before
        /// the backing field is updated. Assigning the current value again writes nothing, and
        /// Cancel does not undo it.
        /// </summary>
        public bool IsSendMobileLogAutomaticallyChecked
        {
            get
            {
                return _isSendMobileLogAutomaticallyChecked;
            }
            set
            {                
                if (_isSendMobileLogAutomaticallyChecked != value)
                {
                    SetIsSendMobileLogAutomaticallyChecked(value);
                    _isSendMobileLogAutomaticallyChecked = value;
                    OnPropertyChanged("IsSendMobileLogAutomaticallyChecked");
                }
            }
        }

        /// <summary>
        /// Writes CrashReportOption as the string "true" or "false". It writes only when the
        /// application's key already exists under the current user; the key is opened just to test
        /// that and is closed at once. Every exception is swallowed, so a failed write leaves the
        /// registry unchanged without any notice.
        /// </summary>
        private void SetIsSendMobileLogAutomaticallyChecked(bool value)
        {
            string REG_AUTORUN = @"HKEY_CURRENT_USER\Software\Quavilor\Kies2.0\";
            try
            {
                RegistryKey serviceCheckKey = Registry.CurrentUser.OpenSubKey(@"Software\Quavilor\Kies2.0");
                if (serviceCheckKey == null)
                    return;
                serviceCheckKey.Close();
                if (true == value)
                    Registry.SetValue(REG_AUTORUN, "CrashReportOption", "true");
                else
                    Registry.SetValue(REG_AUTORUN, "CrashReportOption", "false");
            }
            catch
            {

            }
        }

        /// <summary>
        /// Loads CrashReportOption through the property setter, comparing the text
        /// case-insensitively. A missing key, an empty value or any other text leaves the field at
        /// its default of false.
        /// </summary>
        private void InitIsSendMobileLogAutomaticallyChecked()
        {
            string REG_AUTORUN = @"HKEY_CURRENT_USER\Software\Quavilor\Kies2.0\";
            try
            {
                RegistryKey serviceCheckKey = Registry.CurrentUser.OpenSubKey(@"Software\Quavilor\Kies2.0");
                if (serviceCheckKey == null)
                    return;
                serviceCheckKey.Close();
                // The value is read by full path; when the value is absent the "" default comes
                // back, so the empty check that follows leaves the option unchanged.
                String str = Registry.GetValue(REG_AUTORUN, "CrashReportOption", "").ToString();
                if (false == String.IsNullOrEmpty( str))
                {
                    if (str.ToLower().Equals("true"))
                        IsSendMobileLogAutomaticallyChecked = true;
                    else if (str.ToLower().Equals("false"))
                        IsSendMobileLogAutomaticallyChecked = false;
                }
            }
            catch
            {
                // Any read failure turns the option on, and because this goes through the setter
                // it also tries to write "true" back.
                IsSendMobileLogAutomaticallyChecked = true;
            }
        }

         RelayCommand _ConfirmGeneralCommand;

        public ICommand ConfirmGeneralCommand
        {
            get
            {
                if (this._ConfirmGeneralCommand == null)
                {
                    this._ConfirmGeneralCommand = new RelayCommand(this.ConfirmGeneralCommand_execute, canexecute => { return true; });
                }
                return this._ConfirmGeneralCommand;
            }
        }
        /// <summary>
        /// The parameter is expected to be the popup window. Each setting is compared with the
        /// host's value and written only if it differs, so an unchanged dialog writes nothing. A
        /// registry exception propagates out of this method, which leaves the window open and skips
        /// the settings after it. The window is closed only when the parameter really is a
        /// SettingsPopup.
        /// </summary>
        public void ConfirmGeneralCommand_execute(object sender)
        {
            SettingsPopup SettingWindow = sender as SettingsPopup;

            // Written only after a successful folder pick that differs from the current folder;
            // the host's InitDefaultFolder runs before the new path is stored.
            if (SaveDefaultFolder != Pluginhost.EnvironVar.DefaultFolder && SaveDefaultFolder != "")
            {
                this.Pluginhost.EnvironVar.InitDefaultFolder();
                RegistryManager.SetValue<string>("", "DefaultFolder", SaveDefaultFolder, RegistryValueKind.String);
            }

            // Written only when a language is selected, it has a Locale, and that Locale differs
            // from the host's.
            if (CurrentRegistry != null && CurrentRegistry.Locale != this.Pluginhost.EnvironVar.Locale && CurrentRegistry.Locale != null)
            {
                RegistryManager.SetValue<string>("", "Language", CurrentRegistry.Locale, RegistryValueKind.String);
            }

            // Autorun is stored as DWORD 1 or 0, and the device-service auto-start flag is set to
            // the same value, so the two stay in step.
            if (this.IsAutoRun != this.Pluginhost.EnvironVar.IsAutoRun)
            {
                if (this.IsAutoRun == true)
                {
                    RegistryManager.SetValue<int>("", "AutoRun", 1, RegistryValueKind.DWord);
                    Kies.Common.DeviceServiceLib.DeviceDataService.RegistryManager.SetAutoStartWhenDeviceConnect(true);
                }
                else
                {
                    RegistryManager.SetValue<int>("", "AutoRun", 0, RegistryValueKind.DWord);
                    Kies.Common.DeviceServiceLib.DeviceDataService.RegistryManager.SetAutoStartWhenDeviceConnect(false);
                }
            }

            if (this.IsEnableKiesHelper != this.Pluginhost.EnvironVar.IsEnableKiesHelper)
            {
                // The flag is stored as DWORD 1 or 0, and the Windows Run entry under the current
                // user is then added or removed to match it.
                RegistryManager.SetValue<int>("", "IsEnableKiesHelper", IsEnableKiesHelper ? 1 : 0, RegistryValueKind.DWord);

                if (this.IsEnableKiesHelper == true)
                {
                    // The Run value holds the quoted path of the helper executable in the install
                    // folder, followed by /s. TrimEnd prevents a doubled separator: an install
                    // path of C:\App\ gives "C:\App\KiesHelper.exe" /s.
                    Registry.SetValue(Registry.CurrentUser.ToString() + @"\Software\Microsoft\Windows\CurrentVersion\Run\", "KiesHelper", "\"" + RegistryManager.InstallPath.TrimEnd('\\') + "\\KiesHelper.exe\" /s");
                }
                else
                {
                    string regPath = "Software\\Microsoft\\Windows\\CurrentVersion\\Run";
                    // The Run key is opened for writing. The value is deleted only if it is
                    // present, because DeleteValue throws for a missing value, and the finally
                    // block disposes the key even if the delete fails.
                    RegistryKey rk = Registry.CurrentUser.OpenSubKey(regPath, true);

                    try
                    {
                        if (rk != null && rk.GetValue("KiesHelper") != null)
                        {
                            rk.DeleteValue("KiesHelper");
                        }
                    }
                    finally
                    {
                        if (rk != null)
                        {
                            rk.Dispose();
                        }
                    }
                }
            }

            // The next three settings follow the same pattern: a DWORD 1 or 0 is written only when
            // the bound value differs from the host's.
            if (this.IsNotifyUpdate != this.Pluginhost.EnvironVar.IsNotifyUpdate)
            {


                if (IsNotifyUpdate == true)
                {
                    RegistryManager.SetValue<int>("", "NotifyUpdate", 1, RegistryValueKind.DWord);

                }
                else
                {
                    RegistryManager.SetValue<int>("", "NotifyUpdate", 0, RegistryValueKind.DWord);
                }
            }

            if (this.IsAutoResizeImage != this.Pluginhost.EnvironVar.IsAutoResizeImage)
            {


                if (IsAutoResizeImage == true)
                {
                    RegistryManager.SetValue<int>("", "AutoResizeImage", 1, RegistryValueKind.DWord);
                }
                else
                {
                    RegistryManager.SetValue<int>("", "AutoResizeImage", 0, RegistryValueKind.DWord);
                }
            }

            if (this.IsVideoAutoTranscoding != this.Pluginhost.EnvironVar.IsVideoAutoTranscoding)
            {


                if (IsVideoAutoTranscoding == true)
                {
                    RegistryManager.SetValue<int>("", "VideoAutoTranscoding", 1, RegistryValueKind.DWord);
                }
                else
                {
                    RegistryManager.SetValue<int>("", "VideoAutoTranscoding", 0, RegistryValueKind.DWord);
                }

            }
            if (SettingWindow != null)
                SettingWindow.Close();
        }

        RelayCommand _CancelGeneralCommand;

        public ICommand CancelGeneralCommand
        {
            get
            {
                if (this._CancelGeneralCommand == null)
                {
                    this._CancelGeneralCommand = new RelayCommand(this.CancelGeneralCommand_execute, canexecute => { return true; });
                }
                return this._CancelGeneralCommand;
            }
        }
        /// <summary>
        /// Closes the popup without writing anything; only the crash-report option, which was saved
        /// when it changed, stays in effect.
        /// </summary>
        public void CancelGeneralCommand_execute(object sender)
        {
            SettingsPopup SettingWindow = sender as SettingsPopup;

            if (SettingWindow != null)
                SettingWindow.Close();
        }

        RelayCommand _SelectionDeviceChangedCommand;

        public ICommand SelectionDeviceChangedCommand
        {
            get
            {
                if (this._SelectionDeviceChangedCommand == null)
                {
                    // The command parameter is ignored, and the rebuild always uses the current
                    // value of CurrentDevice.
                    this._SelectionDeviceChangedCommand = new RelayCommand(execute => this.SelectionDeviceChangedCommand_Execute(), canexecute => { return true; });
                }
                return this._SelectionDeviceChangedCommand;
            }
        }

        RelayCommand _currentRegistryChangeCommand;

        public ICommand CurrentRegistryChangeCommand
        {
            get
            {
                if (this._currentRegistryChangeCommand == null)
                {
                    this._currentRegistryChangeCommand = new RelayCommand(execute => this.CurrentRegistryChangeCommand_Execute(), canexecute => { return true; });
                }
                return this._currentRegistryChangeCommand;
            }
        }
        /// <summary>
        /// Shows the restart message when the selected language differs from the host's locale. The
        /// loop sets Hidden after each entry that does not decide the question, and it sets Visible
        /// and stops at the host's entry if that entry is not the selection. With [A, B], host
        /// locale B and A selected, A sets Hidden and then B sets Visible. With B selected, both
        /// set Hidden. An empty list leaves the value as it was.
        /// </summary>
        private void CurrentRegistryChangeCommand_Execute()
        {
            string locale = this.Pluginhost.EnvironVar.Locale;

            foreach (LanguageInfo LI in _LanguageInfoLIst)
            {
                if (LI.Locale.ToString() == locale && LI.Equals(CurrentRegistry) == false)
                {
                    VisibleCurrentRegistryMessage = Visibility.Visible;

                    break;
                }

                VisibleCurrentRegistryMessage = Visibility.Hidden;
            }

            OnPropertyChanged("VisibleCurrentRegistryMessage");
        }

        /// <summary>
        /// Auto-property without change notification, which is why the method above raises it by
        /// name. Its default is Visibility.Visible, the enum's zero value.
        /// </summary>
        public Visibility VisibleCurrentRegistryMessage {get;set;}


        RelayCommand _ClickSyncResetCommand;

        public ICommand ClickSyncResetCommand
        {
            get
            {
                if (this._ClickSyncResetCommand == null)
                {
                    // CanExecute simply reflects IsUseSyncReset, so the reset button is enabled
                    // only while some sync entry is checked.
                    this._ClickSyncResetCommand = new RelayCommand(execute => this.ClickSyncResetCommand_Execute(), canexecute => { return ClickSyncResetCommandCanExecute(); });
                }
                return this._ClickSyncResetCommand;
            }
        }
        private bool ClickSyncResetCommandCanExecute()
        {
            if (IsUseSyncReset == true) { return true; }

            return false;
        }

        RelayCommand _CheckChanged;
        public ICommand CheckChanged
        {
            get
            {
                if (this._CheckChanged == null)
                {
                    this._CheckChanged = new RelayCommand(execute => this.CheckChanged_Execute(), canexecute => { return true; });
                }
                return this._CheckChanged;
            }
        }
        /// <summary>
        /// Sets IsUseSyncReset to true as soon as one entry is checked for deletion, and to false
        /// when none is. It changes nothing when there is no device or the list is empty. Each
        /// SyncInfo raises its CheckChanged event into this method.
        /// </summary>
        public void CheckChanged_Execute()
        {
            if (CurrentDevice == null) { return; }

            if (SyncInfoList.Count > 0)
            {
                foreach (SyncInfo SI in SyncInfoList)
                {
                    if (SI.IsDeleteSync == true)
                    {
                        IsUseSyncReset = true;
                        return;
                    }
                }

                IsUseSyncReset = false;
            }
        }

        

        /// <summary>
        /// Replaces the list with four new entries for CurrentDevice. Each one gets a folder key of
        /// the form Sync_&lt;kind&gt;_&lt;display name&gt;_&lt;connection ID&gt;; for example,
        /// display name P and ID 00000042 give Sync_Contact_P_00000042. The calendar entry uses the
        /// Schedule kind. The method dereferences CurrentDevice directly, so it must be non-null.
        /// </summary>
        public void SelectionDeviceChangedCommand_Execute()
        {
            SyncInfoList.Clear();

            #region [Contact]

            SyncInfo ContactSyncInfo = new SyncInfo(Kies.Locale.Resources.Res.MNU_Contact);
            ContactSyncInfo.Folderpath = String.Format("Sync_Contact_{0}_{1}", CurrentDevice.Displayname, CurrentDevice.ConnectionID);

            // A null result means no Metadata.Sync file was found, or the scan of a matching
            // folder failed, and both cases display the no-history text.
            string result = GetLastSyncTime(ContactSyncInfo.Folderpath);

            if (result == null)
            {
                ContactSyncInfo.LastSyncDate = Kies.Locale.Resources.Res.MNU_Synchistorynon;
            }
            else
            {
                ContactSyncInfo.LastSyncDate = Kies.Locale.Resources.Res.MNU_SyncLastSyncDate + " : " + result;
            }

            #endregion

            #region [Calendar]

            SyncInfo CalendarSyncInfo = new SyncInfo(Kies.Locale.Resources.Res.MNU_Calendar);
            CalendarSyncInfo.Folderpath = String.Format("Sync_Schedule_{0}_{1}", CurrentDevice.Displayname, CurrentDevice.ConnectionID);

            result = GetLastSyncTime(CalendarSyncInfo.Folderpath);

            if (result == null)
            {
                CalendarSyncInfo.LastSyncDate = Kies.Locale.Resources.Res.MNU_Synchistorynon;
            }
            else
            {
                CalendarSyncInfo.LastSyncDate = Kies.Locale.Resources.Res.MNU_SyncLastSyncDate + " : " + result;
            }
            #endregion

            #region [Task]

            SyncInfo TaskSyncInfo = new SyncInfo(Kies.Locale.Resources.Res.MNU_Task);
            TaskSyncInfo.Folderpath = String.Format("Sync_Task_{0}_{1}", CurrentDevice.Displayname, CurrentDevice.ConnectionID);

            result = GetLastSyncTime(TaskSyncInfo.Folderpath);

            if (result == null)
            {
                TaskSyncInfo.LastSyncDate = Kies.Locale.Resources.Res.MNU_Synchistorynon;
            }
            else
            {
                TaskSyncInfo.LastSyncDate = Kies.Locale.Resources.Res.MNU_SyncLastSyncDate + " : " + result;
            }

            #endregion

            #region [Memo]


            SyncInfo MemoSyncInfo = new SyncInfo(Kies.Locale.Resources.Res.MNU_Memo);
            MemoSyncInfo.Folderpath = String.Format("Sync_Memo_{0}_{1}", CurrentDevice.Displayname, CurrentDevice.ConnectionID);

            result = GetLastSyncTime(MemoSyncInfo.Folderpath);

            if (result == null)
            {
                MemoSyncInfo.LastSyncDate = Kies.Locale.Resources.Res.MNU_Synchistorynon;
            }
            else
            {
                MemoSyncInfo.LastSyncDate = Kies.Locale.Resources.Res.MNU_SyncLastSyncDate + " : " + result;
            }

            #endregion

            // Handlers are attached to the new objects only, so the entries cleared above no
            // longer call CheckChanged_Execute through this list.
            ContactSyncInfo.CheckChanged += this.CheckChanged_Execute;
            SyncInfoList.Add(ContactSyncInfo);

            CalendarSyncInfo.CheckChanged += this.CheckChanged_Execute;
            SyncInfoList.Add(CalendarSyncInfo);

            TaskSyncInfo.CheckChanged += this.CheckChanged_Execute;
            SyncInfoList.Add(TaskSyncInfo);

            MemoSyncInfo.CheckChanged += this.CheckChanged_Execute;
            SyncInfoList.Add(MemoSyncInfo);

            OnPropertyChanged("SyncInfoList");

        }

        /// <summary>
        /// Looks at the direct subfolders of a fixed folder under roaming application data whose
        /// names contain Target as a substring. In each one it searches all levels for
        /// Metadata.Sync files and keeps the latest LastWriteTime, which it returns formatted with
        /// the current culture. It returns null when the base folder or the files are missing, and
        /// also when any matching folder throws during the search.
        /// </summary>
        public string GetLastSyncTime(String Target)
        {
            DateTime LastSyncTime = new DateTime();

            DirectoryInfo DI = new DirectoryInfo(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\Samsung\Kies");

            if (DI.Exists == true)
            {
                DirectoryInfo[] dirs = DI.GetDirectories();

                foreach (DirectoryInfo dir in dirs)
                {
                    if (dir.Name.Contains(Target) == true)
                    {
                        try
                        {
                            FileInfo[] files = dir.GetFiles("Metadata.Sync", SearchOption.AllDirectories);


                            foreach (FileInfo file in files)
                            {
                                // Year 1 marks the default DateTime, meaning no file has been seen
                                // yet, so the first file is taken as it is and later files replace
                                // it only when they are newer.
                                if (LastSyncTime.Year == 1)
                                {
                                    LastSyncTime = file.LastWriteTime;
                                }
                                else if (LastSyncTime < file.LastWriteTime)
                                {
                                    LastSyncTime = file.LastWriteTime;
                                }
                            }
                        }
                        catch (System.Exception ex)
                        {
                            return null;
                        }
                    }
                }
            }

            if (LastSyncTime.Year == 1) { return null; }

            return LastSyncTime.ToString();
        }

        /// <summary>
        /// For each entry checked for deletion, recursively deletes every direct subfolder whose
        /// name contains that entry's folder key, using the same substring match as
        /// GetLastSyncTime. A folder that cannot be deleted is silently skipped.
        /// </summary>
        public void ClickSyncResetCommand_Execute()
        {
            if (CurrentDevice != null && SyncInfoList.Count != 0)
            {
                foreach (SyncInfo SI in SyncInfoList)
                {
                    if (SI.IsDeleteSync == true)
                    {
                        DirectoryInfo DI = new DirectoryInfo(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\Samsung\Kies");

                        if (DI.Exists == true)
                        {
                            DirectoryInfo[] dirs = DI.GetDirectories();

                            foreach (DirectoryInfo dir in dirs)
                            {
                                if (dir.Name.Contains(SI.Folderpath) == true)
                                {
                                    try
                                    {
                                        dir.Delete(true);
                                    }
                                    catch (System.Exception ex)
                                    {
                                    }
                                }                            
                            }
                        }
                    }
                }
            }

            // The list is rebuilt so the dates reflect the deletion, and CheckChanged_Execute then
            // recomputes IsUseSyncReset from the new entries.
            SelectionDeviceChangedCommand_Execute();
            CheckChanged_Execute();
        }


        RelayCommand _BackUpFilesDeleteCommand;

        public ICommand BackUpFilesDeleteCommand
        {
            get
            {
                if (this._BackUpFilesDeleteCommand == null)
                {
                    this._BackUpFilesDeleteCommand = new RelayCommand(execute => this.BackUpFilesDeleteCommand_Execute(), canexecute => { return true; });
                }
                return this._BackUpFilesDeleteCommand;
            }
        }

        /// <summary>
        /// Collects the checked backups and lists their names in an OK/Cancel prompt; nothing is
        /// deleted unless the user presses OK. The loop runs over SelectedBackupItems rather than
        /// FileList, which is what allows FileList.Remove inside it. After a confirmed run the
        /// delete button is disabled whether or not an error occurred.
        /// </summary>
        public void BackUpFilesDeleteCommand_Execute()
        {
            SelectedBackupItems.Clear();

            // 삭제 기능 
            if (FileList != null && FileList.Count > 0)
            {
                foreach (BackUpFilesInfo backupFileInfo in FileList)
                {
                    if (backupFileInfo.ChbBackupList)
                    {
                        SelectedBackupItems.Add(backupFileInfo);
                    }
                }
            }

            if (SelectedBackupItems.Count > 0)
            {
                // Each name is followed by a newline; the backups a and b give "a\nb\n", which is
                // passed as the format argument of the message.
                string itemNameToDisplayInMsgBox = "";
                foreach (BackUpFilesInfo selectedItem in SelectedBackupItems)
                {
                    itemNameToDisplayInMsgBox += (selectedItem.FileName + "\n");
                }
                if (KiesMessageBox.Show(string.Format(Kies.Locale.Resources.Res.MSG_DeleteBackupFile + "\n" + Kies.Locale.Resources.Res.MSG_NotRestoreFile, itemNameToDisplayInMsgBox), Kies.Locale.Resources.Res.MNU_Notify, MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                {
                    try
                    {
                        // 파일 삭제 
                        foreach (BackUpFilesInfo selectedItem in SelectedBackupItems)
                        {
                            // A backup that cannot be deleted is reported and stays listed; the
                            // others are still deleted. Registry entries are left behind and
                            // cleaned on the next open because their files are missing.
                            try
                            {
                                File.Delete(selectedItem.FullPath);

                                FileList.Remove(selectedItem);
                            }
                            catch (Exception e)
                            {
                                KiesMessageBox.Show(selectedItem.FileName + "\n" + e.Message, Kies.Locale.Resources.Res.MNU_Error, MessageBoxButton.OK, MessageBoxImage.Error);
                            }
                        }
                        DeleteSBUEnable = false;

                        SelectedBackupItems.Clear();
                    }
                    catch
                    {
                        DeleteSBUEnable = false;
                        SelectedBackupItems.Clear();
                    }
                }
            }
        }

        RelayCommand _ItemSelectionChangedCommand;

        public ICommand ItemSelectionChangedCommand
        {
            get
            {
                if (this._ItemSelectionChangedCommand == null)
                {
                    this._ItemSelectionChangedCommand = new RelayCommand(this.ItemSelectionChangedCommand_Execute, param => { return true; });
                }
                return this._ItemSelectionChangedCommand;
            }
        }

        /// <summary>
        /// The parameter is expected to be the mouse event args. A click on a backup row toggles
        /// that row's check and then refreshes the dependent flags. Clicks whose target is the
        /// CheckBox itself, or whose target is not a FrameworkElement bound to a BackUpFilesInfo,
        /// are not toggled here.
        /// </summary>
        public void ItemSelectionChangedCommand_Execute(object sender)
        {
            MouseButtonEventArgs e = sender as MouseButtonEventArgs;

            if (e == null || e.Device == null || e.Device.Target == null)
            {
                return;
            }

            CheckBox checkBox = e.Device.Target as CheckBox;
            if (checkBox != null)
            {
                return;
            }

            FrameworkElement element = e.Device.Target as FrameworkElement;
            if (element == null)
            {
                return;
            }

            BackUpFilesInfo backupFile = element.DataContext as BackUpFilesInfo;
            if (backupFile != null)
            {
                if (backupFile.ChbBackupList)
                {
                    backupFile.ChbBackupList = false;
                }
                else
                {
                    backupFile.ChbBackupList = true;
                }
                ItemCheckUnCheckCommand_Execute(null);
            }
        }


        RelayCommand _ItemCheckUnCheckCommand;

        public ICommand ItemCheckUnCheckCommand
        {
            get
            {
                if (this._ItemCheckUnCheckCommand == null)
                {
                    this._ItemCheckUnCheckCommand = new RelayCommand(this.ItemCheckUnCheckCommand_Execute, param => { return true; });
                }
                return this._ItemCheckUnCheckCommand;
            }
        }

        /// <summary>
        /// Recomputes both flags in one pass: DeleteSBUEnable is true if any row is checked, and
        /// AllChecked is true if every row is checked. For example, three rows with two checked
        /// give true and false. The field is written directly because the AllChecked setter would
        /// overwrite every row. An empty list clears both flags.
        /// </summary>
        public void ItemCheckUnCheckCommand_Execute(object sender)
        {
            bool allCheck = true;
            if (FileList.Count <= 0)
            {
                _AllChecked = false;
                DeleteSBUEnable = false;
                OnPropertyChanged("AllChecked");
                return;
            }

            bool existChecked = false;

            foreach (BackUpFilesInfo backupFile in FileList)
            {
                if (backupFile.ChbBackupList)
                {
                    existChecked = true;
                }
                else
                {
                    allCheck = false;
                }
            }

            if (existChecked)
            {
                DeleteSBUEnable = true;
            }
            else
            {
                DeleteSBUEnable = false;
            }

            if (allCheck)
            {
                _AllChecked = true;
            }
            else
            {
                _AllChecked = false;
            }
            OnPropertyChanged("AllChecked");
        }


        bool _AllChecked = false;

        /// <summary>
        /// Setting this pushes the value onto every row's check, so it works as a select-all or
        /// clear-all switch. The getter only reports the last value stored.
        /// </summary>
        public bool AllChecked
        {
            get
            {
                return this._AllChecked;
            }
            set
            {
                this._AllChecked = value;
                if (!this._AllChecked && FileList != null)
                {
                    for (int index = 0; index < FileList.Count; index++)
                    {
                        FileList[index].ChbBackupList = false;
                    }
                }
                else if (this._AllChecked && FileList != null)
                {
                    for (int index = 0; index < FileList.Count; index++)
                    {
                        FileList[index].ChbBackupList = true;
                    }
                }
                OnPropertyChanged("AllChecked");
            }
        }


        RelayCommand _UpdateNowCommand;

        public ICommand UpdateNowCommand
        {
            get
            {
                if (this._UpdateNowCommand == null)
                {
                    this._UpdateNowCommand = new RelayCommand(execute => this.UpdateNowCommand_Execute(), canexecute => { return this.UpdateNowCommand_CanExecute(); });
                }
                return this._UpdateNowCommand;
            }
        }
        /// <summary>
        /// Runs whenever WPF queries the command's state. It reloads the installed version text
        /// from the host and clears the other three texts as a side effect, and it always allows
        /// the command.
        /// </summary>
        public bool UpdateNowCommand_CanExecute()
        {
            LocalVersion = Pluginhost.EnvironVar.LocalVer;
            LastestUpdate = Kies.Locale.Resources.Res.MSG_InstalledVersion + " : Ver." + Pluginhost.EnvironVar.LocalVer;
            QuavilorKies = "";
            PressUpdateButton = "";
            ExcuteUpdate = "";

            return true;
        }
        /// <summary>
        /// After the host's version-check dialog closes, the notify-update option is reloaded from
        /// the host, which replaces any unsaved change to that check box.
        /// </summary>
        public void UpdateNowCommand_Execute()
        {
            Pluginhost.ShowVersionCheckDlg();

            IsNotifyUpdate = Pluginhost.EnvironVar.IsNotifyUpdate;
        }

        /// <summary>
        /// Lists backups recorded as subkeys of a BnR key under the application's registry key for
        /// the current user. CreateSubKey creates that key if it is missing. Each subkey name
        /// becomes the displayed file name, and its FullPath value points to the file. An entry
        /// with an empty FullPath is skipped and kept. If the file no longer exists, the subkey is
        /// deleted, which is how entries left behind by deletes get cleaned. Any exception closes
        /// the key and ends the listing, keeping the entries already added.
        /// </summary>
        private void BackUpFileListUp()
        {
            string REG_BACKUP = @"HKEY_CURRENT_USER\Software\Quavilor\Kies2.0\BnR\";

            string REG_BACKUP2 = @"Software\Quavilor\Kies2.0\BnR\";
            RegistryKey regRoot = null;
            try
            {
                regRoot = Registry.CurrentUser.CreateSubKey(REG_BACKUP2);
                if (regRoot == null)
                    return;
                string[] subKeyNames = regRoot.GetSubKeyNames();

                foreach (string SubName in subKeyNames)
                {
                    BackUpFilesInfo fileInfo = new BackUpFilesInfo();
                    string REG_SUBDIR = REG_BACKUP + SubName;
                    // Registry.GetValue returns the "" default when FullPath is absent. A
                    // non-string value would make this cast throw and end the whole listing.
                    string sEventPath = (string)Registry.GetValue(REG_SUBDIR, "FullPath", "");
                    if (sEventPath.Length > 0)
                    {
                        if (File.Exists(sEventPath))
                        {
                            FileInfo file = new FileInfo(sEventPath);
                            fileInfo.FullPath = sEventPath;
                            fileInfo.ModelName = (string)Registry.GetValue(REG_SUBDIR, "Model", "");
                            fileInfo.FileName = SubName;
                            // The date shown is the file's creation date in short format, and the
                            // size is the file length in bytes.
                            fileInfo.BackupDate = file.CreationTime.ToShortDateString();
                            fileInfo.BackupSize = file.Length;
                            fileInfo.PhoneNumber = (string)Registry.GetValue(REG_SUBDIR, "PhoneNumber", "");
                            // Only the exact, case-sensitive string TRUE turns a category icon on.
                            // A missing value falls back to FALSE, and any other text leaves that
                            // visibility property at its default.
                            if ((string)Registry.GetValue(REG_SUBDIR, "Phonebook", "FALSE") == "TRUE")
                            {
                                fileInfo.PhonbookImgVisiblity = System.Windows.Visibility.Visible;
                            }
                            if ((string)Registry.GetValue(REG_SUBDIR, "Configuration", "FALSE") == "TRUE")
                            {
                                fileInfo.ConfigurationImgVisiblity = System.Windows.Visibility.Visible;
                            }
                            if ((string)Registry.GetValue(REG_SUBDIR, "Bookmark", "FALSE") == "TRUE")
                            {
                                fileInfo.BookmarkImgVisiblity = System.Windows.Visibility.Visible;
                            }
                            if ((string)Registry.GetValue(REG_SUBDIR, "Photo", "FALSE") == "TRUE")
                            {
                                fileInfo.PhotoImgVisiblity = System.Windows.Visibility.Visible;
                            }
                            if ((string)Registry.GetValue(REG_SUBDIR, "Music", "FALSE") == "TRUE")
                            {
                                fileInfo.MusicImgVisiblity = System.Windows.Visibility.Visible;
                            }
                            if ((string)Registry.GetValue(REG_SUBDIR, "Video", "FALSE") == "TRUE")
                            {
                                fileInfo.VideoImgVisiblity = System.Windows.Visibility.Visible;
                            }
                            if ((string)Registry.GetValue(REG_SUBDIR, "Calendar", "FALSE") == "TRUE")
                            {
                                fileInfo.CalendarVisiblity = System.Windows.Visibility.Visible;
                            }
                            if ((string)Registry.GetValue(REG_SUBDIR, "Memo", "FALSE") == "TRUE")
                            {
                                fileInfo.MemoVisiblity = System.Windows.Visibility.Visible;
                            }
                            if ((string)Registry.GetValue(REG_SUBDIR, "Task", "FALSE") == "TRUE")
                            {
                            }
                            if ((string)Registry.GetValue(REG_SUBDIR, "Message", "FALSE") == "TRUE")
                            {
                                fileInfo.MessageVisiblity = System.Windows.Visibility.Visible;
                            }
                            if ((string)Registry.GetValue(REG_SUBDIR, "Others", "FALSE") == "TRUE")
                            {
                                fileInfo.OthersVisiblity = System.Windows.Visibility.Visible;
                            }
                            if ((string)Registry.GetValue(REG_SUBDIR, "Email", "FALSE") == "TRUE")
                            {
                                fileInfo.EmailVisiblity = System.Windows.Visibility.Visible;
                            }
                            if ((string)Registry.GetValue(REG_SUBDIR, "Account", "FALSE") == "TRUE")
                            {
                            }
                            if ((string)Registry.GetValue(REG_SUBDIR, "Network", "FALSE") == "TRUE")
                            {
                                fileInfo.NetVisiblity = System.Windows.Visibility.Visible;
                            }
                            if ((string)Registry.GetValue(REG_SUBDIR, "Call", "FALSE") == "TRUE")
                            {
                                fileInfo.CallVisiblity = System.Windows.Visibility.Visible;
                            }
                            if ((string)Registry.GetValue(REG_SUBDIR, "Application", "FALSE") == "TRUE")
                            {
                                fileInfo.ApplicationVisiblity = System.Windows.Visibility.Visible;
                            }
                            if ((string)Registry.GetValue(REG_SUBDIR, "DRM", "FALSE") == "TRUE")
                            {
                            }
                            if ((string)Registry.GetValue(REG_SUBDIR, "ETC", "FALSE") == "TRUE")
                            {
                                fileInfo.EtcVisiblity = System.Windows.Visibility.Visible;
                            }
                            if ((string)Registry.GetValue(REG_SUBDIR, "NAVIGATION", "FALSE") == "TRUE")
                            {
                                fileInfo.NeviVisiblity = System.Windows.Visibility.Visible;
                            }

                            FileList.Add(fileInfo);
                        }
                        else 
                        {
                            // DeleteSubKey throws if the stale subkey has child keys, and that
                            // exception stops the rest of the scan.
                            Registry.CurrentUser.DeleteSubKey(REG_BACKUP2 + SubName);
                        }
                    }
                }

                // Closed on the normal path; the catch closes it on the failure path.
                regRoot.Close();
            }
            catch
            {
                if (regRoot != null)
                    regRoot.Close();
            }
        }
    }
}
