/*
 * Acts as the main window's view model. Lazily created RelayCommands handle loading, title-bar
 * drag, resizing, maximize and restore, shortcuts, closing and the main menu. The constructor
 * stops blocking processes and listens for display changes. LoadedCommand_Execute then runs a
 * one-time start sequence: a splash on its own STA thread, menu building, plugin loading, the
 * installer report and background firmware checks. Maximize is emulated by sizing the window to a
 * screen's working area, with IsMazimized and the Remembered* values holding the restore
 * rectangle. Menu items are created first and bound to commands afterwards.
 */
namespace Kies.MainFrame
{
    using GongSolutions.Wpf.DragDrop;
    using Kies.Common;
    using Kies.Common.MainUI.View;
    using Kies.Common.MainUI.ViewModel;
    using Kies.Common.MediaDB;
    using Kies.Common.StoreManager;
    using Kies.Common.Util;
    using Kies.Framework;
    using Kies.Interface;
    using Kies.Interface.Device;
    using Kies.Interface.Framework;
    using Kies.Interface.MainUI;
    using Kies.Interface.Multimedia;
    using Kies.Interface.Util;
    using Kies.Locale.Resources;
    using Kies.MainFrame.Popup;
    using Kies.MVVM;
    using Kies.Popup;
    using Kies.Properties;
    using Kies.Theme;
    using Kies.UI;
    using Kies.UI.Controls;
    using Kies.UI.Dialogs;
    using Kies.UI.Util;
    using Microsoft.Win32;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.IO;
    using System.Management;
    using System.Reflection;
    using System.Security.Cryptography;
    using System.Security.Principal;
    using System.Threading;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Data;
    using System.Windows.Documents;
    using System.Windows.Input;
    using System.Windows.Interop;
    using System.Windows.Media;
    using System.Windows.Media.Animation;
    using System.Windows.Shapes;
    using System.Windows.Threading;
    using CmdAgentLib;
    using Kies.Common.MediaPlay.Video;
    using Screen = System.Windows.Forms.Screen;

    /// <summary>
    /// MainWindowVM
    /// </summary>
    public partial class MainWindowVM : ViewModelBase
    {
        /// <summary>
        /// PluginHost
        /// </summary>
        private KiesPluginHost _pluginHost;

        /// <summary>
        /// PluginHost
        /// </summary>
        public KiesPluginHost PluginHost
        {
            // Created lazily without locking. LoadedCommand_Execute reaches it on the UI thread
            // through InitMenu before starting any worker thread, so those threads find the host
            // already built.
            get
            {
                if (_pluginHost == null)
                {
                    _pluginHost = new KiesPluginHost();
                }

                return _pluginHost;
            }
        }

        /// <summary>
        /// m_hWnd
        /// </summary>
        private IntPtr hWindow = IntPtr.Zero;

        /// <summary>
        /// _IsActive
        /// </summary>
        private bool _IsActive;

        /// <summary>
        /// double _SideBarMaxWidth
        /// </summary>
        private double _SideBarMaxWidth = 628;

        /// <summary>
        /// double _MainDockPanelWidth
        /// </summary>
        private double _MainDockPanelWidth;

        /// <summary>
        /// double _MainDockPanelHeight
        /// </summary>
        private double _MainDockPanelHeight;

        /// <summary>
        /// bool _IsButtonMaximized
        /// </summary>
        private bool _IsButtonMaximized;

        /// <summary>
        /// string _ToolTipStringMaxButton
        /// </summary>
        private string _ToolTipStringMaxButton;

        /// <summary>
        /// _RightThumbHorizontalAlignment
        /// </summary>
        private HorizontalAlignment _RightThumbHorizontalAlignment = HorizontalAlignment.Right;

        /// <summary>
        /// 마지막 업데이트 체크인지
        /// </summary>
        private bool _IsNotifyLastVersion;

        /// <summary>
        /// _isLoadedCommandCalled
        /// </summary>
        private bool _isLoadedCommandCalled = false;

        /// <summary>
        /// _LoadedCommand
        /// </summary>
        private RelayCommand _LoadedCommand;

        /// <summary>
        /// SplashWindow
        /// </summary>
        private SplashWindow _splashWindow;

        /// <summary>
        /// _TitlebarMouseLeftButtonDownCommand
        /// </summary>
        private RelayCommand _TitlebarMouseLeftButtonDownCommand;

        /// <summary>
        /// Last Title Click TickCount
        /// </summary>
        private int _LastTitleClickTickCount = 0;

        /// <summary>
        /// _PreviewMouseLeftButtonDownCommand
        /// </summary>
        private RelayCommand _PreviewMouseLeftButtonDownCommand;

        /// <summary>
        /// _MediaControllerLoadedCommand
        /// </summary>
        private RelayCommand _MediaControllerLoadedCommand;

        /// <summary>
        /// _MediaControllerVM
        /// </summary>
        private MediaControllerVM _MediaControllerVM;

        /// <summary>
        /// isMediaControllerLoadedCommandCalled
        /// </summary>
        private bool isMediaControllerLoadedCommandCalled = false;

        /// <summary>
        /// _IsStatusBarLoadedCommandCalled
        /// </summary>
        private bool _IsStatusBarLoadedCommandCalled = false;

        /// <summary>
        /// _StatusBarLoadedCommand
        /// </summary>
        private RelayCommand _StatusBarLoadedCommand;

        /// <summary>
        /// _SizeChangedCommand
        /// </summary>
        private RelayCommand _SizeChangedCommand;

        /// <summary>
        /// _ContentAreaSizeChangedCommand
        /// </summary>
        private RelayCommand _ContentAreaSizeChangedCommand;

        /// <summary>
        /// _PreviewKeyDownCommand
        /// </summary>
        private RelayCommand _PreviewKeyDownCommand;

        /// <summary>
        /// _DeactivatedCommand
        /// </summary>
        private RelayCommand _DeactivatedCommand;

        /// <summary>
        /// _ActivatedCommand
        /// </summary>
        private RelayCommand _ActivatedCommand;

        /// <summary>
        /// _MinimizeCommand
        /// </summary>
        private RelayCommand _MinimizeCommand;

        /// <summary>
        /// _MaximizeCommand
        /// </summary>
        private RelayCommand _MaximizeCommand;

        /// <summary>
        /// double _RememberedLeft
        /// </summary>
        private double _RememberedLeft;

        /// <summary>
        /// double _RememberedTop
        /// </summary>
        private double _RememberedTop;

        /// <summary>
        /// _ClosingCommand
        /// </summary>
        private RelayCommand _ClosingCommand;

        /// <summary>
        /// _DefaultThemeCommand
        /// </summary>
        private RelayCommand _DefaultThemeCommand;

        /// <summary>
        /// _SimpleThemeCommand
        /// </summary>
        private RelayCommand _SimpleThemeCommand;

        /// <summary>
        /// _ClosedCommand
        /// </summary>
        private RelayCommand _ClosedCommand;

        /// <summary>
        /// _SidebarDragDeltaCommand
        /// </summary>
        private RelayCommand _SidebarDragDeltaCommand;

        /// <summary>
        /// _RightThumbResizeDragDeltaCommand
        /// </summary>
        private RelayCommand _RightThumbResizeDragDeltaCommand;

        /// <summary>
        /// _checkEmergency
        /// </summary>
        private DispatcherTimer _checkEmergency;

        /// <summary>
        /// Set by LoadedCommand_Execute when it starts the live-update check, so a repeated start
        /// sequence cannot launch that check twice. Read outside through
        /// IsAlreadyExecuteLiveUpdate; the Check Update menu item calls the service directly and
        /// ignores it.
        /// </summary>
        private bool _isAlreadyExecuteLiveUpdate;

        /// <summary>
        /// _CloseMenuCommand
        /// </summary>
        private RelayCommand _CloseMenuCommand;

        /// <summary>
        /// _settingsCommand
        /// </summary>
        private RelayCommand _settingsCommand;

        /// <summary>
        /// _UpdateConfirmCommand
        /// </summary>
        private RelayCommand _UpdateConfirmCommand;

        /// <summary>
        /// _SerialSearchCommand
        /// </summary>
        private RelayCommand _SerialSearchCommand;

        /// <summary>
        /// _ConnectToBluetoothDeviceCommand
        /// </summary>
        private RelayCommand _ConnectToBluetoothDeviceCommand;

        /// <summary>
        /// _RunDriverInstallCommand
        /// </summary>
        private RelayCommand _RunDriverInstallCommand;

        /// <summary>
        /// List of driver id (vid, pid)
        /// </summary>
        private List<string[]> _listDriverID;

        /// <summary>
        /// KiesInfomationCommand
        /// </summary>
        private RelayCommand _KiesInfomationCommand;

        /// <summary>
        /// _kiesHelpCommand
        /// </summary>
        private RelayCommand _kiesHelpCommand;

        /// <summary>
        /// _helpWin
        /// </summary>
        private HelpWindow _helpWin;

        /// <summary>
        /// _startRestoreMenuItemClickCommand
        /// </summary>
        private RelayCommand _startRestoreMenuItemClickCommand;

        /// <summary>
        /// _startFirmwareUpgradeSetupMenuItemClickCommand
        /// </summary>        
        private RelayCommand _startFirmwareUpgradeSetupMenuItemClickCommand;

        /// <summary>
        /// _execAllShareCommand
        /// </summary>
        private RelayCommand _execAllShareCommand;

        /// <summary>
        /// _forceCrashMenuCommand
        /// </summary>
        private RelayCommand _forceCrashMenuCommand;

        /// <summary>
        /// _execKiesVideoGuideCommand
        /// </summary>
        private RelayCommand _execKiesVideoGuideCommand;
        
        #region - Constructors

        /// <summary>
        /// Initializes a new instance of the MainWindowVM class.
        /// </summary>
        public MainWindowVM()
        {
            // While the application is shutting down, the view model is left unwired: no process
            // scan and no display-change handler.
            if (((App)Application.Current).IsShutDown)
            {
                return;
            }

            // A false result comes from a startup-execute run or from the user declining to close
            // the listed programs. The UI dispatcher is then shut down, and the handler below is
            // still attached.
            if (!KillNeedlessProcess())
            {
                System.Windows.Application.Current.Dispatcher.InvokeShutdown();
            }

            // SystemEvents is static, so this subscription keeps the view model reachable for as
            // long as it stays attached.
            SystemEvents.DisplaySettingsChanged += new EventHandler(SystemEvents_DisplaySettingsChanged);
        }

        #endregion
        #region - SystemEvent Handler

        /// <summary>
        /// SystemEvents_DisplaySettingsChanged
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">EventArgs e</param>
        private void SystemEvents_DisplaySettingsChanged(object sender, EventArgs e)
        {
            // Refits the window after a monitor or resolution change. Does nothing when the main
            // window is not a MainWindow.
            MainWindow mainWindow = System.Windows.Application.Current.MainWindow as MainWindow;

            if (mainWindow == null)
            {
                return;
            }

            // In the emulated maximized state, the window is resized to a working area. The saved
            // restore rectangle chooses the screen, the same way MaximizeCommand_Execute does.
            if (IsMazimized == true)
            {
                if (Screen.AllScreens.Length > 1)
                {
                    System.Drawing.Rectangle kiesRect = new System.Drawing.Rectangle((int)RememberedLeft, (int)RememberedTop, (int)RememberedWidth, (int)RememberedHeight);

                    //screen.WorkingArea는 display size
                    //screen.Bounds는 system display size (실제 display size)
                    System.Drawing.Rectangle screen = new System.Drawing.Rectangle();

                    bool isFind = false;
                    int maxLeft = 0;
                    int leftStartScreenIndex = 0;

                    // maxLeft starts at 0, so it changes only when some screen has a negative
                    // Left, and the leftmost such screen wins. Example: screens at -1920 and 0
                    // with a restore rectangle at Left -2000 give maxLeft -1920, and that screen
                    // is used. With no negative screen, maxLeft and the index stay 0, so any
                    // negative Left picks AllScreens[0].
                    GetMaxLeftFromScreen(ref maxLeft, ref leftStartScreenIndex);
                    
                    if (maxLeft > kiesRect.Left)
                    {
                        isFind = true;
                        screen = Screen.AllScreens[leftStartScreenIndex].WorkingArea;
                    }
                    else
                    {
                        // Otherwise the screen with the largest overlap is used. isFind stays
                        // false when the rectangle touches no screen.
                        screen = this.FindScreen(kiesRect, ref isFind);
                    }

                    if (isFind == true)
                    {
                        mainWindow.Left = screen.Left;
                        mainWindow.Top = screen.Top;
                        mainWindow.Width = screen.Width;
                        mainWindow.Height = screen.Height;
                    }
                    else
                    {
                        // No screen found: fall back to the primary work area from
                        // SystemParameters.
                        mainWindow.Left = System.Windows.SystemParameters.WorkArea.Left;
                        mainWindow.Top = System.Windows.SystemParameters.WorkArea.Top;
                        mainWindow.Width = System.Windows.SystemParameters.WorkArea.Width;
                        mainWindow.Height = System.Windows.SystemParameters.WorkArea.Height;
                    }
                }
                else
                {
                    mainWindow.Left = System.Windows.SystemParameters.WorkArea.Left;
                    mainWindow.Top = System.Windows.SystemParameters.WorkArea.Top;
                    mainWindow.Width = System.Windows.SystemParameters.WorkArea.Width;
                    mainWindow.Height = System.Windows.SystemParameters.WorkArea.Height;
                }

                // Frame resizing stays off in the maximized state. MaximizeCommand_Execute sets
                // the same mode on both maximize and restore.
                mainWindow.ResizeMode = ResizeMode.CanMinimize;
            }
            else
            {
                //Kies고의 MainWindow.MaxHeight값을 넘으면 세로/가로 사이즈를 Siting값을 조정 한후
                //윈도우 사이즈를 조정 한다
                if (SystemParameters.PrimaryScreenHeight <= MainDockPanelHeight)
                {
                    // Not maximized: a saved size that no longer fits the primary screen is
                    // clamped before it is reapplied. Example: a panel 1280 wide on a screen now
                    // 1024 wide gives MainWidth 1022, and height is clamped to the full screen
                    // height. MainDockPanelWidth and MainDockPanelHeight come from the last
                    // SizeChangedCommand_Execute.
                    Settings.Default.MainHeight = SystemParameters.PrimaryScreenHeight;
                }

                if (SystemParameters.PrimaryScreenWidth <= MainDockPanelWidth)
                {
                    Settings.Default.MainWidth = SystemParameters.PrimaryScreenWidth - 2;
                }

                this.SetWindowSizeFromSetting(System.Windows.Application.Current.MainWindow);
            }
        }

        #endregion
        #region - Start Kies Process

        /// <summary>
        /// KillNeedlessProcess
        /// </summary>
        /// <returns>no process is working</returns>
        public bool KillNeedlessProcess()
        {
            // Table of process names that block startup. Each is mapped to a NeedlessProcessEnum
            // group, and the user sees the group name, not the process name.
            IList<NeedlessProcessInfo> needlessProcess = new List<NeedlessProcessInfo>();
            needlessProcess.Add(new NeedlessProcessInfo("AMCOMS~1", NeedlessProcessEnum.PCManagerPlus));
            needlessProcess.Add(new NeedlessProcessInfo("PCManagerPlus_Main", NeedlessProcessEnum.PCManagerPlus));

            needlessProcess.Add(new NeedlessProcessInfo("NewPCStudio", NeedlessProcessEnum.NewPCStudio));
            needlessProcess.Add(new NeedlessProcessInfo("NPSAgent", NeedlessProcessEnum.NewPCStudio));

            needlessProcess.Add(new NeedlessProcessInfo("Dosirak", NeedlessProcessEnum.Dosirak));

            needlessProcess.Add(new NeedlessProcessInfo("Melon", NeedlessProcessEnum.Melon));

            needlessProcess.Add(new NeedlessProcessInfo("AMiniLauncher", NeedlessProcessEnum.KiesMini));
            needlessProcess.Add(new NeedlessProcessInfo("AMiniVersionCheck", NeedlessProcessEnum.KiesMini));

            // Becomes true when any listed name is found running.
            bool someProcessIsWorking = false;

            Process[] processList = Process.GetProcesses();
            
            //register에 remove key 값 넣어 준다 (crash report가 종료되고 났으므로 초기화 한다)
            RegistryManager.SetValue<int>(string.Empty, "IsAutoCrashReport", 0, RegistryValueKind.DWord);

            // IsAutoCrashReport was just reset to 0 and is set to 1 inside the loop if a process
            // named DRMMAIN runs. After the scan it tells whether that process was present in this
            // snapshot.
            foreach (Process proc in processList)
            {
                if (proc.ProcessName.ToUpper() == "DRMMAIN")
                {
                    RegistryManager.SetValue<int>(string.Empty, "IsAutoCrashReport", 1, RegistryValueKind.DWord);
                }

                // Names are compared upper-cased, so matching ignores case. When several instances
                // share a name, the last one seen replaces earlier ones in WorkingProcess, so only
                // that instance is killed later.
                foreach (NeedlessProcessInfo ea in needlessProcess)
                {
                    if (proc.ProcessName.ToUpper() == ea.ProcessName.ToUpper())
                    {
                        ea.WorkingProcess = proc;
                        someProcessIsWorking = true;
                    }
                }

                // These two names are killed at once, without asking and without counting as
                // blocking.
                if (proc.ProcessName.ToUpper() == "FUSBCOMMANDER")
                {
                    proc.Kill();
                }
                else if (proc.ProcessName.ToUpper() == "SELFMV2")
                {
                    proc.Kill();
                }
            }

            // Nothing blocking was found, so startup may continue.
            if (someProcessIsWorking == false)
            {
                return true;
            }

            // In startup-execute mode no dialog is shown, and the constructor then shuts down the
            // dispatcher.
            if (((App)Application.Current).IsStartUpExecute)
            {
                // 명령에 의해서 프로세스를 종료해야 할 때까지 리턴하지 않도록
                return false;
            }

            var message = Res.MSG_CannotRunKies + "\r\n";
            string list = "";
            // The enum is the outer loop, so each group is listed once, in declaration order. Two
            // running names of one group still give a single line with the group's enum name,
            // because break stops at the first running member.
            foreach (NeedlessProcessEnum en in Enum.GetValues(typeof(NeedlessProcessEnum)))
            {
                foreach (NeedlessProcessInfo ea in needlessProcess)
                {
                    if (ea.NeedlessProcEnum == en && ea.WorkingProcess != null)
                    {
                        list += "  - " + Enum.GetName(typeof(NeedlessProcessEnum), en) + "\r\n";
                        break;
                    }
                }
            }

            // Yes kills every recorded process and returns true. No shows a second notice with the
            // same list and returns false.
            var result = System.Windows.MessageBox.Show(message + list, "Kies", MessageBoxButton.YesNo, MessageBoxImage.Exclamation);

            if (result == MessageBoxResult.Yes)
            {
                foreach (NeedlessProcessInfo ea in needlessProcess)
                {
                    if (ea.WorkingProcess != null)
                    {
                        // Process.Kill does not wait for exit, so true may be returned while those
                        // processes are still closing.
                        ea.WorkingProcess.Kill();
                    }
                }
            }
            else
            {
                message = Res.MSG_CloseForRunKies + "\r\n";
                System.Windows.MessageBox.Show(message + list, "Kies", MessageBoxButton.OK, MessageBoxImage.Exclamation);

                return false;
            }

            return true;
        }
        #endregion
        #region - Binding Properties

        /// <summary>
        /// Gets or sets IsActive
        /// </summary>
        public bool IsActive
        {
            get
            {
                return _IsActive;
            }

            set
            {
                // Raises PropertyChanged only on an actual change, like the other plain setters in
                // this region.
                if (_IsActive != value)
                {
                    _IsActive = value;
                    OnPropertyChanged("IsActive");
                }
            }
        }

        /// <summary>
        /// Gets or sets SideBarMaxWidth
        /// </summary>
        public double SideBarMaxWidth
        {
            get
            {
                return _SideBarMaxWidth;
            }

            set
            {
                if (_SideBarMaxWidth != value)
                {
                    _SideBarMaxWidth = value;
                    OnPropertyChanged("SideBarMaxWidth");
                }
            }
        }

        /// <summary>
        /// Gets or sets the MainDockPanelWidth property.
        /// </summary>
        public double MainDockPanelWidth
        {
            get
            {
                return _MainDockPanelWidth;
            }

            set
            {
                if (_MainDockPanelWidth != value)
                {
                    _MainDockPanelWidth = value;
                    OnPropertyChanged("MainDockPanelWidth");
                }
            }
        }

        /// <summary>
        /// Gets or sets the MainDockPanelHeight property.
        /// </summary>
        public double MainDockPanelHeight
        {
            get
            {
                return _MainDockPanelHeight;
            }

            set
            {
                if (_MainDockPanelHeight != value)
                {
                    _MainDockPanelHeight = value;
                    OnPropertyChanged("MainDockPanelHeight");
                }
            }
        }

        /// <summary>
        /// Gets or sets the SideBarWidth property value.
        /// </summary>
        public double SideBarWidth
        {
            get
            {
                // 0 in Settings means no width was saved yet, so 190 is used.
                if (Settings.Default.SideBarWidth == 0)
                {
                    return 190;
                }
                else
                {
                    return Settings.Default.SideBarWidth;
                }
            }

            set
            {
                // Each assignment is saved at once, including every step of a sidebar drag and
                // every clamp in SizeChangedCommand_Execute. A save failure is only logged, and
                // the notification is still raised.
                Settings.Default.SideBarWidth = value;
                try
                {
                    Settings.Default.Save();
                }
                catch (Exception e)
                {
                    KiesLogger.Log(e.ToString());
                }

                OnPropertyChanged("SideBarWidth");
            }
        }

        /// <summary>
        /// ContentAreaWidth
        /// </summary>
        private double ContentAreaWidth
        {
            get;
            set;
        }

        /// <summary>
        /// IsButtonMaximized 판별.
        /// </summary>
        public bool IsButtonMaximized
        {
            get
            {
                return _IsButtonMaximized;
            }

            set
            {
                // Notifies on every assignment, even an unchanged one, and keeps the maximize
                // button's tooltip in step: true shows the restore text, false the maximize text.
                _IsButtonMaximized = value;
                OnPropertyChanged("IsButtonMaximized");

                if (value)
                {
                    this.ToolTipStringMaxButton = Res.MSG_ReturnSize;
                }
                else
                {
                    this.ToolTipStringMaxButton = Res.MSG_MaxiumSize;
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether IsMDGInstalled
        /// </summary>
        public bool IsMDGInstalled
        {
            get
            {
                // Registry.GetValue returns null when the key is missing, and the given default ""
                // when only DisplayName is missing. So an uninstall key without DisplayName still
                // counts as installed, while a non-string DisplayName reads as null.
                var displayName = Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\UnInstall\\{DD8E31B0-E088-4430-AA6A-6AB325676710}", "DisplayName", "") as string;

                if (displayName == null)
                {
                    // Second lookup in the 32-bit registry view used on 64-bit Windows.
                    displayName = Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Wow6432Node\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\{DD8E31B0-E088-4430-AA6A-6AB325676710}", "DisplayName", "") as string;

                    if (displayName == null)
                    {
                        return false;
                    }

                    return true;
                }

                return true;
            }
        }

        /// <summary>
        /// Gets or sets the ToolTipStringMaxButton property.
        /// </summary>
        public string ToolTipStringMaxButton
        {
            get
            {
                // Filled lazily from IsButtonMaximized on first read. After that, the
                // IsButtonMaximized setter keeps it current.
                if (_ToolTipStringMaxButton == null)
                {
                    if (IsButtonMaximized)
                    {
                        _ToolTipStringMaxButton = Res.MSG_ReturnSize;
                    }
                    else
                    {
                        _ToolTipStringMaxButton = Res.MSG_MaxiumSize;
                    }
                }

                return _ToolTipStringMaxButton;
            }

            set
            {
                _ToolTipStringMaxButton = value;
                OnPropertyChanged("ToolTipStringMaxButton");
            }
        }

        /// <summary>
        /// RightThumbHorizontalAlignment 설정.
        /// </summary>
        public HorizontalAlignment RightThumbHorizontalAlignment
        {
            get
            {
                return _RightThumbHorizontalAlignment;
            }

            set
            {
                if (_RightThumbHorizontalAlignment != value)
                {
                    _RightThumbHorizontalAlignment = value;
                    OnPropertyChanged("RightThumbHorizontalAlignment");
                }
            }
        }

        #endregion
        #region - Window Size Property

        /// <summary>
        /// IsNotifyLastVersion
        /// </summary>
        public bool IsNotifyLastVersion
        {
            set
            {
                this._IsNotifyLastVersion = value;
            }
        }

        /// <summary>
        /// MainScale
        /// </summary>
        private double MainScale
        {
            // Stays 0 until the first right-edge drag computes it in
            // RightThumbResizeDragDeltaCommand_Execute.
            get;
            set;
        }

        #endregion
        #region - Window Size Save/Get

        /// <summary>
        /// InitWindowSizeSetting
        /// </summary>
        public void InitWindowSizeSetting()
        {
            // Remembered* start from Settings. If the saved state is maximized,
            // MaximizeCommand_Execute then overwrites them with the rectangle
            // SetWindowSizeFromSetting has just applied, which is the one later restored.
            RememberedHeight = Settings.Default.MainHeight;
            RememberedWidth = Settings.Default.MainWidth;
            RememberedTop = Settings.Default.MainTop;
            RememberedLeft = Settings.Default.MainLeft;
            
            this.SetWindowSizeFromSetting(System.Windows.Application.Current.MainWindow);

            // IsMazimized is still false on first use, so this call takes the maximize branch.
            if (Settings.Default.IsMaximaized)
            {
                this.MaximizeCommand_Execute(System.Windows.Application.Current.MainWindow);
            }
        }

        #endregion

        #region - Start Kies

        /// <summary>
        /// Gets LoadedCommand.
        /// </summary>
        public ICommand LoadedCommand
        {
            get
            {
                if (_LoadedCommand == null)
                {
                    // Like the other command properties, created on first read and reused; this
                    // one ignores its parameter.
                    _LoadedCommand = new RelayCommand((execute) => LoadedCommand_Execute(), (canexecute) => true);
                }

                return _LoadedCommand;
            }
        }

        /// <summary>
        /// LoadedCommand_Execute: the start sequence, run once.
        /// </summary>
        public void LoadedCommand_Execute()
        {
            // WPF can raise Loaded more than once for the same window, so the start sequence runs
            // only on the first call.
            if (_isLoadedCommandCalled)
            {
                return;
            }

            _isLoadedCommandCalled = true;

            // The splash gets its own STA thread and dispatcher because the UI thread stays busy
            // with the synchronous steps below until the splash is closed.
            Thread splashThread = new Thread(new ThreadStart(SplashWindowPopupThread));
            splashThread.SetApartmentState(ApartmentState.STA);
            // Background, so the splash thread cannot keep the process alive.
            splashThread.IsBackground = true;
            splashThread.Start();

            // InitMenu also starts the two firmware-menu threads.
            InitMenu();

            // Subscribed before LoadPluginConfiguration, so property changes raised while plugins
            // load already re-hook the width handler.
            PluginHost.PluginTree.PropertyChanged += new PropertyChangedEventHandler(PluginTree_PropertyChanged);
            PluginHost.LoadPluginConfiguration();

            // Clears PluginHost.IsDeviceDetectTime after about 5 seconds, independently of the
            // rest of the sequence.
            Thread deviceDetectThread = new Thread(new ThreadStart(DeviceDetectTimeThread));
            deviceDetectThread.IsBackground = true;
            deviceDetectThread.Start();

            // Runs on the UI thread, including its WMI queries, while the splash is shown.
            // Failures inside it are logged there, so startup continues.
            InstallerCRMOperator.Do(PluginHost.CRMManager);

            // The splash window lives on its own dispatcher thread, so it is closed there.
            SpinWait.SpinUntil(() => _splashWindow != null, 5000);
            // If the splash thread has not created its window within 5000 ms, no close is
            // attempted.
            if (_splashWindow != null)
            {
                // Invoke is synchronous, so _splashWindow is already null when the host is told
                // below.
                _splashWindow.Dispatcher.Invoke(new Action(CloseSplashWindow));
            }
            // The host is told the splash is gone even when none appeared.
            PluginHost.SplashWindowClosed();

            // One-shot timer: its handler stops it, so CheckEmergencyRecovery runs once, about a
            // second later, once the UI thread is free.
            _checkEmergency = new DispatcherTimer();
            _checkEmergency.Interval = TimeSpan.FromSeconds(1);
            _checkEmergency.Tick += new EventHandler(CheckEmergencyRecovery);
            _checkEmergency.Start();

            // DoWork runs on a thread-pool thread. The firmware checks there marshal their dialogs
            // back through Application.Current.Dispatcher.
            BackgroundWorker fusThread = new BackgroundWorker();
            fusThread.DoWork += new DoWorkEventHandler(fusThread_DoWork);
            fusThread.RunWorkerAsync();

            if (!_isAlreadyExecuteLiveUpdate)
            {
                _isAlreadyExecuteLiveUpdate = true;
                PluginHost.LiveUpdater.StartLiveUpdateService_CheckNewPluginHost();
            }

            // Set whether or not the live-update call above ran, releasing anything that waits on
            // this event.
            PluginHost.PluginHostLiveUpdateFinishEvent.Set();
        }

        /// <summary>
        /// PluginTree_PropertyChanged
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void PluginTree_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Runs for every property change on the tree. The width handler is removed before
            // being added, so the current plugin's view model holds at most one subscription from
            // here however often this runs.
            if (this.PluginHost.PluginTree.CurrentPlugin != null)
            {
                IRichInfoArea iria = this.PluginHost.PluginTree.CurrentPlugin.MainView.DataContext as IRichInfoArea;

                if (iria != null)
                {
                    iria.RichInfoAreaWidthChanged -= new RichInfoAreaWidth(iria_RichInfoAreaWidthChanged);
                    iria.RichInfoAreaWidthChanged += new RichInfoAreaWidth(iria_RichInfoAreaWidthChanged);
                }
            }
        }

        /// <summary>
        /// DeviceDetectTimeThread
        /// </summary>
        public void DeviceDetectTimeThread()
        {
            // The local event is never signalled, so WaitOne acts as a 5-second pause before
            // IsDeviceDetectTime is cleared.
            AutoResetEvent autoEvent = new AutoResetEvent(false);
            autoEvent.WaitOne(5000);
            this.PluginHost.IsDeviceDetectTime = false;
            autoEvent.Close();
        }

        /// <summary>
        /// SplashWindowPopupThread
        /// </summary>
        private void SplashWindowPopupThread()
        {
            // Guard against a second splash if this runs again while one exists.
            if (_splashWindow != null)
            {
                return;
            }

            _splashWindow = new SplashWindow();
            _splashWindow.Title = "Splash Window";
            _splashWindow.ShowInTaskbar = false;
            _splashWindow.Show();
            // Closing the splash shuts down this thread's dispatcher, which ends Dispatcher.Run
            // below and lets the thread finish.
            _splashWindow.Closed += (e, s) => _splashWindow.Dispatcher.InvokeShutdown();

            // Pumps messages for the splash until the Closed handler shuts the dispatcher down.
            System.Windows.Threading.Dispatcher.Run();
        }

        /// <summary>
        /// Gets TitlebarMouseLeftButtonDownCommand.
        /// </summary>
        public ICommand TitlebarMouseLeftButtonDownCommand
        {
            get
            {
                if (_TitlebarMouseLeftButtonDownCommand == null)
                {
                    _TitlebarMouseLeftButtonDownCommand = new RelayCommand((execute) => this.TitlebarMouseLeftButtonDownCommand_Execute(execute), (canexecute) => true);
                }

                return _TitlebarMouseLeftButtonDownCommand;
            }
        }

        /// <summary>
        /// TitlebarMouseLeftButtonDownCommand_Execute
        /// </summary>
        /// <param name="sender">object sender</param>
        public void TitlebarMouseLeftButtonDownCommand_Execute(object sender)
        {
            // Any title-bar click closes the volume slider first.
            VolumeSliderClose();

            MainWindow mainWindow = sender as MainWindow;

            if (mainWindow != null)
            {
                bool doubleClick = false;

                // Double-click is detected by hand from tick counts. Clicks at 10000 and 10250 ms
                // are 250 apart and toggle maximize; clicks at 10000 and 10400 make the second one
                // start a drag.
                int tickCount = System.Environment.TickCount;

                if (_LastTitleClickTickCount > 0)
                {
                    //0.3초 이내에 두번 클릭이 일어나야 한다.(MSDN을 보면 Double Click check time은 0.5초 정도이다.) 
                    if ((tickCount - _LastTitleClickTickCount) < 300)
                    {
                        doubleClick = true;
                    }
                }

                // Every click updates the stamp, so a third quick click pairs with the second and
                // toggles again.
                _LastTitleClickTickCount = tickCount;

                if (doubleClick)
                {
                    // The button state is set to the target of the toggle first.
                    // MaximizeCommand_Execute then flips IsMazimized and sets it again.
                    if (IsMazimized == false)
                    {
                        this.IsButtonMaximized = true;
                    }
                    else
                    {
                        this.IsButtonMaximized = false;
                    }

                    this.MaximizeCommand_Execute(mainWindow);
                }
                else
                {
                    // Dragging is skipped while maximized, so the window stays on its working
                    // area.
                    if (IsMazimized == false)
                    {
                        try
                        {
                            mainWindow.DragMove();
                        }
                        catch (System.InvalidOperationException)
                        {
                            //could be clicked very fast
                            //but not enough fast for double-click
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets PreviewMouseLeftButtonDownCommand.
        /// </summary>
        public ICommand PreviewMouseLeftButtonDownCommand
        {
            get
            {
                if (_PreviewMouseLeftButtonDownCommand == null)
                {
                    _PreviewMouseLeftButtonDownCommand = new RelayCommand((execute) => this.PreviewMouseLeftButtonDownCommand_Execute(execute), (canexecute) => true);
                }

                return _PreviewMouseLeftButtonDownCommand;
            }
        }

        /// <summary>
        /// PreviewMouseLeftButtonDownCommand_Execute
        /// </summary>
        /// <param name="sender">sender 객체</param>
        public void PreviewMouseLeftButtonDownCommand_Execute(object sender)
        {
            // Closes the volume slider on clicks outside it. Arguments of another type are
            // ignored.
            MouseButtonEventArgs mouseDownArgs = sender as MouseButtonEventArgs;

            if (mouseDownArgs != null)
            {
                // Volume Image Click시에는 닫지 않는다.
                Image imageControl = mouseDownArgs.OriginalSource as Image;
                // Image clicks: an image inside a Thumb keeps the slider open, as does one inside
                // an ImageToggleButton named ui_imagetogglebuttonVolumn or part_itb. Any other
                // image closes it.
                if (imageControl != null)
                {
                    Thumb thumbControl = imageControl.TemplatedParent as Thumb;

                    if (thumbControl == null)
                    {
                        ImageToggleButton imageToggleButton = imageControl.TemplatedParent as ImageToggleButton;

                        if (imageToggleButton != null)
                        {
                            //ImageToggleButton인 경우 name에 따라서 확인
                            if ((imageToggleButton.Name.Equals("ui_imagetogglebuttonVolumn") || imageToggleButton.Name.Equals("part_itb")))
                            {
                                //do nothing
                            }
                            else
                            {
                                VolumeSliderClose();
                            }
                        }
                        else
                        {
                            VolumeSliderClose();
                        }
                    }
                }
                else
                {
                    IPluginTreeItem playlistTreeItem = null;

                    IPlaylistFramework pf =  PluginHost.PluginTree.CurrentPlugin as IPlaylistFramework;

                    if (pf != null && pf.SelectedPlaylist != null)
                    {
                        playlistTreeItem = PluginHost.PluginTree.GetPluginPlaylistVM(PluginHost.PluginTree.CurrentPlugin, pf.SelectedPlaylist.Name);

                        if (playlistTreeItem != null)
                        {
                            bool isEditMode = playlistTreeItem.IsInEditMode;
                        }
                    }

                    // Type.Equals matches the exact runtime type. So only a plain Shapes Rectangle
                    // or Border as the click source keeps the slider open; subclasses and all
                    // other sources close it.
                    Type type = mouseDownArgs.OriginalSource.GetType();

                    if (type.Equals(typeof(Rectangle)))
                    {
                    }
                    else if (type.Equals(typeof(Border)))
                    {
                    }
                    else
                    {
                        VolumeSliderClose();
                    }
                }
            }
        }

        /// <summary>
        /// VolumeSliderClose
        /// </summary>
        private void VolumeSliderClose()
        {
            // No-op until MediaControllerLoadedCommand_Execute has created the media controller
            // view model.
            if (_MediaControllerVM != null)
            {
                _MediaControllerVM.VolumeButtonIsChecked = false;
            }
        }

        /// <summary>
        /// Gets MediaControllerLoadedCommand.
        /// </summary>
        public ICommand MediaControllerLoadedCommand
        {
            get
            {
                if (_MediaControllerLoadedCommand == null)
                {
                    _MediaControllerLoadedCommand = new RelayCommand((execute) => this.MediaControllerLoadedCommand_Execute(execute), (canexecute) => true);
                }

                return _MediaControllerLoadedCommand;
            }
        }

        /// <summary>
        /// MediaControllerLoadedCommand_Execute
        /// </summary>
        /// <param name="sender">object sender</param>
        public void MediaControllerLoadedCommand_Execute(object sender)
        {
            MediaController mediaController = sender as MediaController;

            // The one-time flag is set before the sender is checked, so a first call whose sender
            // is not a MediaController uses up the only attempt.
            if (isMediaControllerLoadedCommandCalled == true)
            {
                return;
            }
            else
            {
                isMediaControllerLoadedCommandCalled = true;
            }

            if (mediaController != null)
            {
                _MediaControllerVM = new MediaControllerVM(PluginHost);

                // Both storyboards are optional. A missing resource leaves the matching view model
                // property unset.
                Storyboard stbFullScreen = mediaController.Resources["stb_FullScreen"] as Storyboard;

                if (stbFullScreen != null)
                {
                    _MediaControllerVM.FullScreenVideoPlayStoryboard = stbFullScreen;
                }

                Storyboard stbHideFullScreen = mediaController.Resources["stb_HideFullScreen"] as Storyboard;

                if (stbHideFullScreen != null)
                {
                    _MediaControllerVM.HideFullScreenVideoPlayStoryboard = stbHideFullScreen;
                }

                // The view model gets the host in its constructor, and the control gets it through
                // SetPluginHost as well.
                mediaController.DataContext = _MediaControllerVM;

                mediaController.SetPluginHost(PluginHost);
            }
        }

        /// <summary>
        /// Gets StatusBarLoadedCommand.
        /// </summary>
        public ICommand StatusBarLoadedCommand
        {
            get
            {
                if (_StatusBarLoadedCommand == null)
                {
                    _StatusBarLoadedCommand = new RelayCommand((execute) => this.StatusBarLoadedCommand_Execute(execute), (canexecute) => true);
                }

                return _StatusBarLoadedCommand;
            }
        }

        /// <summary>
        /// StatusBarLoadedCommand_Execute
        /// </summary>
        /// <param name="sender">sender 객체</param>
        public void StatusBarLoadedCommand_Execute(object sender)
        {
            // Same one-time guard as the media controller: it is set before the sender type is
            // checked.
            if (_IsStatusBarLoadedCommandCalled == true)
            {
                return;
            }
            else
            {
                _IsStatusBarLoadedCommandCalled = true;
            }

            DockPanel statusBarDockPanel = sender as DockPanel;

            if (statusBarDockPanel != null)
            {
                statusBarDockPanel.DataContext = new StatusBarVM(PluginHost);
            }
        }

        /// <summary>
        /// Gets SizeChangedCommand.
        /// </summary>
        public ICommand SizeChangedCommand
        {
            get
            {
                if (_SizeChangedCommand == null)
                {
                    _SizeChangedCommand = new RelayCommand((execute) => this.SizeChangedCommand_Execute(execute), (canexecute) => true);
                }

                return _SizeChangedCommand;
            }
        }

        /// <summary>
        /// SizeChangedCommand_Execute
        /// </summary>
        /// <param name="sender">sender 객체</param>
        public void SizeChangedCommand_Execute(object sender)
        {
            VolumeSliderClose();

            // When the window itself reaches WindowState.Maximized, it is put back to Normal and
            // the emulated maximize is applied instead. This is skipped when the full-screen video
            // view reports IsMovieMaximaized. Any exception there, such as a missing player, leads
            // to the same conversion.
            if (System.Windows.Application.Current.MainWindow.WindowState == WindowState.Maximized)
            {
                try
                {
                    VideoFullScreenView VSV = PluginHost.Player.VideoScreenView as VideoFullScreenView;

                    if (VSV != null)
                    {
                        if (VSV.IsMovieMaximaized == false)
                        {
                            System.Windows.Application.Current.MainWindow.WindowState = WindowState.Normal;
                            // IsMazimized is cleared first so MaximizeCommand_Execute takes its
                            // maximize branch.
                            IsMazimized = false;
                            IsButtonMaximized = true;
                            this.MaximizeCommand_Execute(System.Windows.Application.Current.MainWindow);
                        }
                    }
                }
                catch
                {
                    System.Windows.Application.Current.MainWindow.WindowState = WindowState.Normal;
                    IsMazimized = false;
                    IsButtonMaximized = true;
                    this.MaximizeCommand_Execute(System.Windows.Application.Current.MainWindow);
                }
            }

            // The new size is stored as MainDockPanelWidth and MainDockPanelHeight. The sidebar
            // drag, the right-edge drag and the display-change handler read these.
            SizeChangedEventArgs sda = sender as SizeChangedEventArgs;

            if (sda != null)
            {
                try
                {
                    MainDockPanelWidth = sda.NewSize.Width;
                    MainDockPanelHeight = sda.NewSize.Height;

                    // Only shrinking narrows the sidebar: at least 574 units stay for the rest,
                    // with a floor of 120. Example: at width 900 the maximum becomes 326 and a 400
                    // sidebar shrinks to 326; at 650 the maximum would be 76, so both become 120.
                    // Growing never raises the maximum here.
                    if (sda.PreviousSize.Width > sda.NewSize.Width)
                    {
                        if ((MainDockPanelWidth - 574) < SideBarMaxWidth)
                        {
                            SideBarMaxWidth = MainDockPanelWidth - 574;

                            if (SideBarWidth > SideBarMaxWidth)
                            {
                                SideBarWidth = SideBarMaxWidth;
                            }

                            if (SideBarMaxWidth < 120)
                            {
                                SideBarMaxWidth = 120;
                                SideBarWidth = 120;
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    KiesLogger.Log(e.Message);
                }
            }
        }

        /// <summary>
        /// iria_RichInfoAreaWidthChanged
        /// </summary>
        /// <param name="width">width</param>
        private void iria_RichInfoAreaWidthChanged(double width)
        {
            // Credits the rich info area's width back against the 574-unit reserve: a panel of
            // 1000 and width 200 give 1000 - 374 = 626. The maximum is only ever lowered, with the
            // same 120 floor.
            double tmpWidth = MainDockPanelWidth - (574 - width);

            if (tmpWidth < SideBarMaxWidth)
            {
                SideBarMaxWidth = tmpWidth;
            }

            if (SideBarMaxWidth < 120)
            {
                SideBarMaxWidth = 120;
            }
        }

        /// <summary>
        /// Gets ContentAreaSizeChangedCommand.
        /// </summary>
        public ICommand ContentAreaSizeChangedCommand
        {
            get
            {
                if (_ContentAreaSizeChangedCommand == null)
                {
                    _ContentAreaSizeChangedCommand = new RelayCommand((execute) => this.ContentAreaSizeChangedCommand_Execute(execute), (canexecute) => true);
                }

                return _ContentAreaSizeChangedCommand;
            }
        }

        /// <summary>
        /// ContentAreaSizeChangedCommand_Execute
        /// </summary>
        /// <param name="sender">sender 객체</param>
        public void ContentAreaSizeChangedCommand_Execute(object sender)
        {
            SizeChangedEventArgs sda = sender as SizeChangedEventArgs;
            if (sda != null)
            {
                // Read by SidebarDragDeltaCommand_Execute, which sets the sidebar to the panel
                // width minus this value.
                ContentAreaWidth = sda.NewSize.Width;
            }
        }

        /// <summary>
        /// Gets PreviewKeyDownCommand.
        /// </summary>
        public ICommand PreviewKeyDownCommand
        {
            get
            {
                if (_PreviewKeyDownCommand == null)
                {
                    _PreviewKeyDownCommand = new RelayCommand((execute) => this.PreviewKeyDownCommand_Execute(execute), (canexecute) => true);
                }

                return _PreviewKeyDownCommand;
            }
        }

        #region - Shortkey

        /// <summary>
        /// 메뉴의 Command를 검색하여 호출함
        /// </summary>
        /// <param name="parentMenuName">상위메뉴이름</param>
        /// <param name="subMenuItemName">하위메뉴이름</param>
        private void FindICommandAndExecute(string parentMenuName, string subMenuItemName)
        {
            // Finds the category by Header equality with the localized name, then the sub item
            // through GetSubMenu. The loop stops at the first category whose sub item is found.
            if (PluginHost.MainMenu.CategoryMenuItemList != null && PluginHost.MainMenu.CategoryMenuItemList.Count > 0)
            {
                foreach (MenuItem categoryMenuItem in PluginHost.MainMenu.CategoryMenuItemList)
                {
                    if (categoryMenuItem.Header != null && categoryMenuItem.Header.Equals(parentMenuName))
                    {
                        MenuItem subMenuItem = PluginHost.MainMenu.GetSubMenu(subMenuItemName, categoryMenuItem);

                        if (subMenuItem != null)
                        {
                            ICommand command = subMenuItem.Command;

                            // CanExecute is asked with null, but Execute receives the item's
                            // CommandParameter. When CanExecute is false nothing runs.
                            if (!command.CanExecute(null))
                            {
                                break;
                            }

                            command.Execute(subMenuItem.CommandParameter);

                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 현재 선택된 메뉴 확인
        /// </summary>
        /// <returns>선택된 메뉴 여부</returns>
        private bool ValidateCurrentPlugin()
        {
            // The null checks run in order, so each later member is read only when the earlier one
            // exists.
            if (PluginHost != null && PluginHost.PluginTree != null && PluginHost.PluginTree.CurrentPlugin != null)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// 현재 선택된 탭 확인
        /// </summary>
        /// <returns>탭정보</returns>
        private bool ValidateCurrentPluginDataContext()
        {
            // Reads CurrentPlugin without a null check, so it relies on ValidateCurrentPlugin
            // having passed. ValidateCurrnetPluginAndDataContext keeps that order with &&.
            if (PluginHost.PluginTree.CurrentPlugin.MainView != null && PluginHost.PluginTree.CurrentPlugin.MainView.DataContext != null)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// 현재 선택 메뉴, 선택 탭 체크
        /// </summary>
        /// <returns>선택 메뉴와 탭이 모두 유효한지 여부</returns>
        private bool ValidateCurrnetPluginAndDataContext()
        {
            if (this.ValidateCurrentPlugin() && this.ValidateCurrentPluginDataContext())
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// 현재 선택된 Category의 Command 검색
        /// </summary>
        /// <param name="pluginName">plugin name</param>
        /// <param name="commandName">command name</param>
        /// <param name="param">command parameter</param>
        private void FindCommandFromDataContextAndExecute(string pluginName, string commandName, object param)
        {
            // The current plugin name must equal pluginName exactly, e.g. the localized music name
            // in the Ctrl+N handling.
            if (PluginHost.PluginTree.CurrentPlugin.PluginName.Equals(pluginName))
            {
                FindPropertyInfoAndCommandThenExecute(commandName, param);
            }
        }

        /// <summary>
        /// PropertyInfo를 찾아서 Command를 찾음
        /// </summary>
        /// <param name="commandName">command name</param>
        /// <param name="param">command parameter</param>
        private void FindPropertyInfoAndCommandThenExecute(string commandName, object param)
        {
            // Looks up a public instance property named commandName on the DataContext's runtime
            // type. A missing property, a null value or a non-ICommand value is ignored silently.
            // param goes to both CanExecute and Execute.
            var pi = PluginHost.PluginTree.CurrentPlugin.MainView.DataContext.GetType().GetProperty(commandName);
            if (pi != null)
            {
                var command = pi.GetValue(this.PluginHost.PluginTree.CurrentPlugin.MainView.DataContext, null) as ICommand;
                if (command != null && command.CanExecute(param))
                    command.Execute(param);
            }
        }
        #endregion
        #region - Create FUS RegKey
        /// <summary>
        /// Writes LocalTest = "true" and LocalBinary = filePath under the per-user FUS key,
        /// creating the key when missing. Returns false after tracing any exception. Registry names
        /// ignore case, so this is the key that ClearLocalTestRegistry cleans on the next menu
        /// build.
        /// </summary>
        private bool CreateRegKey(string filePath)
        {
            try
            {
                RegistryKey regKey = Registry.CurrentUser.OpenSubKey("Software\\QUAVILOR\\FUS");

                if (regKey == null)
                {
                    using (regKey = Registry.CurrentUser.CreateSubKey("Software\\QUAVILOR\\FUS"))
                    {
                        // Registry.SetValue reopens the key by its full name, so the read-only
                        // handle from OpenSubKey is enough for writing.
                        Microsoft.Win32.Registry.SetValue(regKey.Name, "LocalTest", "true");
                        Microsoft.Win32.Registry.SetValue(regKey.Name, "LocalBinary", filePath);
                    }
                }
                else
                {
                    Microsoft.Win32.Registry.SetValue(regKey.Name, "LocalTest", "true");
                    Microsoft.Win32.Registry.SetValue(regKey.Name, "LocalBinary", filePath);
                }

                // In the create branch the using block has already disposed regKey, and closing it
                // again is harmless.
                if (regKey != null)
                {
                    regKey.Close();
                }
                return true;
            }
            catch (Exception e)
            {
                string strStackTrace = e.StackTrace;
                strStackTrace = strStackTrace + " Message : " + e.Message;

                System.Diagnostics.Trace.WriteLine(strStackTrace);

                return false;
            }
        }
        #endregion
        /// <summary>
        /// PreviewKeyDownCommand_Execute
        /// </summary>
        /// <param name="sender">sender 객체</param>
        public void PreviewKeyDownCommand_Execute(object sender)
        {
            // keyDown may be null. The two chord checks below read the live keyboard state and run
            // either way.
            KeyEventArgs keyDown = sender as KeyEventArgs;

            // Ctrl+Alt with L, F and U held opens a firmware file picker. This happens only when a
            // connected device's upper-cased model name equals the literal below; otherwise
            // nothing happens.
            if (Keyboard.IsKeyDown(Key.L) && Keyboard.IsKeyDown(Key.F) && Keyboard.IsKeyDown(Key.U) && ((Keyboard.Modifiers & (ModifierKeys.Alt | ModifierKeys.Control)) == (ModifierKeys.Alt | ModifierKeys.Control)))
            {
                bool bSkipAlert = false;
                IList<IDeviceInfo> listDevice = PluginHost.DeviceCenter.GetConnectedDeviceList();
                foreach (IDeviceInfo dev in listDevice)
                {
                    string strModelName = dev.ModelName;
                    if (strModelName.ToUpper().CompareTo("GT-I9200") == 0)
                    {
                        bSkipAlert = true;
                    }
                }

                if (listDevice.Count > 0)
                {
                    if (bSkipAlert)
                    {
                        FirmUpSelect win = new FirmUpSelect(PluginHost.CommonDialog.OpenFileDlg);

                        bool bResult = KiesPopupFrame.Show(Application.Current.MainWindow, win, "펌웨어 파일 선택");
                        // A cancelled picker or an empty path returns from the whole handler, so
                        // none of the shortcuts below run for this key press.
                        if (bResult && !String.IsNullOrEmpty(win.FilePath))
                        {
                            try
                            {
                                // The popup check event is raised whether CreateRegKey returned
                                // true or false.
                                this.CreateRegKey(win.FilePath);
                                if (PluginHost.DeviceCenter != null)
                                    PluginHost.DeviceCenter.DofUSLocalPopUpCheckEvent();
                            }
                            catch (Exception ex)
                            {
                                string strStackTrace = ex.StackTrace;
                                strStackTrace = strStackTrace + " Message : " + ex.Message;

                                System.Diagnostics.Trace.WriteLine(strStackTrace);
                            }
                        }
                        else
                            return;
                    }
                }
            }

            // Ctrl+Alt with L and C toggles IsEngMode. "true" becomes "false"; "false", a missing
            // value (read as "") or anything else becomes "true". Each change shows a notice.
            if (Keyboard.IsKeyDown(Key.L) && Keyboard.IsKeyDown(Key.C) && ((Keyboard.Modifiers & (ModifierKeys.Alt | ModifierKeys.Control)) == (ModifierKeys.Alt | ModifierKeys.Control)))
            {
                string keyPath = "HKEY_CURRENT_USER\\Software\\Quavilor\\Kies2.0\\";

                // Opened only to confirm the key exists. Reads and writes go through
                // Registry.GetValue and SetValue by full path.
                RegistryKey regKey = Registry.CurrentUser.OpenSubKey(@"Software\Quavilor\Kies2.0");
                if (regKey == null)
                    return;

                string isEngMode = Microsoft.Win32.Registry.GetValue(keyPath, "IsEngMode", "").ToString();

                if (isEngMode == "true")
                {
                    KiesMessageBox.Show(Application.Current.MainWindow, "Crash Log 전송현황을 확인할 수 없는 일반모드로 전환되었습니다", Res.MNU_Notice);
                    Microsoft.Win32.Registry.SetValue(keyPath, "IsEngMode", "false");
                }
                else if (isEngMode == "false")
                {
                    KiesMessageBox.Show(Application.Current.MainWindow, "Crash Log 전송현황을 확인할 수 있는 모드로 전환되었습니다", Res.MNU_Notice);
                    Microsoft.Win32.Registry.SetValue(keyPath, "IsEngMode", "true");
                }
                else
                {
                    KiesMessageBox.Show(Application.Current.MainWindow, "Crash Log 전송현황을 확인할 수 있는 모드로 전환되었습니다", Res.MNU_Notice);
                    Microsoft.Win32.Registry.SetValue(keyPath, "IsEngMode", "true");
                }

                regKey.Close();
            }

            if (keyDown != null)
            {
                #region Main Menu
                // F1 opens help for every category whose header is the Help text. Repeated calls
                // do nothing while the help window is open.
                if (keyDown.Key == Key.F1)
                {
                    if (PluginHost != null && PluginHost.MainMenu != null && PluginHost.MainMenu.CategoryMenuItemList != null)
                    {
                        for (int i = 0; i < PluginHost.MainMenu.CategoryMenuItemList.Count; ++i)
                        {
                            MenuItem mi = PluginHost.MainMenu.CategoryMenuItemList[i];
                            if (mi != null && mi.Header.Equals(Res.MNU_Help))
                            {
                                this.KiesHelpCommand_Execute();
                            }
                        }
                    }
                }
                else if (keyDown.Key == Key.W && (Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
                {
                    // Ctrl+W closes the application through the same checks as the File menu's End
                    // item.
                    this.CloseMenuCommand_Execute();
                }
                else if (keyDown.Key == Key.Delete || keyDown.Key == Key.Back)
                {
                    // Delete and Backspace in a LenTextBox are left to the text box.
                    if (keyDown.OriginalSource is LenTextBox)
                    {
                        return;
                    }

                    if (ValidateCurrnetPluginAndDataContext())
                    {
                        // Delete acts only when the focused element is a TreeViewItem. A playlist
                        // node runs DeletePlaylistCommand with a new MenuItem whose DataContext is
                        // that playlist; other nodes run DeleteCommand with null.
                        if (keyDown.OriginalSource is TreeViewItem)
                        {
                            TreeViewItem treeItem = keyDown.OriginalSource as TreeViewItem;
                            if (treeItem != null && treeItem.Header != null)
                            {
                                PluginPlaylistVM playlistVM = treeItem.Header as PluginPlaylistVM;                                
                                if (playlistVM != null)
                                {
                                    MenuItem menuDeletePlaylist = new MenuItem();                                    
                                    menuDeletePlaylist.DataContext = playlistVM;
                                    this.FindPropertyInfoAndCommandThenExecute("DeletePlaylistCommand", menuDeletePlaylist);
                                }
                                else
                                {
                                    this.FindPropertyInfoAndCommandThenExecute("DeleteCommand", null);
                                }
                            }
                        }
                    }
                }
                #endregion

                // With Alt held, WPF reports Key.System and puts the real key in SystemKey. So
                // Alt+F4 is caught here and routed through the close checks, and the return skips
                // the rest.
                if (keyDown.KeyboardDevice.Modifiers == ModifierKeys.Alt && keyDown.SystemKey == Key.F4)
                {
                    this.CloseMenuCommand_Execute();
                    return;
                }

                // Modifiers must be exactly Control, so Ctrl+Shift and Ctrl+Alt presses fall to
                // the branches below.
                if (keyDown.KeyboardDevice.Modifiers == ModifierKeys.Control)
                {
                    switch (keyDown.Key)
                    {
                        #region - Ctrl

                        // Ctrl+O runs the File menu's Add File item through that item's own
                        // command.
                        case Key.O:
                            if (ValidateCurrnetPluginAndDataContext())
                            {
                                this.FindICommandAndExecute(Res.MNU_File, Res.MNU_AddFile);
                            }
                            break;
                        case Key.I:
                            {
                                if (ValidateCurrnetPluginAndDataContext())
                                {
                                    IViewProperties ivp = PluginHost.PluginTree.CurrentPlugin.MainView.DataContext as IViewProperties;

                                    if (ivp != null && ivp.GetViewPropertiesCommand.CanExecute(null))
                                    {
                                        ivp.GetViewPropertiesCommand.Execute(null);
                                    }
                                }
                            }
                            break;
                        case Key.C:
                            if (ValidateCurrnetPluginAndDataContext())
                            {
                                this.FindICommandAndExecute(Res.MNU_Edit, Res.MNU_Copy);
                            }
                            break;
                        // Ctrl+A runs Edit's Select All. It then focuses the MultiDragListView
                        // that VisualTreeSearch finds in the main view, if that list is visible.
                        case Key.A:
                            {
                                if (keyDown.OriginalSource is LenTextBox)
                                {
                                    return;
                                }

                                if (ValidateCurrnetPluginAndDataContext())
                                {
                                    this.FindICommandAndExecute(Res.MNU_Edit, Res.MNU_SelectAll);
                                    UserControl mainview = PluginHost.PluginTree.CurrentPlugin.MainView;

                                    if (mainview != null)
                                    {
                                        MultiDragListView multiListView = VisualTreeSearch.GetDescendantByType(mainview, typeof(MultiDragListView)) as MultiDragListView;

                                        if (multiListView != null && multiListView.Visibility == Visibility.Visible)
                                        {
                                            multiListView.Focus();
                                        }
                                    }
                                }
                            }
                            break;
                        // Ctrl+E closes a device or ejects a disc, depending on the host type. The
                        // name passed is the current plugin's own, so the name check inside
                        // FindCommandFromDataContextAndExecute always passes.
                        case Key.E:
                            if (ValidateCurrnetPluginAndDataContext())
                            {
                                string pluginName = PluginHost.PluginTree.CurrentPlugin.PluginName;

                                if (PluginHost.PluginTree.CurrentPlugin is IDeviceHost)
                                {
                                    this.FindCommandFromDataContextAndExecute(pluginName, "DeviceCloseCommand", null);
                                }
                                else if (PluginHost.PluginTree.CurrentPlugin is IDiscHost)
                                {
                                    this.FindCommandFromDataContextAndExecute(pluginName, "DiscEjectCommand", null);
                                }
                            }
                            break;
                        // Ctrl+R runs the explorer command when the view model implements
                        // IViewInWindowsExplorer.
                        case Key.R:
                            if (ValidateCurrnetPluginAndDataContext())
                            {
                                IViewInWindowsExplorer ivip = PluginHost.PluginTree.CurrentPlugin.MainView.DataContext as IViewInWindowsExplorer;

                                if (ivip != null && ivip.GetViewInWindowsExplorerCommand.CanExecute(null))
                                {
                                    ivip.GetViewInWindowsExplorerCommand.Execute(null);
                                }
                            }
                            break;
                        // Ctrl+N adds a playlist only in the music, photo or video plugins,
                        // matched by localized plugin name.
                        case Key.N:
                            if (ValidateCurrnetPluginAndDataContext())
                            {
                                if (PluginHost.PluginTree.CurrentPlugin.PluginName.Equals(Res.MNU_Music))
                                {
                                    this.FindCommandFromDataContextAndExecute(Res.MNU_Music, "AddPlaylistCommand", null);
                                }
                                else if (PluginHost.PluginTree.CurrentPlugin.PluginName.Equals(Res.MNU_Photo))
                                {
                                    this.FindCommandFromDataContextAndExecute(Res.MNU_Photo, "AddPlaylistCommand", null);
                                }
                                else if (PluginHost.PluginTree.CurrentPlugin.PluginName.Equals(Res.MNU_Video))
                                {
                                    this.FindCommandFromDataContextAndExecute(Res.MNU_Video, "AddPlaylistCommand", null);
                                }
                            }
                            break;
                        // Ctrl+V runs Edit's Paste item.
                        case Key.V:
                            if (ValidateCurrnetPluginAndDataContext())
                            {
                                this.FindICommandAndExecute(Res.MNU_Edit, Res.MNU_Paste);
                            }
                            break;
                        #endregion
                        default:
                            break;
                    }
                }
                else if (keyDown.KeyboardDevice.Modifiers.ToString().Equals("Alt, Control"))
                {
                    // ModifierKeys.ToString lists set flags in value order, so "Alt, Control"
                    // matches exactly Ctrl+Alt with no Shift.
                    switch (keyDown.Key)
                    {
                        #region - Alt + Ctrl
                        // Ctrl+Alt+N makes a smart playlist, only in the music plugin's library
                        // category.
                        case Key.N:
                            if (ValidateCurrnetPluginAndDataContext())
                            {
                                if (PluginHost.PluginTree.CurrentPlugin.PluginName.Equals(Res.MNU_Music))
                                {
                                    if (PluginHost.PluginTree.CurrentPlugin.CategoryType == PluginCategoryEnum.Library)
                                    {
                                        this.FindPropertyInfoAndCommandThenExecute("MakeSmartPlaylistCommand", null);
                                    }
                                }
                            }
                            break;
                            #endregion
                        default:
                            break;
                    }
                }
                else if (keyDown.KeyboardDevice.Modifiers.ToString().Equals("Control, Shift"))
                {
                    // Exactly Ctrl+Shift: A deselects all outside a LenTextBox, and O runs the
                    // File menu's Add Folder item.
                    switch (keyDown.Key)
                    {
                        #region - Ctrl + Shift
                        case Key.A:
                            {
                                if (keyDown.OriginalSource is LenTextBox)
                                {
                                    return;
                                }

                                if (ValidateCurrnetPluginAndDataContext())
                                {
                                    this.FindICommandAndExecute(Res.MNU_Edit, Res.MNU_DeselectAll);
                                }
                            }
                            break;
                        case Key.O:
                            if (ValidateCurrnetPluginAndDataContext())
                            {
                                this.FindICommandAndExecute(Res.MNU_File, Res.MNU_AddFolder);
                            }
                            break;
                            #endregion
                        default:
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Gets DeactivatedCommand.
        /// </summary>
        public ICommand DeactivatedCommand
        {
            get
            {
                if (_DeactivatedCommand == null)
                {
                    _DeactivatedCommand = new RelayCommand((execute) => this.DeactivatedCommand_Execute(execute), (canexecute) => true);
                }

                return _DeactivatedCommand;
            }
        }

        /// <summary>
        /// DeactivatedCommand_Execute
        /// </summary>
        /// <param name="sender">sender 객체</param>
        public void DeactivatedCommand_Execute(object sender)
        {
            // Losing focus closes the volume slider as well as clearing IsActive.
            IsActive = false;

            VolumeSliderClose();
        }

        /// <summary>
        /// Gets ActivatedCommand.
        /// </summary>
        public ICommand ActivatedCommand
        {
            get
            {
                if (_ActivatedCommand == null)
                {
                    _ActivatedCommand = new RelayCommand((execute) => this.ActivatedCommand_Execute(execute), (canexecute) => true);
                }

                return _ActivatedCommand;
            }
        }

        /// <summary>
        /// ActivatedCommand_Execute
        /// </summary>
        /// <param name="sender">sender 객체</param>
        public void ActivatedCommand_Execute(object sender)
        {
            // Bound to window activation; IsActive notifies only on change.
            IsActive = true;
        }

        /// <summary>
        /// Gets MinimizeCommand.
        /// </summary>
        public ICommand MinimizeCommand
        {
            get
            {
                if (_MinimizeCommand == null)
                {
                    _MinimizeCommand = new RelayCommand((execute) => this.MinimizeCommand_Execute(execute), (canexecute) => true);
                }

                return _MinimizeCommand;
            }
        }

        /// <summary>
        /// MinimizeCommand_Execute
        /// </summary>
        /// <param name="sender">sender 객체</param>
        public void MinimizeCommand_Execute(object sender)
        {
            // Ignores senders that are not a MainWindow.
            MainWindow mainWindow = sender as MainWindow;
            if (mainWindow != null)
            {
                mainWindow.WindowState = WindowState.Minimized;
            }
        }

        /// <summary>
        /// Gets MaximizeCommand.
        /// </summary>
        public ICommand MaximizeCommand
        {
            get
            {
                if (_MaximizeCommand == null)
                {
                    _MaximizeCommand = new RelayCommand((execute) => this.MaximizeCommand_Execute(execute), (canexecute) => true);
                }

                return _MaximizeCommand;
            }
        }

        /// <summary>
        /// IsMazimized
        /// </summary>
        private bool IsMazimized
        {
            // Emulated maximize flag, toggled by MaximizeCommand_Execute and cleared in
            // SizeChangedCommand_Execute. Maximizing is done by sizing the window, not by
            // WindowState.
            get;
            set;
        }

        /// <summary>
        /// RememberedWidth
        /// </summary>
        private double RememberedWidth
        {
            // Restore width, captured when maximizing and reused on restore and on display
            // changes.
            get;
            set;
        }

        /// <summary>
        /// RememberedHeight
        /// </summary>
        private double RememberedHeight
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets Window Left Position.
        /// </summary>
        private double RememberedLeft
        {
            get
            {
                return _RememberedLeft;
            }

            set
            {
                _RememberedLeft = value;
            }
        }

        /// <summary>
        /// Gets or sets window Top Position.
        /// </summary>
        private double RememberedTop
        {
            get
            {
                return _RememberedTop;
            }

            set
            {
                _RememberedTop = value;
            }
        }

        /// <summary>
        /// SetWindowSizeFromSetting
        /// </summary>
        /// <param name="sender">sender 객체</param>
        private void SetWindowSizeFromSetting(System.Object sender)
        {
            // Applies the saved size and position, centering and clamping as needed. Other senders
            // are ignored.
            MainWindow mainWindow = sender as MainWindow;
            if (mainWindow == null)
            {
                return;
            }

            // In startup-execute mode the window is sized 0 by 0 and nothing else is applied, not
            // even the minimum size below.
            if (((App)Application.Current).IsStartUpExecute)
            {
                mainWindow.Width = 0;
                mainWindow.Height = 0;

                return;
            }

            // Minimum 720 by 460 units. The right-edge drag also refuses widths at or below
            // MinWidth.
            mainWindow.MinHeight = 460;
            mainWindow.MinWidth = 720;

            // A saved width of 0 means none was saved, so the window is centered on the primary
            // screen using its current Width. Example: screen 1920 and width 1000 give Left 460.
            // The height branch below works the same way.
            if (Settings.Default.MainWidth != 0)
            {
                mainWindow.Width = Settings.Default.MainWidth;
                mainWindow.Left = Settings.Default.MainLeft;
            }
            else
            {
                double screenWidth = SystemParameters.FullPrimaryScreenWidth;
                double left = screenWidth - mainWindow.Width;
                mainWindow.Left = left / 2;
            }

            if (Settings.Default.MainHeight != 0)
            {
                mainWindow.Height = Settings.Default.MainHeight;
                mainWindow.Top = Settings.Default.MainTop;
            }
            else
            {
                double screenHeigth = SystemParameters.FullPrimaryScreenHeight;
                double top = screenHeigth - mainWindow.Height;
                mainWindow.Top = top / 2;
            }

            // Left and Top both 0 are treated as no saved position. CenterScreen takes effect only
            // before the window is first shown.
            if (mainWindow.Left == 0 && mainWindow.Top == 0)
            {
                mainWindow.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            }

            try
            {
                // Clamps to the full primary screen: a 2000-wide window on a 1920 screen becomes
                // 1920 wide at Left 0.
                double fullScreenWidth = SystemParameters.FullPrimaryScreenWidth;
                double fullScreenHeight = SystemParameters.FullPrimaryScreenHeight;

                if (mainWindow.Width > fullScreenWidth)
                {
                    mainWindow.Width = fullScreenWidth;
                    mainWindow.Left = 0;
                }

                if (mainWindow.Height > fullScreenHeight)
                {
                    mainWindow.Height = fullScreenHeight;
                    mainWindow.Top = 0;
                }
            }
            catch (Exception e)
            {
                THNRLogger.Log(e.Message);
            }
        }

        /// <summary>
        /// MaximizeCommand_Execute
        /// </summary>
        /// <param name="sender">sender 객체</param>
        public void MaximizeCommand_Execute(object sender)
        {
            // Toggles the emulated maximize, closing the volume slider first.
            VolumeSliderClose();

            MainWindow mainWindow = sender as MainWindow;
            if (mainWindow == null)
            {
                return;
            }

            // Maximize saves the current rectangle for restore. It prefers ActualWidth and
            // ActualHeight, falling back to Width and Height before the window has rendered, when
            // Actual* is 0.
            if (IsMazimized == false)
            {
                IsMazimized = true;
                IsButtonMaximized = true;
                // Read back by InitWindowSizeSetting on a later start.
                Settings.Default.IsMaximaized = true;

                RememberedLeft = mainWindow.Left;
                RememberedTop = mainWindow.Top;
                RememberedWidth = mainWindow.ActualWidth == 0 ? mainWindow.Width : mainWindow.ActualWidth;
                RememberedHeight = mainWindow.ActualHeight == 0 ? mainWindow.Height : mainWindow.ActualHeight;

                // Same screen choice as the display-change handler: the leftmost screen when the
                // window starts left of it, otherwise the screen with the largest overlap, else
                // the primary work area. With a single screen, the primary work area is used
                // directly.
                if (Screen.AllScreens.Length > 1)
                {
                    System.Drawing.Rectangle kiesRect = new System.Drawing.Rectangle((int)RememberedLeft, (int)RememberedTop, (int)RememberedWidth, (int)RememberedHeight);

                    //screen.WorkingArea는 display size
                    //screen.Bounds는 system display size (실제 display size)
                    System.Drawing.Rectangle screen = new System.Drawing.Rectangle();

                    bool isFind = false;
                    int maxLeft = 0;
                    int leftStartScreenIndex = 0;

                    GetMaxLeftFromScreen(ref maxLeft, ref leftStartScreenIndex);

                    if (maxLeft > kiesRect.Left)
                    {
                        isFind = true;
                        screen = Screen.AllScreens[leftStartScreenIndex].WorkingArea;
                    }
                    else
                    {
                        screen = this.FindScreen(kiesRect, ref isFind);
                    }

                    if (isFind == true)
                    {
                        mainWindow.Left = screen.Left;
                        mainWindow.Top = screen.Top;
                        mainWindow.Width = screen.Width;
                        mainWindow.Height = screen.Height;
                    }
                    else
                    {
                        mainWindow.Left = System.Windows.SystemParameters.WorkArea.Left;
                        mainWindow.Top = System.Windows.SystemParameters.WorkArea.Top;
                        mainWindow.Width = System.Windows.SystemParameters.WorkArea.Width;
                        mainWindow.Height = System.Windows.SystemParameters.WorkArea.Height;
                    }
                }
                else
                {
                    mainWindow.Left = System.Windows.SystemParameters.WorkArea.Left;
                    mainWindow.Top = System.Windows.SystemParameters.WorkArea.Top;
                    mainWindow.Width = System.Windows.SystemParameters.WorkArea.Width;
                    mainWindow.Height = System.Windows.SystemParameters.WorkArea.Height;
                }

                mainWindow.ResizeMode = ResizeMode.CanMinimize;
            }
            else
            {
                // Restore applies the saved rectangle unchanged and clears the persisted maximized
                // flag.
                IsMazimized = false;
                IsButtonMaximized = false;

                Settings.Default.IsMaximaized = false;

                mainWindow.Left = RememberedLeft;
                mainWindow.Top = RememberedTop;
                mainWindow.Width = RememberedWidth;
                mainWindow.Height = RememberedHeight;

                mainWindow.ResizeMode = ResizeMode.CanMinimize;
            }
        }

        /// <summary>
        /// GetMaxLeftFromScreen
        /// 여러대의 모니터를 사용했을때 Kies를 Maximaize 하기위해서
        /// 모니터의 제일 왼쪽부터 시작해서 Kies의 폭과 높이를 설정했다.
        /// 시작화면 모니터를 선택해주기 위해서 이함수를 사용한다.
        /// </summary>
        /// <param name="iMaxLeft">참조형으로 전달</param>
        private void GetMaxLeftFromScreen(ref int iMaxLeft, ref int iLeftStartScreenIndex)
        {
            // iMaxLeft and iLeftStartScreenIndex are in/out. Callers pass 0, so only a screen with
            // a negative Left replaces them, and the smallest Left wins. With screens at 0 and
            // 1920, both stay 0.
            for (int i = 0; i < Screen.AllScreens.Length; ++i)
            {
                if (iMaxLeft > Screen.AllScreens[i].WorkingArea.Left)
                {
                    iMaxLeft = Screen.AllScreens[i].WorkingArea.Left;
                    iLeftStartScreenIndex = i;
                }
            }
        }

        /// <summary>
        /// FindScreen
        /// </summary>
        /// <param name="kiesRect">window rectangle</param>
        /// <param name="isFind">whether a screen was found</param>
        /// <returns>return rectangle</returns>
        private System.Drawing.Rectangle FindScreen(System.Drawing.Rectangle kiesRect, ref bool isFind)
        {
            // Picks the screen that shows most of kiesRect by intersection area. Example: a window
            // from x 1500 to 2500, over screens 0-1920 and 1920-3840 of equal height, overlaps 420
            // and 580 wide, so the second screen is chosen.
            System.Drawing.Rectangle rect = new System.Drawing.Rectangle();
            int screenIndex = -1;
            double maxArea = 0;

            for (int i = 0; i < Screen.AllScreens.Length; i++)
            {
                rect = Screen.AllScreens[i].WorkingArea;
                if (rect.IntersectsWith(kiesRect))
                {
                    // Rectangle is a struct, so Intersect changes only this local copy of the
                    // working area.
                    rect.Intersect(kiesRect);

                    // 영역을 구한다.
                    double area = (double)rect.Width * (double)rect.Height;

                    // 가장 큰 스크린에 표시되는 것이 유저가 의도한 화면이라고 판단함.
                    if (area > maxArea)
                    {
                        // Strict > keeps the earlier screen when two overlaps are equal.
                        maxArea = area;
                        screenIndex = i;
                    }
                }
            }

            // 구한 영역을 return함.
            if (screenIndex >= 0)
            {
                // Returns the whole working area of the chosen screen, not the overlap. With no
                // overlap, an empty rectangle is returned and isFind is false.
                rect = Screen.AllScreens[screenIndex].WorkingArea;
                isFind = true;
            }
            else
            {
                rect = new System.Drawing.Rectangle();
                isFind = false;
            }

            return rect;
        }

        /// <summary>
        /// Gets ClosingCommand.
        /// </summary>
        public ICommand ClosingCommand
        {
            get
            {
                if (_ClosingCommand == null)
                {
                    _ClosingCommand = new RelayCommand((execute) => this.ClosingCommand_Execute(execute), (canexecute) => true);
                }

                return _ClosingCommand;
            }
        }

        /// <summary>
        /// ClosingCommand_Execute
        /// </summary>
        /// <param name="sender">object sender</param>
        public void ClosingCommand_Execute(object sender)
        {
            // Routes window closing through the same checks as the File menu's End item.
            this.CloseMenuCommand_Execute();
        }

        /// <summary>
        /// Gets DefaultThemeCommand.
        /// </summary>
        public ICommand DefaultThemeCommand
        {
            get
            {
                if (_DefaultThemeCommand == null)
                {
                    _DefaultThemeCommand = new RelayCommand((execute) => this.DefaultThemeCommand_Execute(), (canexecute) => true);
                }

                return _DefaultThemeCommand;
            }
        }

        /// <summary>
        /// DefaultThemeCommand_Execute
        /// </summary>
        public void DefaultThemeCommand_Execute()
        {
            // Replacing Application.Resources.Source swaps the whole application resource
            // dictionary, so DynamicResource references pick up the new theme.
            System.Windows.Application.Current.Resources.Source = KiesTheme.ThemeList[Themes.Default];
        }

        /// <summary>
        /// Gets SimpleThemeCommand.
        /// </summary>
        public ICommand SimpleThemeCommand
        {
            get
            {
                if (_SimpleThemeCommand == null)
                {
                    _SimpleThemeCommand = new RelayCommand((execute) => this.SimpleThemeCommand_Execute(), (canexecute) => true);
                }

                return _SimpleThemeCommand;
            }
        }

        /// <summary>
        /// SimpleThemeCommand_Execute
        /// </summary>
        public void SimpleThemeCommand_Execute()
        {
            System.Windows.Application.Current.Resources.Source = KiesTheme.ThemeList[Themes.Simple];
        }

        /// <summary>
        /// Gets ClosedCommand.
        /// </summary>
        public ICommand ClosedCommand
        {
            get
            {
                if (_ClosedCommand == null)
                {
                    _ClosedCommand = new RelayCommand((execute) => this.ClosedCommand_Execute(), (canexecute) => true);
                }

                return _ClosedCommand;
            }
        }

        /// <summary>
        /// ClosedCommand_Execute
        /// </summary>
        public void ClosedCommand_Execute()
        {
            // Lets the host shut its services down once the window has closed.
            PluginHost.CloseHostService();
        }

        /// <summary>
        /// Gets SidebarDragDeltaCommand.
        /// </summary>
        public ICommand SidebarDragDeltaCommand
        {
            get
            {
                if (_SidebarDragDeltaCommand == null)
                {
                    _SidebarDragDeltaCommand = new RelayCommand((execute) => this.SidebarDragDeltaCommand_Execute(execute), (canexecute) => true);
                }

                return _SidebarDragDeltaCommand;
            }
        }

        /// <summary>
        /// SidebarDragDeltaCommand_Execute
        /// </summary>
        /// <param name="sender">sender 객체</param>
        public void SidebarDragDeltaCommand_Execute(object sender)
        {
            // On a splitter drag the sidebar takes whatever the content area leaves, e.g. panel
            // 1200 and content 900 give 300. Its maximum is reset to panel width minus 574 (626
            // here). The width is saved to Settings on each step.
            VolumeSliderClose();

            DragDeltaEventArgs dragDeltaEventArgs = sender as DragDeltaEventArgs;
            if (dragDeltaEventArgs != null)
            {
                SideBarMaxWidth = MainDockPanelWidth - 574;
                SideBarWidth = MainDockPanelWidth - ContentAreaWidth;
            }
        }

        /// <summary>
        /// Gets RightThumbResizeDragDeltaCommand.
        /// </summary>
        public ICommand RightThumbResizeDragDeltaCommand
        {
            get
            {
                if (_RightThumbResizeDragDeltaCommand == null)
                {
                    _RightThumbResizeDragDeltaCommand = new RelayCommand((execute) => this.RightThumbResizeDragDeltaCommand_Execute(execute), (canexecute) => true);
                }

                return _RightThumbResizeDragDeltaCommand;
            }
        }

        /// <summary>
        /// RightThumbResizeDragDeltaCommand_Execute
        /// </summary>
        /// <param name="sender">sender 객체</param>
        public void RightThumbResizeDragDeltaCommand_Execute(object sender)
        {
            DragDeltaEventArgs dragDeltaEventArgs = sender as DragDeltaEventArgs;

            if (dragDeltaEventArgs != null)
            {
                // The window handle and DPI scale are read once, on the first drag, and reused
                // afterwards.
                if (hWindow == IntPtr.Zero)
                {
                    WindowInteropHelper WIH = new WindowInteropHelper(System.Windows.Application.Current.MainWindow);

                    hWindow = WIH.Handle;

                    // Device-independent units per device pixel: MoveWindow takes device pixels.
                    MainScale = 1 / PresentationSource.FromVisual(System.Windows.Application.Current.MainWindow).CompositionTarget.TransformToDevice.M11;
                }

                // Dividing by MainScale turns units into pixels. At 150% scaling MainScale is
                // about 0.667, so a 30-unit drag adds 45 pixels.
                double width = dragDeltaEventArgs.HorizontalChange / MainScale;
                // The new width starts from the dock panel's width rather than the window's.
                double finalWidth = (MainDockPanelWidth / MainScale) + width;

                double left = System.Windows.Application.Current.MainWindow.Left / MainScale;
                double top = System.Windows.Application.Current.MainWindow.Top / MainScale;

                double mainWidth = System.Windows.Application.Current.MainWindow.ActualWidth / MainScale;
                double mainHeight = System.Windows.Application.Current.MainWindow.ActualHeight / MainScale;

                // The width is applied only above MinWidth. Position and height are kept from the
                // window, converted to pixels and truncated to int.
                if (finalWidth > System.Windows.Application.Current.MainWindow.MinWidth / MainScale)
                {
                    if(finalWidth > 0)
                    {
                        mainWidth = finalWidth;

                        Win32Api.MoveWindow(hWindow, (int)left, (int)top, (int)mainWidth, (int)mainHeight, true);
                    }
                }
            }
        }

        #endregion

        #region - Resize Windows And Emergency Recovery

        /// <summary>
        /// 비상복구 체크.
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void CheckEmergencyRecovery(object sender, EventArgs e)
        {
            // Stops and drops the timer first, so this runs once.
            if (_checkEmergency != null)
            {
                _checkEmergency.Stop();
                _checkEmergency = null;
            }

            // Uses the field directly, since LoadedCommand_Execute created the host before
            // starting the timer.
            _pluginHost.CallisFirstTimeAfterRecoveryFUS();
        }

        /// <summary>
        /// isAlreadyExecuteLiveUpdate
        /// </summary>
        public bool IsAlreadyExecuteLiveUpdate
        {
            get
            {
                return _isAlreadyExecuteLiveUpdate;
            }
        }
        #endregion

        #region - Init MainMenu
        /// <summary>
        /// 메뉴 초기화.
        /// </summary>
        private void InitMenu()
        {
            // Categories and items are built first, then InitializeMenuCommand runs, then commands
            // are bound by category and header. Each conditional binding repeats the condition
            // under which its item was created.
            this.InitFileMenu();
            this.InitEditMenu();
            this.InitViewMenu();

            this.InitToolMenu();

            this.InitHelpMenu();

            PluginHost.MainMenu.InitializeMenuCommand();

            PluginHost.MainMenu.SetMenuCommand(Res.MNU_File, Res.MNU_End, this.CloseMenuCommand);
            
            PluginHost.MainMenu.SetMenuCommand(Res.MNU_Tool, Res.MNU_Setting, this.SettingsCommand);
            PluginHost.MainMenu.SetMenuCommand(Res.MNU_Help, Res.MNU_CheckUpdate, this.UpdateConfirmCommand);
            PluginHost.MainMenu.SetMenuCommand(Res.MNU_Help, Res.MNU_KiesInfo, this.KiesInfomationCommand);

            // Outside the KR region the bluetooth item exists, but it is bound only when the COM
            // class key below is registered.
            if (PluginHost.EnvironVar.Region.CompareTo("KR") != 0)
            {
                if (PluginHost.IsRegKeyExist(@"HKEY_CLASSES_ROOT\CLSID\{C3FD36E4-95FE-45FE-98CF-89925EE287B1}"))
                {
                    PluginHost.MainMenu.SetMenuCommand(Res.MNU_Tool, Res.MNU_Bluetooth, this.ConnectToBluetoothDeviceCommand);
                }
            }

            // Any value containing "true" in any case, e.g. "TRUE", binds the serial search
            // command, matching the rule in InitToolMenu.
            string serialTest = RegistryManager.GetValue(string.Empty, "SerialTest", string.Empty);
            if (!string.IsNullOrEmpty(serialTest))
            {
                if (serialTest.ToLower().Contains("true"))
                {
                    PluginHost.MainMenu.SetMenuCommand(Res.MNU_Tool, "시리얼포트검색", this.SerialSearchCommand);
                }
            }

            PluginHost.MainMenu.SetMenuCommand(Res.MNU_Tool, Res.MNU_Driver, this.RunDriverInstallCommand);
            PluginHost.MainMenu.SetMenuCommand(Res.MNU_Help, Res.MNU_KiesHelp, this.KiesHelpCommand);
            PluginHost.MainMenu.SetMenuCommand(Res.MNU_Help, Res.MNU_KiesVideoGuide, this.ExecKiesVideoGuideCommand);
            PluginHost.MainMenu.SetMenuCommand(Res.MNU_Tool, Res.MNU_AllShare, this.ExecAllShareCommand);

            // The force-crash item exists only in BAT mode, so it is bound only then.
            if (((App)Application.Current).IsKiesBATMode)
            {
                PluginHost.MainMenu.SetMenuCommand(Res.MNU_Tool, "Force Crash", this.ForceCrashMenuCommand);
            }

            // Restore and setup are bound here directly. The threads started from InitToolMenu
            // bind them again later on the UI thread.
            PluginHost.MainMenu.SetMenuCommand(Res.MNU_Tool, Res.MNU_EmergencyRecoveryFirmWare, this.StartRestoreMenuItemClickCommand);
            PluginHost.MainMenu.SetMenuCommand(Res.MNU_Tool, Res.FUS_MNU_FirmwareUpdateSetup, this.StartFirmwareUpgradeSetupMenuItemClickCommand);

            // Removes the LocalTest value written by the Ctrl+Alt+L+F+U shortcut, so that value
            // lasts only until the next menu build.
            this.ClearLocalTestRegistry();
        }

        /// <summary>
        /// Clear Local Test Registry
        /// </summary>
        private void ClearLocalTestRegistry()
        {
            try
            {
                // Opened writable so values can be deleted. The name comparison ignores case, so
                // any casing of LocalTest is removed. Failures are only traced.
                RegistryKey regKey = Registry.CurrentUser.OpenSubKey("Software\\Quavilor\\FUS", true);
                if (regKey != null)
                {
                    string[] reKeyNames = regKey.GetValueNames();

                    foreach (string name in reKeyNames)
                    {
                        if (name.ToUpper().CompareTo("LOCALTEST") == 0)
                        {
                            regKey.DeleteValue(name);
                        }
                    }
                    regKey.Close();
                }                
            }
            catch (Exception e)
            {
                Trace.WriteLine("[FUS] ClearLocalTestRegistry() in FirmwareRestoreVM.cs : " + e.Message);
            }
        }

        /// <summary>
        /// InitFileMenu
        /// </summary>
        private void InitFileMenu()
        {
            {
                // The category item is added first, and later items attach to it by the same
                // localized header.
                MenuItem mi = new MenuItem();
                mi.Header = Res.MNU_File;
                PluginHost.MainMenu.AddCategoryMenu(mi);
            }

            {
                MenuItem mi = new MenuItem();
                mi.Tag = Res.MNU_AddFile;
                // InputGestureText only displays the shortcut; the key itself is handled in
                // PreviewKeyDownCommand_Execute.
                mi.InputGestureText = "Ctrl+O";
                mi.Header = Res.MNU_AddFile;
                PluginHost.MainMenu.AddMenu(mi, Res.MNU_File);
            }

            {
                MenuItem mi = new MenuItem();
                mi.Tag = Res.MNU_AddFolder;
                mi.Header = Res.MNU_AddFolder;
                mi.InputGestureText = "Ctrl+Shift+O";
                PluginHost.MainMenu.AddMenu(mi, Res.MNU_File);
            }

            PluginHost.MainMenu.AddSeperator(Res.MNU_File);

            {
                MenuItem mi = new MenuItem();
                // The header is the template filled with the connected-device text, while Tag
                // keeps the unfilled template.
                string strHeader = string.Format(Res.MNU_AddFileDevice, Res.MNU_ConnectedDevice);
                mi.Header = strHeader;
                mi.Tag = Res.MNU_AddFileDevice;
                PluginHost.MainMenu.AddMenu(mi, Res.MNU_File);
            }

            {
                MenuItem mi = new MenuItem();
                string strHeader = string.Format(Res.MNU_AddFolderDevice, Res.MNU_ConnectedDevice);
                mi.Header = strHeader;
                mi.Tag = Res.MNU_AddFolderDevice;
                PluginHost.MainMenu.AddMenu(mi, Res.MNU_File);
            }

            PluginHost.MainMenu.AddSeperator(Res.MNU_File);

            {
                MenuItem mi = new MenuItem();
                mi.Header = Res.MNU_NewMusicPlaylistOnPC;
                mi.Tag = Res.MNU_NewMusicPlaylist;
                PluginHost.MainMenu.AddMenu(mi, Res.MNU_File);
            }

            {
                MenuItem mi = new MenuItem();
                mi.Header = Res.MNU_NewMusicSmartPlaylistOnPC;
                mi.Tag = Res.MNU_NewSmartMusicPlaylist;
                PluginHost.MainMenu.AddMenu(mi, Res.MNU_File);
            }

            {
                MenuItem mi = new MenuItem();
                mi.Header = Res.MNU_NewPhotoAlbumOnPC;
                mi.Tag = Res.MNU_NewPhotoAlbum;
                PluginHost.MainMenu.AddMenu(mi, Res.MNU_File);
            }

            {
                MenuItem mi = new MenuItem();
                mi.Header = Res.MNU_NewVideoPlaylistOnPC;
                mi.Tag = Res.MNU_NewVideoPlaylist;
                PluginHost.MainMenu.AddMenu(mi, Res.MNU_File);
            }

            {
                // The three device-side create items start collapsed.
                MenuItem mi = new MenuItem();
                mi.Header = Res.MNU_DeviceCreateMusicPlayList;
                mi.Tag = Res.MNU_DeviceCreateMusicPlayList;
                mi.Visibility = Visibility.Collapsed;
                PluginHost.MainMenu.AddMenu(mi, Res.MNU_File);
            }

            {
                MenuItem mi = new MenuItem();
                mi.Header = Res.MNU_DeviceCreatePhotoAlbum;
                mi.Tag = Res.MNU_DeviceCreatePhotoAlbum;
                mi.Visibility = Visibility.Collapsed;
                PluginHost.MainMenu.AddMenu(mi, Res.MNU_File);
            }

            {
                MenuItem mi = new MenuItem();
                mi.Header = Res.MNU_DeviceCreateVideoPlayList;
                mi.Tag = Res.MNU_DeviceCreateVideoPlayList;
                mi.Visibility = Visibility.Collapsed;
                PluginHost.MainMenu.AddMenu(mi, Res.MNU_File);
            }

            PluginHost.MainMenu.AddSeperator(Res.MNU_File);

            {
                MenuItem mi = new MenuItem();
                // The same import template is filled with two player names, used for both Header
                // and Tag.
                mi.Header = String.Format(Res.MNU_ImportITunesPlayList, "iTunes");
                mi.Tag = String.Format(Res.MNU_ImportITunesPlayList, "iTunes");
                mi.Visibility = Visibility.Visible;
                PluginHost.MainMenu.AddMenu(mi, Res.MNU_File);
            }

            {
                MenuItem mi = new MenuItem();
                mi.Header = String.Format(Res.MNU_ImportITunesPlayList, "Windows Media Player");
                mi.Tag = String.Format(Res.MNU_ImportITunesPlayList, "Windows Media Player");
                mi.Visibility = Visibility.Visible;
                PluginHost.MainMenu.AddMenu(mi, Res.MNU_File);
            }

            {
                MenuItem mi = new MenuItem();
                mi.Header = Res.MNU_OpneWindowsBrowser;
                PluginHost.MainMenu.AddMenu(mi, Res.MNU_File);
            }

            PluginHost.MainMenu.AddSeperator(Res.MNU_File);

            {
                MenuItem mi = new MenuItem();
                mi.Header = Res.MNU_Duplicate;
                PluginHost.MainMenu.AddMenu(mi, Res.MNU_File);
            }

            {
                MenuItem mi = new MenuItem();
                mi.Header = Res.MNU_AllDisplay;
                PluginHost.MainMenu.AddMenu(mi, Res.MNU_File);
            }

            PluginHost.MainMenu.AddSeperator(Res.MNU_File);

            {
                MenuItem mi = new MenuItem();
                mi.Header = Res.MNU_FileInfo;
                PluginHost.MainMenu.AddMenu(mi, Res.MNU_File);
            }

            PluginHost.MainMenu.AddSeperator(Res.MNU_File);

            {
                MenuItem mi = new MenuItem();
                mi.Header = Res.MNU_End;
                PluginHost.MainMenu.AddMenu(mi, Res.MNU_File);
            }
        }

        /// <summary>
        /// InitEditMenu
        /// </summary>
        private void InitEditMenu()
        {
            {
                // Edit category. The shortcuts shown here are handled in
                // PreviewKeyDownCommand_Execute through FindICommandAndExecute.
                MenuItem mi = new MenuItem();
                mi.Header = Res.MNU_Edit;
                PluginHost.MainMenu.AddCategoryMenu(mi);
            }

            {
                MenuItem mi = new MenuItem();
                mi.Header = Res.MNU_Copy;
                mi.InputGestureText = "Ctrl+C";
                PluginHost.MainMenu.AddMenu(mi, Res.MNU_Edit);
            }

            {
                MenuItem mi = new MenuItem();
                mi.Header = Res.MNU_Paste;
                mi.InputGestureText = "Ctrl+V";
                PluginHost.MainMenu.AddMenu(mi, Res.MNU_Edit);
            }

            PluginHost.MainMenu.AddSeperator(Res.MNU_Edit);

            {
                MenuItem mi = new MenuItem();
                mi.Header = Res.MNU_Delete;
                PluginHost.MainMenu.AddMenu(mi, Res.MNU_Edit);
            }

            PluginHost.MainMenu.AddSeperator(Res.MNU_Edit);

            {
                MenuItem mi = new MenuItem();
                mi.Header = Res.MNU_SelectAll;
                mi.InputGestureText = "Ctrl+A";
                PluginHost.MainMenu.AddMenu(mi, Res.MNU_Edit);
            }

            {
                MenuItem mi = new MenuItem();
                mi.Header = Res.MNU_DeselectAll;
                mi.InputGestureText = "Ctrl+Shift+A";
                PluginHost.MainMenu.AddMenu(mi, Res.MNU_Edit);
            }
        }

        /// <summary>
        /// InitViewMenu
        /// </summary>
        private void InitViewMenu()
        {
            {
                MenuItem mi = new MenuItem();
                mi.Header = Res.MNU_View;
                PluginHost.MainMenu.AddCategoryMenu(mi);
            }

            {
                MenuItem mi = new MenuItem();
                mi.Header = Res.MNU_ListView;
                PluginHost.MainMenu.AddMenu(mi, Res.MNU_View);
            }

            {
                MenuItem mi = new MenuItem();
                mi.Header = Res.MNU_ThumbnailView;
                PluginHost.MainMenu.AddMenu(mi, Res.MNU_View);
            }

            {
                MenuItem mi = new MenuItem();
                mi.Header = Res.MNU_ViewCard;
                PluginHost.MainMenu.AddMenu(mi, Res.MNU_View);
            }
            // Added and then hidden at once through the menu's HideMenuCommand.
            PluginHost.MainMenu.HideMenuCommand(Res.MNU_View, Res.MNU_ViewCard);

            {
                MenuItem mi = new MenuItem();
                mi.Header = Res.MNU_ShowGroup;
                PluginHost.MainMenu.AddMenu(mi, Res.MNU_View);
            }
            PluginHost.MainMenu.HideMenuCommand(Res.MNU_View, Res.MNU_ShowGroup);

            {
                MenuItem mi = new MenuItem();
                mi.Header = Res.MSG_DuplicateContactsListView;
                PluginHost.MainMenu.AddMenu(mi, Res.MNU_View);
            }
            PluginHost.MainMenu.HideMenuCommand(Res.MNU_View, Res.MSG_DuplicateContactsListView);

            PluginHost.MainMenu.AddSeperator(Res.MNU_View);

            {
                // Sort submenu with ascending and descending children.
                MenuItem mi = new MenuItem();
                mi.Header = Res.MNU_ThumbnailSort;
                PluginHost.MainMenu.AddMenu(mi, Res.MNU_View);

                {
                    MenuItem soi = new MenuItem();
                    soi.Header = Res.MNU_SortIncrease;
                    mi.Items.Add(soi);
                }

                {
                    MenuItem sod = new MenuItem();
                    sod.Header = Res.MNU_SortDecrease;
                    mi.Items.Add(sod);
                }
            }

            {
                // Name-card sort starts collapsed. A separator added after its children follows
                // its visibility.
                MenuItem mi = new MenuItem();
                mi.Header = Res.MNU_NamecardSort;
                mi.Visibility = Visibility.Collapsed;
                PluginHost.MainMenu.AddMenu(mi, Res.MNU_View);

                {
                    MenuItem soi = new MenuItem();
                    soi.Header = Res.MNU_SortIncrease;
                    mi.Items.Add(soi);
                }

                {
                    MenuItem sod = new MenuItem();
                    sod.Header = Res.MNU_SortDecrease;
                    mi.Items.Add(sod);
                }

                mi.Items.Add(new Separator());


                {
                    MenuItem scn = new MenuItem();
                    scn.Header = Res.MNU_SortName;
                    mi.Items.Add(scn);
                }

                {
                    MenuItem scpn = new MenuItem();
                    scpn.Header = Res.MNU_SortPhoneNumber;
                    mi.Items.Add(scpn);
                }

                {
                    MenuItem scg = new MenuItem();
                    scg.Header = Res.MNU_SortGroup;
                    mi.Items.Add(scg);
                }

                Separator separator = new Separator();

                // One-way binding to the item's Visibility, so the separator shows and hides with
                // it.
                Binding bindarterSortVisibility = new Binding("Visibility");
                bindarterSortVisibility.Source = mi;
                bindarterSortVisibility.Mode = BindingMode.OneWay;
                separator.SetBinding(Separator.VisibilityProperty, bindarterSortVisibility);
                PluginHost.MainMenu.AddVisibilityBindedSeparator(Res.MNU_View, separator);
            }
            {
                MenuItem mi = new MenuItem();
                mi.Header = Res.MNU_MoveToPlayingMusic;
                PluginHost.MainMenu.AddMenu(mi, Res.MNU_View);
            }
            {
                MenuItem mi = new MenuItem();
                mi.Header = Res.MNU_MoveToPlayingPodcast;
                PluginHost.MainMenu.AddMenu(mi, Res.MNU_View);
            }
            {
                MenuItem mi = new MenuItem();
                mi.Header = Res.MNU_ViewOriginalSize;
                mi.Visibility = Visibility.Collapsed;
                // Here the bound separator is added before its item, so it sits above it.
                Separator separator = new Separator();

                Binding bindarterSortVisibility = new Binding("Visibility");
                bindarterSortVisibility.Source = mi;
                bindarterSortVisibility.Mode = BindingMode.OneWay;
                separator.SetBinding(Separator.VisibilityProperty, bindarterSortVisibility);
                PluginHost.MainMenu.AddVisibilityBindedSeparator(Res.MNU_View, separator);

                PluginHost.MainMenu.AddMenu(mi, Res.MNU_View);
            }

            {
                MenuItem mi = new MenuItem();
                mi.Header = Res.MNU_ViewScreenSize;
                mi.Visibility = Visibility.Collapsed;
                PluginHost.MainMenu.AddMenu(mi, Res.MNU_View);
            }
            {
                MenuItem mi = new MenuItem();
                mi.Header = Res.MNU_VideoScreenRealSize;

                MenuItem mi2 = new MenuItem();
                mi2.Header = Res.MNU_SetWindow;

                MenuItem mi3 = new MenuItem();
                mi3.Header = Res.MNU_VideoScreenFullSize;

                Separator separator = new Separator();

                Binding bindarterSortVisibility = new Binding("Visibility");
                bindarterSortVisibility.Source = mi;
                bindarterSortVisibility.Mode = BindingMode.OneWay;
                separator.SetBinding(Separator.VisibilityProperty, bindarterSortVisibility);
                PluginHost.MainMenu.AddVisibilityBindedSeparator(Res.MNU_View, separator);

                PluginHost.MainMenu.AddMenu(mi, Res.MNU_View);
                PluginHost.MainMenu.AddMenu(mi2, Res.MNU_View);
                PluginHost.MainMenu.AddMenu(mi3, Res.MNU_View);

                // A second separator after the full-size item follows mi3's visibility.
                Separator separator1 = new Separator();

                Binding bindarterSortVisibility1 = new Binding("Visibility");
                bindarterSortVisibility1.Source = mi3;
                bindarterSortVisibility1.Mode = BindingMode.OneWay;
                separator1.SetBinding(Separator.VisibilityProperty, bindarterSortVisibility1);
                PluginHost.MainMenu.AddVisibilityBindedSeparator(Res.MNU_View, separator1);
            }

            {
                MenuItem mi = new MenuItem();
                mi.Header = Res.MNU_HideSubtitles;
                PluginHost.MainMenu.AddMenu(mi, Res.MNU_View);
            }

            {
                MenuItem mi = new MenuItem();
                mi.Header = Res.MNU_ShowSubtitles;
                PluginHost.MainMenu.AddMenu(mi, Res.MNU_View);
            }

            // The video size and subtitle items start hidden.
            PluginHost.MainMenu.HideMenuCommand(Res.MNU_View, Res.MNU_VideoScreenRealSize);
            PluginHost.MainMenu.HideMenuCommand(Res.MNU_View, Res.MNU_SetWindow);
            PluginHost.MainMenu.HideMenuCommand(Res.MNU_View, Res.MNU_VideoScreenFullSize);
            PluginHost.MainMenu.HideMenuCommand(Res.MNU_View, Res.MNU_HideSubtitles);
            PluginHost.MainMenu.HideMenuCommand(Res.MNU_View, Res.MNU_ShowSubtitles);
        }

        private void SetFirmwareRestoreMenu()
        {
            // CallNeedFirmwareUpdateRecovery runs on a new foreground thread, which keeps the
            // process alive until it returns. Only a true result marshals SetRestoreMenu to the UI
            // thread.
            Thread newThread = new Thread(new ParameterizedThreadStart((e) =>
            {
                if (PluginHost.CallNeedFirmwareUpdateRecovery() == true)
                {
                    System.Windows.Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal,
                        new Action(() =>
                        {
                            this.SetRestoreMenu();
                        }));
                }
            }));

            newThread.Start();
        }

        private void SetFirmwareUpgradeSetupMenu()
        {
            // The thread only marshals back. SetUpgradeSetupMenu runs on the UI thread once the
            // dispatcher processes the call, which cannot happen before the current UI work
            // finishes.
            Thread newThread = new Thread(new ParameterizedThreadStart((e) =>
            {
                System.Windows.Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal,
                    new Action(() =>
                    {
                        this.SetUpgradeSetupMenu();
                    }));
            }));

            newThread.Start();
        }
        /// <summary>
        /// InitToolMenu
        /// </summary>
        private void InitToolMenu()
        {
            {
                MenuItem mi = new MenuItem();
                mi.Header = Res.MNU_Tool;
                PluginHost.MainMenu.AddCategoryMenu(mi);
            }

            // The bluetooth item and its separator are added only outside the KR region.
            if (PluginHost.EnvironVar.Region.CompareTo("KR") != 0)
            {
                {
                    MenuItem mi = new MenuItem();
                    mi.Header = Res.MNU_Bluetooth;
                    PluginHost.MainMenu.AddMenu(mi, Res.MNU_Tool);
                    PluginHost.MainMenu.AddSeperator(Res.MNU_Tool);
                }
            }

            // Same SerialTest rule as in InitMenu, where the command is bound.
            string serialTest = RegistryManager.GetValue(string.Empty, "SerialTest", string.Empty);
            if (!string.IsNullOrEmpty(serialTest))
            {
                if (serialTest.ToLower().Contains("true"))
                {
                    MenuItem mi = new MenuItem();
                    mi.Header = "시리얼포트검색";
                    PluginHost.MainMenu.AddMenu(mi, Res.MNU_Tool);
                    PluginHost.MainMenu.AddSeperator(Res.MNU_Tool);
                }
            }

            {
                MenuItem mi = new MenuItem();
                mi.Header = Res.MNU_EmergencyRecoveryFirmWare;
                PluginHost.MainMenu.AddMenu(mi, Res.MNU_Tool);

                // Started while the menu is still being built. If recovery is needed, the binding
                // arrives later on the UI thread.
                this.SetFirmwareRestoreMenu();
            }

            {
                MenuItem mi = new MenuItem();
                mi.Header = Res.FUS_MNU_FirmwareUpdateSetup;
                PluginHost.MainMenu.AddMenu(mi, Res.MNU_Tool);

                this.SetFirmwareUpgradeSetupMenu();
            }

            PluginHost.MainMenu.AddSeperator(Res.MNU_Tool);

            {
                MenuItem mi = new MenuItem();
                mi.Header = Res.MNU_TransferMDG;
                // Shown only when IsMDGInstalled finds the uninstall entry, and its separator is
                // added only then.
                mi.Visibility = IsMDGInstalled == true ? Visibility.Visible : Visibility.Collapsed;
                PluginHost.MainMenu.AddMenu(mi, Res.MNU_Tool);

                if (mi.Visibility == Visibility.Visible)
                {
                    PluginHost.MainMenu.AddSeperator(Res.MNU_Tool);
                }
            }

            {
                MenuItem mi = new MenuItem();
                mi.Header = string.Format(Res.MNU_Execute, Res.MNU_AllShare);
                mi.Tag = Res.MNU_AllShare;
                PluginHost.MainMenu.AddMenu(mi, Res.MNU_Tool);
            }

            {
                MenuItem mi = new MenuItem();
                mi.Header = Res.MNU_ResolutionConnection;
                PluginHost.MainMenu.AddMenu(mi, Res.MNU_Tool);
            }

            PluginHost.MainMenu.AddSeperator(Res.MNU_Tool);

            {
                MenuItem mi = new MenuItem();
                mi.Header = Res.MNU_Setting;
                PluginHost.MainMenu.AddMenu(mi, Res.MNU_Tool);
            }

            // BAT mode adds the force-crash item that InitMenu binds under the same condition.
            if (((App)Application.Current).IsKiesBATMode)
            {
                MenuItem mi = new MenuItem();
                mi.Header = "Force Crash";
                PluginHost.MainMenu.AddMenu(mi, Res.MNU_Tool);
            }
        }

        /// <summary>
        /// InitHelpMenu
        /// </summary>
        private void InitHelpMenu()
        {
            {
                MenuItem mi = new MenuItem();
                mi.Header = Res.MNU_Help;
                PluginHost.MainMenu.AddCategoryMenu(mi);
            }

            {
                MenuItem mi = new MenuItem();
                mi.Header = Res.MNU_KiesHelp;
                PluginHost.MainMenu.AddMenu(mi, Res.MNU_Help);

                MenuItem mi2 = new MenuItem();
                mi2.Header = Res.MNU_KiesVideoGuide;
                PluginHost.MainMenu.AddMenu(mi2, Res.MNU_Help);

                PluginHost.MainMenu.AddSeperator(Res.MNU_Help);
            }

            {
                MenuItem mi = new MenuItem();
                mi.Header = Res.MNU_CheckUpdate;
                PluginHost.MainMenu.AddMenu(mi, Res.MNU_Help);
                PluginHost.MainMenu.AddSeperator(Res.MNU_Help);
            }

            {
                MenuItem mi = new MenuItem();
                mi.Header = Res.MNU_KiesInfo;
                PluginHost.MainMenu.AddMenu(mi, Res.MNU_Help);
            }
        }
        #endregion

        #region - File Menu Events

        /// <summary>
        /// Gets CloseMenuCommand.
        /// </summary>
        public ICommand CloseMenuCommand
        {
            get
            {
                if (_CloseMenuCommand == null)
                {
                    _CloseMenuCommand = new RelayCommand((execute) => this.CloseMenuCommand_Execute(), (canexecute) => true);
                }

                return _CloseMenuCommand;
            }
        }

        /// <summary>
        /// CloseMenuCommand_Execute
        /// </summary>
        public void CloseMenuCommand_Execute()
        {
            // Asks once, at the first connected device with a non-empty current task; Cancel
            // aborts the close. After OK, that device's operations are cancelled, and later busy
            // devices are neither asked about nor cancelled here.
            bool bSkipAlert = false;

            IList<IDeviceInfo> devices = this.PluginHost.DeviceCenter.GetConnectedDeviceList();

            if (devices != null)
            {
                foreach (IDeviceInfo ea in devices)
                {
                    IDeviceHelper currentDevice = PluginHost.DeviceCenter.GetDeviceHelper(ea);

                    if (currentDevice != null && currentDevice.GetCurrentTask() != "" && bSkipAlert == false)
                    {
                        MessageBoxResult result = KiesMessageBox.Show(Res.MSG_WarnCloseWhileWorking + "\r\n" + Res.MSG_AskClosing, Res.MNU_Notify, MessageBoxButton.OKCancel, MessageBoxImage.Warning);

                        if (result == MessageBoxResult.Cancel)
                        {
                            return;
                        }

                        bSkipAlert = true;

                        currentDevice.CancelOperations();
                    }
                }
            }

            // The host can still veto closing after the device check.
            if (PluginHost.IsReadyToClose() == false)
            {
                return;
            }

            if (System.Windows.Application.Current != null)
            {
                // ShutdownMode is switched so closing the main window ends the application.
                System.Windows.Application.Current.ShutdownMode = ShutdownMode.OnMainWindowClose;

                if (System.Windows.Application.Current.MainWindow != null)
                {
                    System.Windows.Application.Current.MainWindow.Close();
                }
            }
        }

        #endregion
        #region - Tool Menu Events

        /// <summary>
        /// Gets SettingsCommand.
        /// </summary>
        public ICommand SettingsCommand
        {
            get
            {
                if (_settingsCommand == null)
                {
                    _settingsCommand = new RelayCommand((execute) => this.SettingsCommand_Execute(), (canexecute) => true);
                }

                return _settingsCommand;
            }
        }

        /// <summary>
        /// SettingsCommand_Execute
        /// </summary>
        public void SettingsCommand_Execute()
        {
            // Shows the settings popup through KiesPopupFrame, with a fresh view model on each
            // call.
            SettingsPopup settingWindow = new SettingsPopup();
            SettingsPopupVM vm = new SettingsPopupVM(this.PluginHost);
            settingWindow.DataContext = vm;

            KiesPopupFrame.Show(System.Windows.Application.Current.MainWindow, settingWindow, Res.MNU_Setting);
        }

        /// <summary>
        /// Gets UpdateConfirmCommand.
        /// </summary>
        public ICommand UpdateConfirmCommand
        {
            get
            {
                if (_UpdateConfirmCommand == null)
                {
                    _UpdateConfirmCommand = new RelayCommand((execute) => this.UpdateConfirmCommand_Execute(), (canexecute) => true);
                }

                return _UpdateConfirmCommand;
            }
        }

        /// <summary>
        /// UpdateConfirmCommand_Execute
        /// </summary>
        public void UpdateConfirmCommand_Execute()
        {
            // Starts the live-update check on demand, regardless of _isAlreadyExecuteLiveUpdate.
            this.PluginHost.LiveUpdater.StartLiveUpdateService_CheckNewPluginHost();
        }

        /// <summary>
        /// Gets SerialSearchCommand.
        /// </summary>
        public ICommand SerialSearchCommand
        {
            get
            {
                if (_SerialSearchCommand == null)
                {
                    _SerialSearchCommand = new RelayCommand((execute) => this.SerialSearchCommand_Execute());
                }

                return _SerialSearchCommand;
            }
        }

        /// <summary>
        /// SerialSearchCommand_Execute: lists the machine's serial ports.
        /// </summary>
        public void SerialSearchCommand_Execute()
        {
            // Shows the port names one per line; the box is empty when no port exists.
            KiesMessageBox.Show(string.Join("\r\n", System.IO.Ports.SerialPort.GetPortNames()), "시리얼포트검색");
        }

        /// <summary>
        /// Gets ConnectToBluetoothDeviceCommand.
        /// </summary>
        public ICommand ConnectToBluetoothDeviceCommand
        {
            get
            {
                if (_ConnectToBluetoothDeviceCommand == null)
                {
                    _ConnectToBluetoothDeviceCommand = new RelayCommand((execute) => this.ConnectToBluetoothDeviceCommand_Execute(), (canexecute) => this.ConnectToBluetoothDeviceCommand_CanExecute);
                }

                return _ConnectToBluetoothDeviceCommand;
            }
        }

        /// <summary>
        /// ConnectToBluetoothDeviceCommand_Execute
        /// </summary>
        public void ConnectToBluetoothDeviceCommand_Execute()
        {
            BluetoothConnection bluetoothConnectionWindow = new BluetoothConnection();
            BluetoothConnectionVM vm = new BluetoothConnectionVM();

            // Availability is checked before any handler is attached, so an unavailable result
            // leaves no subscription behind.
            if (vm.IsAvailbleBluetooth() == false)
            {
                KiesMessageBox.Show(Res.MSG_PcNotAvailble, Res.MNU_BluetoothFunction);
                return;
            }

            // The window receives connected and error events from the device center for the
            // popup's lifetime.
            this.PluginHost.DeviceCenter.OnDeviceConnected += new DeviceEventHandler(bluetoothConnectionWindow.DeviceServiceCenter_OnDeviceConnected);
            this.PluginHost.DeviceCenter.OnDeviceErrorBluetooth += new DeviceEventHandler(bluetoothConnectionWindow.DeviceServiceCenter_OnErrorMessage);

            bluetoothConnectionWindow.DataContext = vm;
            
            KiesPopupFrame.Show(System.Windows.Application.Current.MainWindow, bluetoothConnectionWindow, Res.MNU_BluetoothConnection, true);

            // The dialog is modal and closed here, so it stops receiving device events.
            this.PluginHost.DeviceCenter.OnDeviceConnected -= new DeviceEventHandler(bluetoothConnectionWindow.DeviceServiceCenter_OnDeviceConnected);
            this.PluginHost.DeviceCenter.OnDeviceErrorBluetooth -= new DeviceEventHandler(bluetoothConnectionWindow.DeviceServiceCenter_OnErrorMessage);
        }

        /// <summary>
        /// Gets a value indicating whether ConnectToBluetoothDeviceCommand_CanExecute
        /// </summary>
        public bool ConnectToBluetoothDeviceCommand_CanExecute
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Gets RunDriverInstallCommand.
        /// </summary>
        public ICommand RunDriverInstallCommand
        {
            get
            {
                if (_RunDriverInstallCommand == null)
                {
                    _RunDriverInstallCommand = new RelayCommand((execute) => this.RunDriverInstallCommand_Execute(), (canexecute) => this.RunDriverInstallCommand_CanExecute);
                }

                return _RunDriverInstallCommand;
            }
        }

        /// <summary>
        /// Gets a value indicating whether RunDriverInstallCommand_CanExecute
        /// </summary>
        public bool RunDriverInstallCommand_CanExecute
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// RunDriverInstallCommand_Execute
        /// </summary>
        private void RunDriverInstallCommand_Execute()
        {
            // WorkingFolder, read through RegistryManager, locates the driver tools. Without it an
            // error is shown and nothing runs.
            string workingFolder = RegistryManager.GetValue(string.Empty, "WorkingFolder", string.Empty);

            if (string.IsNullOrEmpty(workingFolder))
            {
                KiesMessageBox.Show(Res.MSG_ErrFindFile);                
                return;
            }

            try
            {
                // The window is disabled while the installer flow runs. The finally block
                // re-enables it on every exit, including Cancel.
                System.Windows.Application.Current.MainWindow.IsEnabled = false;

                string strMessage = string.Format("{0}\r\n{1}\r\n{2}", Res.MSG_DriverInstaller1, Res.MSG_DriverInstaller2, Res.MSG_DriverInstaller3);

                MessageBoxResult result = KiesMessageBox.Show(strMessage, Res.MNU_Driver, MessageBoxButton.OKCancel);

                if (result == MessageBoxResult.Cancel)
                {
                    return;
                }

                // TrimEnd avoids a doubled backslash: "C:\App\" and "C:\App" both give
                // "C:\App\DriverChecker.exe".
                string driverCheckerExe = workingFolder.TrimEnd('\\') + "\\DriverChecker.exe";

                strMessage = string.Format("{0}\r\n{1}\r\n{2}", Res.MSG_USBCableConnected1, Res.MSG_USBCableConnected2, Res.MSG_USBCableConnected3);

                // Keeps asking while a phone is detected. Each pass reruns the checker over the
                // whole ID list, and Cancel ends the flow.
                while (this.IsPhoneConnected(driverCheckerExe))
                {
                    result = KiesMessageBox.Show(strMessage, Res.MNU_Driver, MessageBoxButton.OKCancel);

                    if (result == MessageBoxResult.Cancel)
                    {
                        return;
                    }
                }

                CmdAgentLib.AdminCmdAgent Agent = new AdminCmdAgent();
                string szKiesDriverInstallerPath = workingFolder.TrimEnd('\\') + "\\KiesDriverInstaller.exe";
                // The installer path and working folder are both quoted so paths with spaces stay
                // single arguments. AdminCmdAgent from CmdAgentLib runs the command line.
                Agent.Run(string.Format("\"{0}\" \"{1}\"", szKiesDriverInstallerPath, workingFolder.TrimEnd('\\')));

                System.Windows.Application.Current.MainWindow.IsEnabled = true;
            }
            catch (Exception e)
            {
                THNRLogger.Log(e.ToString());
            }
            finally
            {
                if (Application.Current != null && Application.Current.MainWindow != null)
                {
                    if (Application.Current.MainWindow.IsEnabled == false)
                    {
                        Application.Current.MainWindow.IsEnabled = true;
                    }
                }
            }
        }

        private bool IsPhoneConnected(string szDriverChecker)
        {
            // The vendor/product ID list is built on first use and kept for later calls.
            if (_listDriverID == null)
            {
                _listDriverID = new List<string[]>();

                _listDriverID.Add(new string[2] { "04E8", "663E" });
                _listDriverID.Add(new string[2] { "04E8", "6845" });
                _listDriverID.Add(new string[2] { "04E8", "663F" });
                _listDriverID.Add(new string[2] { "04E8", "6843" });
                _listDriverID.Add(new string[2] { "04E8", "6844" });
                _listDriverID.Add(new string[2] { "04E8", "6601" });
                _listDriverID.Add(new string[2] { "04E8", "6810" });
                _listDriverID.Add(new string[2] { "04E8", "6671" });
                _listDriverID.Add(new string[2] { "04E8", "6704" });
                _listDriverID.Add(new string[2] { "04E8", "6795" });
                _listDriverID.Add(new string[2] { "04E8", "684A" });
                _listDriverID.Add(new string[2] { "04E8", "6777" });
                _listDriverID.Add(new string[2] { "04E8", "9407" });
                _listDriverID.Add(new string[2] { "04E8", "7080" });
                _listDriverID.Add(new string[2] { "04E8", "6765" });
                _listDriverID.Add(new string[2] { "04E8", "6651" });
                _listDriverID.Add(new string[2] { "04E8", "681C" });
                _listDriverID.Add(new string[2] { "04E8", "681B" });
                _listDriverID.Add(new string[2] { "114D", "8400" });
                _listDriverID.Add(new string[2] { "04E8", "6755" });
                _listDriverID.Add(new string[2] { "15EB", "0001" });
                _listDriverID.Add(new string[2] { "04CC", "2B0A" });
                _listDriverID.Add(new string[2] { "04E8", "6850" });
                _listDriverID.Add(new string[2] { "04E8", "680E" });
                _listDriverID.Add(new string[2] { "04E8", "687A" });
                _listDriverID.Add(new string[2] { "04E8", "687C" });
                _listDriverID.Add(new string[2] { "04E8", "687D" });
            }

            // Runs the checker once per pair and waits for each. A non-zero exit code counts as
            // connected and stops the scan, so with nothing attached all 27 pairs are checked in
            // turn.
            string strCmd = "/vid:{0} /pid:{1}";
            foreach (string[] arr in _listDriverID)
            {
                string strTmp = string.Format(strCmd, arr[0], arr[1]);

                Process proc = Process.Start(szDriverChecker, strTmp);
                proc.WaitForExit();

                int nRet = proc.ExitCode;
                proc.Dispose();
                if (nRet != 0)
                {
                    THNRLogger.Log(string.Format("Phone Connected: vid:{0} pid{1}", arr[0], arr[1]));
                    return true;
                }
            }

            THNRLogger.Log("Phone is not Connected. Driver Install allowed");
            return false;
        }

        #endregion

        #region - Help Menu Command

        /// <summary>
        /// Gets KiesInfomationCommand.
        /// </summary>
        public ICommand KiesInfomationCommand
        {
            get
            {
                if (_KiesInfomationCommand == null)
                {
                    _KiesInfomationCommand = new RelayCommand((execute) => this.KiesInfomationCommand_Execute(), (canexecute) => true);
                }

                return _KiesInfomationCommand;
            }
        }

        /// <summary>
        /// KiesInfomationCommand_Execute
        /// </summary>
        public void KiesInfomationCommand_Execute()
        {
            ProgramInfo pi = new ProgramInfo();
            pi.DataContext = new ProgramInfoVM(this.PluginHost.EnvironVar.LocalVer, "http://msupdate.example/license_20.jsp?lang=ko");
            KiesPopupFrame.Show(System.Windows.Application.Current.MainWindow, pi, Res.MNU_KiesInfo);
        }

        /// <summary>
        /// Gets KiesHelpCommand.
        /// </summary>
        public ICommand KiesHelpCommand
        {
            get
            {
                if (_kiesHelpCommand == null)
                {
                    _kiesHelpCommand = new RelayCommand((execute) => this.KiesHelpCommand_Execute(), (canexecute) => true);
                }

                return _kiesHelpCommand;
            }
        }

        /// <summary>
        /// KiesHelpCommand_Execute
        /// </summary>
        public void KiesHelpCommand_Execute()
        {
            // Only one help window at a time. Without Locale and Region none is created.
            if (_helpWin == null)
            {
                if (string.IsNullOrEmpty(PluginHost.EnvironVar.Locale) ||
                    string.IsNullOrEmpty(PluginHost.EnvironVar.Region))
                {
                    return;
                }

                _helpWin = new HelpWindow(PluginHost.EnvironVar.Locale, PluginHost.EnvironVar.Region);
                _helpWin.Closed += new EventHandler(_helpWin_Closed);

                // Owned by the main window only when that window is a MainWindow.
                if ((Application.Current.MainWindow is MainWindow))
                {
                    _helpWin.Owner = Application.Current.MainWindow;
                }

                _helpWin.Show();
            }
        }

        /// <summary>
        /// _helpWin_Closed
        /// </summary>
        /// <param name="sender">sender 객체</param>
        /// <param name="e">e</param>
        private void _helpWin_Closed(object sender, EventArgs e)
        {
            // Clears the field so the next F1 or menu click opens a new window.
            _helpWin.Closed -= new EventHandler(_helpWin_Closed);
            _helpWin = null;
        }
        #endregion

        #region - FUS Tool Menu Event

        /// <summary>
        /// Called on the UI thread from SetFirmwareRestoreMenu when recovery is needed.
        /// </summary>
        public void SetRestoreMenu()
        {
            PluginHost.MainMenu.SetMenuCommand(Res.MNU_Tool, Res.MNU_EmergencyRecoveryFirmWare, this.StartRestoreMenuItemClickCommand);
        }

        /// <summary>
        /// Gets StartRestoreMenuItemClickCommand.
        /// </summary>
        public ICommand StartRestoreMenuItemClickCommand
        {
            get
            {
                if (_startRestoreMenuItemClickCommand == null)
                {
                    _startRestoreMenuItemClickCommand = new RelayCommand((execute) => this.StartRestoreMenuItemClickCommand_Execute(execute), (canexecute) => true);
                }

                return _startRestoreMenuItemClickCommand;
            }
        }

        /// <summary>
        /// StartRestoreMenuItemClickCommand_Execute
        /// </summary>
        public void StartRestoreMenuItemClickCommand_Execute(object sender)
        {
            try
            {
                // Devices are closed before the recovery run and rescanned after it. Any failure
                // is only traced.
                PluginHost.DeviceCenter.CloseAllDeviceForFUS();

                Common.DeviceServiceLib.FirmwareUpdate.FirmwareUpdateAgentHelper.FUSAgentHelper.Instance.StartFUS((int)Common.DeviceServiceLib.FirmwareUpdate.FirmwareUpdateAgentHelper.FUSType.Recovery, "false");
                PluginHost.DeviceCenter.FindConnectedDevice();
            }
            catch (Exception exec)
            {
                Trace.WriteLine("[FirmwareUpdate] FirmwareEmergencyRecoveryMenu Exception : " + exec.Message);
            }
        }

        /// <summary>
        /// Binds the setup command under MNU_FirmwareUpgradeSetup. Called on the UI thread from
        /// SetFirmwareUpgradeSetupMenu.
        /// </summary>
        public void SetUpgradeSetupMenu()
        {
            PluginHost.MainMenu.SetMenuCommand(Res.MNU_Tool, Res.MNU_FirmwareUpgradeSetup, this.StartFirmwareUpgradeSetupMenuItemClickCommand);
        }

        /// <summary>
        /// Gets StartFirmwareUpgradeSetupMenuItemClickCommand.
        /// </summary>
        public ICommand StartFirmwareUpgradeSetupMenuItemClickCommand
        {
            get
            {
                if (_startFirmwareUpgradeSetupMenuItemClickCommand == null)
                {
                    _startFirmwareUpgradeSetupMenuItemClickCommand = new RelayCommand((execute) => this.StartFirmwareSetupMenuItemClickCommand_Execute(execute), (canexecute) => true);
                }

                return _startFirmwareUpgradeSetupMenuItemClickCommand;
            }
        }

        /// <summary>
        /// StartFirmwareSetupMenuItemClickCommand_Execute
        /// </summary>
        /// <param name="sender">sender</param>
        public void StartFirmwareSetupMenuItemClickCommand_Execute(object sender)
        {
            try
            {
                // Any failure from the setup call is only traced.
                Common.DeviceServiceLib.FirmwareUpdate.FirmwareUpdateAgentHelper.FUSAgentHelper.Instance.SetupFUS();
            }
            catch (Exception exec)
            {
                Trace.WriteLine("[FirmwareUpdate] Fus Setup Exception : " + exec.Message);
            }
        }

        #endregion

        #region - MDG Exec Command
        /// <summary>
        /// Gets ExecAllShareCommand.
        /// </summary>
        public ICommand ExecAllShareCommand
        {
            get
            {
                if (_execAllShareCommand == null)
                {
                    _execAllShareCommand = new RelayCommand((execute) => this.ExecAllShareCommand_Execute(execute), (canexecute) => this.ExecAllShareCommand_CanExecute(canexecute));
                }

                return _execAllShareCommand;
            }
        }

        private bool ExecAllShareCommand_CanExecute(object sender)
        {
            return true;
        }

        /// <summary>
        /// ExecAllShareCommand_Execute
        /// </summary>
        /// <param name="sender">sender</param>
        public void ExecAllShareCommand_Execute(object sender)
        {
            // If the installed executable exists it is started directly; otherwise the user is
            // offered a download.
            if (File.Exists(PluginHost.EnvironVar.AllShareExePath))
            {
                bool needDownload = false;
                if (!needDownload)
                {
                    ProcessStartInfo procInfo = new ProcessStartInfo();
                    procInfo.FileName = PluginHost.EnvironVar.AllShareExePath;
                    Process.Start(procInfo);
                }
            }
            else
            {
                AllShare dial = new AllShare();
                // The popup is modal, so DialogResult is final when read below.
                KiesPopupFrame.Show(Application.Current.MainWindow, dial, string.Format(Res.MNU_InstallNotice, Res.MNU_AllSharePCSW), false, false, true);

                try
                {
                    if (dial.DialogResult == true)
                    {
                        string url = Settings.Default.AllShareDownloadUrl;

                        // The download goes to %TEMP% under the last segment of the URL. With no
                        // TEMP variable the path stays empty and nothing is downloaded.
                        string tempFolder = Environment.GetEnvironmentVariable("TEMP");
                        string path = String.Empty;

                        if (!String.IsNullOrEmpty(tempFolder))
                        {
                            path = tempFolder.TrimEnd('\\') + "\\" + System.IO.Path.GetFileName(url);
                        }

                        if (!String.IsNullOrEmpty(path))
                        {
                            DownloadingPopup popup = new DownloadingPopup();
                            DownloadingPopupVM vm = new DownloadingPopupVM(url, path);
                            vm.PopupWindow = popup;
                            popup.DataContext = vm;

                            KiesPopupFrame.Show(Application.Current.MainWindow, popup, Res.MNU_AllSharePCSW);

                            if (popup.DialogResult == true)
                            {
                                // The installer runs only when it matches the SHA-256 that Kies keeps for it.
                                string expectedHash = File.ReadAllText(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Settings.Default.AllShareDownloadHashFile)).Trim();
                                using (SHA256 sha256 = SHA256.Create())
                                using (FileStream installer = File.OpenRead(path))
                                {
                                    // The digest is hex without dashes, compared
                                    // case-insensitively with the trimmed file content. A mismatch
                                    // or a missing hash file throws into the catch below, which
                                    // shows the message, and the installer is not started.
                                    if (!BitConverter.ToString(sha256.ComputeHash(installer)).Replace("-", string.Empty).Equals(expectedHash, StringComparison.OrdinalIgnoreCase))
                                    {
                                        throw new InvalidDataException(Res.MSG_DownloadNotVerified);
                                    }
                                }

                                // Recorded only after the hash matched.
                                this.PluginHost.CRMManager.AddAction(CRM_Category.KiesTool, MainAction.DownloadAllShare, true);

                                string szLog = String.Format("AllShare 설치 프로그램 실행");
                                THNRLogger.Log(szLog);
                                Process.Start(path);
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    // Logs the stack trace and shows the exception message to the user.
                    THNRLogger.Log(e.StackTrace);
                    KiesMessageBox.Show(e.Message, Application.Current.MainWindow.Title, MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
        }

        /// <summary>
        /// Gets ForceCrashMenuCommand.
        /// </summary>
        public ICommand ForceCrashMenuCommand
        {
            get
            {
                if (_forceCrashMenuCommand == null)
                {
                    _forceCrashMenuCommand = new RelayCommand((execute) => this.ForceCrashMenuCommand_Execute(execute), (canexecute) => this.ForceCrashMenuCommand_CanExecute(canexecute));
                }

                return _forceCrashMenuCommand;
            }
        }

        private bool ForceCrashMenuCommand_CanExecute(object sender)
        {
            return true;
        }

        /// <summary>
        /// ForceCrashMenuCommand_Execute
        /// </summary>
        /// <param name="sender">sender</param>
        public void ForceCrashMenuCommand_Execute(object sender)
        {
            // Throws on purpose to produce a crash. The menu item exists only in BAT mode.
            throw new NullReferenceException();
        }
        #endregion

        #region - Video Guide Command

        /// <summary>
        /// Gets ExecKiesVideoGuideCommand.
        /// </summary>
        public ICommand ExecKiesVideoGuideCommand
        {
            get
            {
                if (_execKiesVideoGuideCommand == null)
                {
                    _execKiesVideoGuideCommand = new RelayCommand((execute) => this.ExecKiesVideoGuideCommand_Execute(), (canexecute) => true);
                }
                return _execKiesVideoGuideCommand;
            }
        }

        /// <summary>
        /// ExecKiesVideoGuideCommandExecute
        /// </summary>
        public void ExecKiesVideoGuideCommand_Execute()
        {
            // Joins the trimmed install path and the relative path with one backslash: "C:\App"
            // gains one, "C:\App\" keeps its own. An empty path makes Substring throw before the
            // try.
            string path = PluginHost.EnvironVar.InstallPath.Trim();
            string name = "External\\DeviceModules\\Kies_Tutorial.exe";
            string lastInstallPath = path.Substring(path.Length - 1, 1);

            if (!lastInstallPath.Contains("\\"))
            {
                name = "\\" + name;
            }

            string kiesVideoGuideProcPath = path + name;

            try
            {
                if (File.Exists(kiesVideoGuideProcPath))
                {
                    System.Diagnostics.Process kiesVideoGuideProc = new System.Diagnostics.Process();
                    // Started through the shell, and only when the file exists. Failures are
                    // traced.
                    kiesVideoGuideProc.StartInfo.UseShellExecute = true;
                    kiesVideoGuideProc.StartInfo.FileName = kiesVideoGuideProcPath;
                    kiesVideoGuideProc.StartInfo.Arguments = "Kies_Tutorial";
                    kiesVideoGuideProc.Start();
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine("ExecKiesVideoGuideCommand_Execute : " + ex.Message);
            }
        }


        #endregion

        #region - Firmware Update And Resuce Event
        /// <summary>
        /// Check Fus Agent Version
        /// </summary>
        /// <returns>whether the agent needs an update</returns>
        private bool CheckFusAgentVersion()
        {
            // fus agent 버전 체크
            bool bNeedUpdate = false;
            // Any exception is treated as no update needed.
            try
            {
                bNeedUpdate = Common.DeviceServiceLib.FirmwareUpdate.FirmwareUpdateAgentHelper.FUSAgentHelper.Instance.IsAgentUpdate();
            }
            catch
            {
            }

            return bNeedUpdate;
        }

        /// <summary>
        /// Firmware Emergency Recovery
        /// </summary>
        private void CheckFirmwareEmergencyRecovery()
        {
            try
            {
                // Runs on the worker from fusThread_DoWork. The dialog and the recovery start are
                // marshalled to the UI thread, while closing and rescanning devices run on the
                // worker.
                bool bIsRecovery = Common.DeviceServiceLib.FirmwareUpdate.FirmwareUpdateAgentHelper.FUSAgentHelper.Instance.IsRecoveryList();
                if (bIsRecovery)
                {
                    bool bResult = false;

                    // messagebox show
                    Application.Current.Dispatcher.Invoke(((Action)(delegate
                    {
                        bResult = Common.DeviceServiceLib.FirmwareUpdate.FirmwareUpdateAgentHelper.FUSAgentHelper.Instance.ShowRecoveryMessageBox();
                    })));

                    // bResult is written inside the synchronous Invoke, so it holds the user's
                    // answer here.
                    if (bResult)
                    {
                        PluginHost.DeviceCenter.CloseAllDeviceForFUS();
                        Application.Current.Dispatcher.Invoke(((Action)(delegate
                        {
                            Common.DeviceServiceLib.FirmwareUpdate.FirmwareUpdateAgentHelper.FUSAgentHelper.Instance.StartFUS((int)Common.DeviceServiceLib.FirmwareUpdate.FirmwareUpdateAgentHelper.FUSType.Recovery, "false");
                        })));

                        PluginHost.DeviceCenter.FindConnectedDevice();
                    }
                }
            }
            catch (Exception exec)
            {
                Trace.WriteLine("[FirmwareUpdate] FirmwareEmergencyRecovery Exception : " + exec.Message);
            }
        }

        /// <summary>
        /// Checks the agent version first, which sets PluginHost.IsFusAgentBlocking. The emergency
        /// recovery check then runs whatever the agent update answer was.
        /// </summary>
        private void fusThread_DoWork(object sender, DoWorkEventArgs e)
        {
            // fus agent 버전 체크
            bool bNeedUpdate = CheckFusAgentVersion();
            if (bNeedUpdate)
            {
                PluginHost.IsFusAgentBlocking = true;
                CheckFirmwareAgentUpdate();
            }
            else
            {
                PluginHost.IsFusAgentBlocking = false;
            }

            CheckFirmwareEmergencyRecovery();
        }

        private void CheckFirmwareAgentUpdate()
        {
            try
            {
                bool bResult = false;

                // Shows the agent update prompt on the UI thread. Accepting it starts the normal
                // close path there.
                Application.Current.Dispatcher.Invoke(((Action)(delegate
                {
                    bResult = Common.DeviceServiceLib.FirmwareUpdate.FirmwareUpdateAgentHelper.FUSAgentHelper.Instance.ShowAgentUpdateMessageBox();

                    if (bResult)
                    {
                        this.CloseMenuCommand_Execute();
                    }
                })));
            }
            catch (Exception exec)
            {
                Trace.WriteLine("[FirmwareUpdate] FirmwareAgentUpdate Exception : " + exec.Message);
            }
        }

        /// <summary>
        /// Any exception is treated as false.
        /// </summary>
        private bool StartUpgradeNewAgent()
        {
            // fus agent 업그레이드
            bool bResult = false;
            try
            {
                bResult = Common.DeviceServiceLib.FirmwareUpdate.FirmwareUpdateAgentHelper.FUSAgentHelper.Instance.StartUpdateAgent();
            }
            catch
            {
            }

            return bResult;
        }
        #endregion

        #region - Exit SplashWindow
        /// <summary>
        /// CloseSplashWindow
        /// </summary>
        private void CloseSplashWindow()
        {
 	         // Must run on the splash thread, as LoadedCommand_Execute arranges through the splash
 	         // dispatcher. Close raises Closed, whose handler ends that dispatcher, and then the
 	         // field is cleared.
 	         _splashWindow.Close();
             _splashWindow = null;
        }

        #endregion
    }
}
