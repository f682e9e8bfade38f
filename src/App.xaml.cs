/*
 * Parses the first command-line argument into start-mode flags, then in OnStartup uses a named
 * mutex to keep one running instance before the main window appears. When another process holds
 * the mutex, this start does one of three things. It forwards a request over an IPC remoting
 * channel and quits, or it brings the running process forward and quits, or it kills a hung or
 * helper process and waits to take the mutex. A start that goes on sets the working directory from
 * the registry and registers its own IPC server object for later starts to reach.
 * KiesExceptionHandler hooks the dispatcher so unhandled UI exceptions show a dialog.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Security.Principal;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using Kies.Common.DeviceServiceLib.Interface.DeviceManagement;
using Kies.Common.Util;
using Kies.Interface.Framework;
using Res = Kies.Locale.Resources.Res;
using Microsoft.Win32;

namespace Kies
{
    public partial class App : Application
    {
        /// <summary>
        /// Server channel registered by StartAStoreServer in the start that keeps running.
        /// </summary>
        private IpcChannel _astoreRemoteServerChannel = null;
        /// <summary>
        /// Client channel and proxy, built only by a start that finds the mutex already taken; they
        /// reach the running instance's AStoreServer endpoint.
        /// </summary>
        private IpcChannel _astoreRemoteClientChannel = null;
        private RemotingObj _astoreRemoteClientObject = null;

        /// <summary>
        /// Raises the running instance's main window before this start quits.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern bool SetForegroundWindow(IntPtr hWnd);

        /// <summary>
        /// Used as a liveness probe: a zero return means the send failed or timed out, which marks
        /// the other instance as hung.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern UInt32 SendMessageTimeout(IntPtr windowHandle, uint Msg, uint wParam, uint lParam, uint flags, uint timeout, out IntPtr result);

        /// <summary>
        /// Set true on every path in OnStartup that calls Shutdown; MainWindow's constructor checks
        /// it and returns before initializing.
        /// </summary>
        public bool IsShutDown { get; set; }

        public IPluginHost PluginHost { get; set; }

        /// <summary>
        /// Named single-instance mutex; it is opened with initiallyOwned false and claimed by
        /// WaitOne in OnStartup.
        /// </summary>
        private static Mutex _mutex = null;

        /// <summary>
        /// Set by /s. It keeps the window off the taskbar and skips saving window placement on
        /// close, and a running helper process makes this start quit instead of killing it.
        /// </summary>
        private bool _isStartUpExecute = false;
        public bool IsStartUpExecute
        {
            get
            {
                return _isStartUpExecute;
            }
            private set
            {
                _isStartUpExecute = value;
            }
        }

        /// <summary>
        /// Set by /nt; such a start only asks a running instance to terminate normally over IPC and
        /// then quits.
        /// </summary>
        private bool _isNormalTermination = false;
        public bool IsNormalTermination
        {
            get
            {
                return _isNormalTermination;
            }
            private set
            {
                _isNormalTermination = value;
            }
        }

        private bool _isExecuteFromTrayAgent = false;
        public bool IsExecuteFromTrayAgent
        {
            get
            {
                return _isExecuteFromTrayAgent;
            }
            private set
            {
                _isExecuteFromTrayAgent = value;
            }
        }

        /// <summary>
        /// Set by /wifi, which also sets DeviceManagementEventArgs.mWiFiLaunch to 1.
        /// </summary>
        private bool _isExecuteFromWifiTrayAgent = false;
        public bool IsExecuteFromWifiTrayAgent
        {
            get
            {
                return _isExecuteFromWifiTrayAgent;
            }
            private set
            {
                _isExecuteFromWifiTrayAgent = value;
            }
        }

        private bool _isKiesBATMode = false;
        public bool IsKiesBATMode
        {
            get
            {
                return _isKiesBATMode;
            }
            private set
            {
                _isKiesBATMode = value;
            }
        }

        /// <summary>
        /// Set only by /sp followed by a name in the next argument; it stays empty when /sp is the
        /// last argument.
        /// </summary>
        private string _startWithPluginName = string.Empty;
        public string StartWithPluginName
        {
            get
            {
                return _startWithPluginName;
            }
            private set
            {
                _startWithPluginName = value;
            }
        }

        /// <summary>
        /// Only args[1] selects a mode, because args[0] is the executable path. /s and /sp are
        /// compared case-sensitively while the others are lowercased first, so "/S" selects
        /// nothing. Example: "app.exe /sp Music" sets StartWithPluginName to "Music".
        /// </summary>
        public App()
        {
            string[] args = Environment.GetCommandLineArgs();
            if (args.Length > 1)
            {
                if (args[1] == "/s")
                {
                    IsStartUpExecute = true;
                }
                else if (args[1] == "/sp")
                {
                    if (args.Length > 2)
                    {
                        StartWithPluginName = args[2];
                    }
                }
                else if (args[1].ToLower() == "/nt")
                {
                    IsNormalTermination = true;
                }
                else if (args[1].ToLower() == "/wifi")
                {
                    DeviceManagementEventArgs.mWiFiLaunch = 1;
                    _isExecuteFromWifiTrayAgent = true;
                }
                else if (args[1].ToLower() == "/trayagent")
                {
                    _isExecuteFromTrayAgent = true;
                }
                else if (args[1].ToLower() == "/debug")
                {
                    // App_Startup runs when base.OnStartup raises Startup at the end of OnStartup,
                    // so under /debug the logger starts only after the instance checks.
                    this.Startup += new StartupEventHandler(App_Startup);
                }
                else if (args[1].ToLower() == "/bat")
                {
                    this.IsKiesBATMode = true;
                }
            }

            // Registers this application's dispatcher with the handler singleton at construction,
            // before OnStartup runs.
            KiesExceptionHandler.Instance.App = this;
        }

        void App_Startup(object sender, StartupEventArgs e)
        {
            // Unsubscribes itself so the logger is launched at most once.
            this.Startup -= new StartupEventHandler(App_Startup);

            // The relative path resolves against the current directory, which OnStartup has
            // already set to the working folder before base.OnStartup raises Startup.
            if (File.Exists("KiesLogger.exe"))
            {
                // Passes "true" to the logger, then waits up to about ten seconds for it.
                Process.Start("KiesLogger.exe", "true");

                WaitUntilRunningKiesLogger();
            }
        }

        /// <summary>
        /// Runs the single-instance logic before base.OnStartup. Shutdown only requests exit, so
        /// after calls that lack a return the update check, the working-folder setup and the IPC
        /// server registration still run. IsShutDown tells MainWindow to stay empty in that case.
        /// </summary>
        protected override void OnStartup(StartupEventArgs e)
        {
            // Fixed name shared by every start of the program in the session, so WaitOne fails
            // when another instance holds it.
            var mutexName = @"Guid(894EF89C-A99A-48fb-BDF9-0D26DB8B825E)";
            // Becomes true only when this start takes the mutex at once; the catch reads it to
            // decide whether to quit.
            bool isMutexOwned = false;
            try
            {
                // Set when another process was killed, so the mutex is requested again with a
                // wait.
                bool KillFlag = false;
                _mutex = new Mutex(false, mutexName);
                // A zero timeout returns at once, with false when another process owns the mutex.
                if (!_mutex.WaitOne(0, false))
                {
                    // A /nt start tells the running instance to terminate normally, then quits
                    // without touching other processes.
                    if (IsNormalTermination)
                    {
                        Hashtable tbl = new Hashtable();
                        tbl["name"] = "AStoreClient";           // IpcChannel 이름
                        tbl["portName"] = "AStoreClient";        // IpcChannel Port의 이름
                        tbl["typeFilterLevel"] = "Low";
                        tbl["authorizedGroup"] = GetCurrentUserAccountName();
                        // Same settings as the server channel in StartAStoreServer apart from the
                        // name, so both ends use binary formatting at the Low type filter level.
                        _astoreRemoteClientChannel = new IpcChannel(tbl, new BinaryClientFormatterSinkProvider(tbl, null), new BinaryServerFormatterSinkProvider(tbl, null));
                        // GetObject only builds a proxy to the server's well-known URI without
                        // contacting it. The call below is what reaches the running instance, and
                        // an exception from it goes to the catch, which quits this start.
                        _astoreRemoteClientObject = Activator.GetObject(typeof(RemotingObj), "ipc://AStoreServer/AStoreRemoteObject") as RemotingObj;

                        if (_astoreRemoteClientObject != null)
                        {
                            _astoreRemoteClientObject.NormalTermination();
                        }

                        IsShutDown = true;
                        this.Shutdown();
                        return;
                    }
                    else
                    {
                        // Without /nt, a non-empty nation value makes this start forward it to the
                        // running instance and quit; an empty or missing value falls through to
                        // the process scan.
                        string astoreMarketingNation = GetAStoreMarketingWebNation();

                        if (!String.IsNullOrEmpty(astoreMarketingNation))
                        {
                            Hashtable tbl = new Hashtable();
                            tbl["name"] = "AStoreClient";           // IpcChannel 이름
                            tbl["portName"] = "AStoreClient";        // IpcChannel Port의 이름
                            tbl["typeFilterLevel"] = "Low";
                            tbl["authorizedGroup"] = GetCurrentUserAccountName();
                            _astoreRemoteClientChannel = new IpcChannel(tbl, new BinaryClientFormatterSinkProvider(tbl, null), new BinaryServerFormatterSinkProvider(tbl, null));
                            _astoreRemoteClientObject = Activator.GetObject(typeof(RemotingObj), "ipc://AStoreServer/AStoreRemoteObject") as RemotingObj;

                            if (_astoreRemoteClientObject != null)
                            {
                                _astoreRemoteClientObject.SendAStoreEvent(astoreMarketingNation);
                            }

                            IsShutDown = true;
                            this.Shutdown();
                            return;
                        }
                    }

                    // Scans all processes for another instance or the helper; the loop stops at
                    // the first match.
                    Process[] procs = Process.GetProcesses();
                    int currentProcId = Process.GetCurrentProcess().Id;

                    foreach (Process proc in procs)
                    {
                        string procName = proc.ProcessName.ToUpper();
                        int procId = proc.Id;

                        // Compares the uppercased process name, which has no extension, and skips
                        // the current process by id.
                        if (procName == "KIES" && procId != currentProcId)
                        {
                            IntPtr temp;
                            // Sends a message with a 3000 ms timeout. A zero result treats the
                            // other instance as hung and kills it. A nonzero result means its
                            // window answered, so it is brought forward and this start quits.
                            uint ret = SendMessageTimeout(proc.MainWindowHandle, 0x18, 1, 3, 2, 3000, out temp);
                            if (ret == 0)
                            {
                                proc.Kill();
                                KillFlag = true;
                                break;
                            }
                            else
                            {
                                SetForegroundWindow(proc.MainWindowHandle);
                                IsShutDown = true;
                                this.Shutdown();
                                return;
                            }
                        }
                        else if (procName == "KIESHELPER" && procId != currentProcId)
                        {
                            // A /s start yields to the helper and quits; any other start kills the
                            // helper and takes over.
                            if (IsStartUpExecute)
                            {
                                SetForegroundWindow(proc.MainWindowHandle);
                                IsShutDown = true;
                                this.Shutdown();
                                return;
                            }
                            else
                            {
                                proc.Kill();
                                KillFlag = true;
                                break;
                            }
                        }
                    }

                    // After a kill, the old handle is closed and the mutex reopened and waited on
                    // for up to 5000 ms; a timeout quits this start. If the killed process owned
                    // the mutex, the wait ends in AbandonedMutexException, which the catch lets
                    // through.
                    if (KillFlag)
                    {
                        _mutex.Close();
                        _mutex = new Mutex(false, mutexName);

                        if (!_mutex.WaitOne(5000, false))
                        {
                            IsShutDown = true;
                            this.Shutdown();
                        }
                    }
                }
                else
                {
                    // This start owns the mutex, but it still quits when a pending file rename
                    // names a matching file.
                    isMutexOwned = true;
                    if (CheckPendingDeleteFile() == true)
                    {
                        IsShutDown = true;
                        this.Shutdown();
                    }
                }
            }
            catch (Exception ex)
            {
                THNRLogger.Log(ex.Message);

                // A failed check of the running instance ends this start, which does not hold the
                // single-instance mutex (a wait that finds it abandoned does take it).
                if (!isMutexOwned && !(ex is AbandonedMutexException))
                {
                    IsShutDown = true;
                    this.Shutdown();
                    return;
                }
            }

            // Waits up to about five seconds for the updater to exit; if it is still running, a
            // message is shown and shutdown is requested.
            if (IsKiesUpdateUtilRunning())
            {
                string strMesg = Res.MSG_KiesUpdating + "\r\n";
                MessageBox.Show(strMesg, "Kies", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                IsShutDown = true;
                this.Shutdown();
            }

            try
            {
                // Reads the WorkingFolder value. When that value is empty or names a missing
                // directory, the executing assembly's folder is used instead and written back.
                string workingFolder = RegistryManager.GetValue(string.Empty, "WorkingFolder", "");
                if (string.IsNullOrEmpty(workingFolder) || !Directory.Exists(workingFolder))
                {
                    workingFolder = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                    RegistryManager.SetValue<string>(string.Empty, "WorkingFolder", workingFolder, RegistryValueKind.String);
                }
                // From here on, relative paths such as the logger executable resolve in this
                // folder.
                Environment.CurrentDirectory = workingFolder;
            }
            catch (Exception ex)
            {
                // A registry or directory failure shows the error with the registry key path and
                // requests shutdown.
                MessageBox.Show(ex.Message + "\nHKEY_CURRENT_USER\\Software\\Quavilor\\Kies2.0", "Kies", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                IsShutDown = true;
                this.Shutdown();
            }

            // Registers this process as the IPC server that later starts connect to.
            StartAStoreServer();    // IpcChannel 시작.

            base.OnStartup(e);
        }

        private bool CheckPendingDeleteFile()
        {
            // MoveFileEx로 이름이 변경되는 파일들은 모두 Restart 후 삭제된다.

            bool isAlreadyCheck = false;
            // Registry.GetValue returns null for a missing key and the empty-string default for a
            // missing value; the as-cast turns anything that is not a string array into null, so
            // only a real multi-string list is scanned.
            string[] strRebootInput = Registry.GetValue(@"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Control\Session Manager", "PendingFileRenameOperations", string.Empty) as string[];

            if (strRebootInput != null)
            {
                foreach (var content in strRebootInput)
                {
                    // Each entry whose file name contains the program-name substring counts; empty
                    // entries in the list give an empty name and never match.
                    if (Path.GetFileName(content).Contains("Kies"))
                    {
                        string msg = string.Format("정상적으로 삭제되지 않은 파일이 있습니다.({0}).\nPC를 재부팅 후에 Kies를 실행해주세요.\n팝업이 계속 발생하면 Kies를 재설치 하시기 바랍니다.", Path.GetFileName(content));
                        // Only the first match shows the message, but the result is true if any
                        // entry matched.
                        if (!isAlreadyCheck)
                        {
                            MessageBox.Show(msg);
                            isAlreadyCheck = true;
                        }
                    }
                }
            }

            return isAlreadyCheck;
        }

        // 이미 프로세스가 실행중이면.. IsKiesUpdateUtilRunning 이 true를 Return..
        private bool IsKiesUpdateUtilRunning()
        {
            // Polls five times, one second apart, for processes with the updater's name. It
            // returns false as soon as none is found and true only if all five checks found one,
            // so the worst case waits about five seconds.
            bool IsTillProcessDie = true;
            for (int i = 0; i < 5; i++)
            {
                Process[] runningUpdateUtillProcess = Process.GetProcessesByName("Kies.Update");

                if (runningUpdateUtillProcess.Length <= 0)
                {
                    IsTillProcessDie = false;
                    break;
                }
                else
                {
                    System.Threading.Thread.Sleep(1000);
                    continue;
                }
            }

            return IsTillProcessDie;
        }

        private string GetAStoreMarketingWebNation()
        {
            string nation = string.Empty;
            try
            {
                // A missing key gives null, a missing value gives the empty default, a non-string
                // value gives null, and any exception gives empty, so callers test with
                // IsNullOrEmpty.
                nation = Registry.GetValue(@"HKEY_CURRENT_USER\SOFTWARE\JavaSoft\Prefs\appket\ms", "nation", "") as string;
            }
            catch
            {
                nation = string.Empty;
            }
            return nation;
        }

        private void StartAStoreServer()
        {
            try
            {
                // IpcChannel Create
                Hashtable tbl = new Hashtable();
                tbl["name"] = "AStoreServer";           // IpcChannel 이름
                tbl["portName"] = "AStoreServer";        // IpcChannel Port의 이름
                // The Low filter limits which types the binary formatter will deserialize from the
                // channel.
                tbl["typeFilterLevel"] = "Low";
                // Limits pipe access to the current user account.
                tbl["authorizedGroup"] = GetCurrentUserAccountName();
                _astoreRemoteServerChannel = new IpcChannel(tbl, new BinaryClientFormatterSinkProvider(tbl, null), new BinaryServerFormatterSinkProvider(tbl, null));
                ChannelServices.RegisterChannel(_astoreRemoteServerChannel, false);
                // Publishes RemotingObj as a singleton at AStoreRemoteObject, so every client call
                // reaches one shared object in this process.
                RemotingConfiguration.RegisterWellKnownServiceType(typeof(RemotingObj), "AStoreRemoteObject", WellKnownObjectMode.Singleton);
            }
            catch (Exception ex)
            {
                // Failures are only logged, and startup continues without a server.
                THNRLogger.Log(string.Format("IpcChannel Create Error: {0}", ex.Message.ToString()));
            }
        }

        private static string GetCurrentUserAccountName()
        {
            using (WindowsIdentity identity = WindowsIdentity.GetCurrent())
            {
                return identity.Name;
            }
        }

        private void WaitUntilRunningKiesLogger()
        {
            //해당 프로세스가 실행되는 것을 10초정도 기다렸다가 계속 진행.
            for (int i = 0; i < 10; i++)
            {
                // Up to ten rounds, one second apart. It returns early only when a logger process
                // exists and LogLevel parses to 0. A missing value yields the default -1, which
                // never ends the wait, so the full ten seconds pass.
                Process[] procs = Process.GetProcesses();

                foreach (Process proc in procs)
                {
                    if (proc.ProcessName.ToUpper() == "KIESLOGGER")
                    {
                        object loglevel = Registry.GetValue(@"HKEY_CURRENT_USER\Software\Quavilor\Kies2.0\", "LogLevel", -1);

                        if (int.Parse(loglevel.ToString()) == 0)
                        {
                            return;
                        }
                    }
                }

                Thread.Sleep(1000);
            }
        }
    }

    /// <summary>
    /// Lazily created singleton that attaches the same two handlers to any dispatcher passed
    /// through the write-only App or MainWindow properties. The filter asks for every exception to
    /// be caught, and the handler shows a dialog and marks the exception handled.
    /// </summary>
    internal class KiesExceptionHandler
    {
        private static KiesExceptionHandler _instance = null;
        public static KiesExceptionHandler Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new KiesExceptionHandler();
                }
                return _instance;
            }
        }

        public Application App
        {
            // Handlers are only added, never removed, so a dispatcher passed twice gets each
            // handler twice.
            set 
            {
                value.Dispatcher.UnhandledException += new DispatcherUnhandledExceptionEventHandler(Application_UnhandledException);
                value.Dispatcher.UnhandledExceptionFilter += new DispatcherUnhandledExceptionFilterEventHandler(Application_UnhandledExceptionFilter);
            }
        }

        public Window MainWindow
        {
            set
            {
                value.Dispatcher.UnhandledException += new DispatcherUnhandledExceptionEventHandler(Application_UnhandledException);
                value.Dispatcher.UnhandledExceptionFilter += new DispatcherUnhandledExceptionFilterEventHandler(Application_UnhandledExceptionFilter);
            }
        }

        private void Application_UnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            // With no current application there is no window to host the dialog, so the exception
            // is left unhandled.
            if (Application.Current == null)
            {
                return;
            }

            // The plugin host is found through the main window's MainWindowVM, if one exists, and
            // passed to the dialog.
            Window wnd = Application.Current.MainWindow;
            try
            {
                MainFrame.MainWindowVM mainVM = null;
                IPluginHost pluginHost = null;

                if (wnd != null)
                {
                    mainVM = wnd.DataContext as MainFrame.MainWindowVM;
                    if (mainVM != null)
                    {
                        pluginHost = mainVM.PluginHost;
                    }
                }

                int ret = ShowExceptionDialog(e, pluginHost);

                switch (ret)
                {
                    case 1:     // Ignore
                        break;
                    case 2:     // Quit
                        // Kill is used only when no main window exists; with a window, Quit ends
                        // like Ignore here.
                        if (wnd == null)
                        {
                            e.Handled = true;
                            Process.GetCurrentProcess().Kill();
                        }
                        break;
                    case 3:     // Retry
                        break;
                }
            }
            catch (Exception ex)
            {
                // Any failure while reporting shows a fatal message box and then tries to kill the
                // process.
                MessageBox.Show(ex.Message, "Fatal Error", MessageBoxButton.OK, MessageBoxImage.Error);
                try
                {
                    if (Process.GetCurrentProcess() != null)
                    {
                        Process.GetCurrentProcess().Kill();
                    }
                }
                catch
                {
                    // don't care
                }
            }

            // Marking it handled keeps the dispatcher processing messages instead of ending the
            // application.
            e.Handled = true;
        }

        private void Application_UnhandledExceptionFilter(object sender, DispatcherUnhandledExceptionFilterEventArgs e)
        {
            // Requests catching on every exception, so UnhandledException is always raised.
            e.RequestCatch = true;
        }

        private int ShowExceptionDialog(DispatcherUnhandledExceptionEventArgs e, IPluginHost pluginHost)
        {
            // Flattens the exception chain into one text and skips TargetInvocationException
            // wrappers without numbering them. Example: a TargetInvocationException wrapping an
            // IOException gives one section, numbered 1, for the IOException.
            Exception exception = e.Exception;
            Exception originException = exception;
            string innerException = "";
            int cnt = 1;

            while (exception != null)
            {
                if (exception is System.Reflection.TargetInvocationException)
                {
                    exception = exception.InnerException;
                    continue;
                }
                innerException += "\n\n####" + cnt + "'s Inner Exception####\n";
                innerException += exception.Message + "\n\n" + exception.GetType() + "\n\nStack Trace :\n";
                if (exception.StackTrace != null)
                {
                    innerException += exception.StackTrace.Replace('&', '*');
                }
                else
                {
                    innerException += "None";
                }
                cnt++;
                exception = exception.InnerException;
            }

            Kies.MainFrame.Popup.ExceptionPopup ctrl = new MainFrame.Popup.ExceptionPopup();
            // The original top-level exception is passed along with the text.
            Kies.MainFrame.Popup.ExceptionPopupVM vm = new MainFrame.Popup.ExceptionPopupVM(innerException, originException, pluginHost);
            ctrl.DataContext = vm;
            Kies.UI.Dialogs.KiesPopupFrame.Show(System.Windows.Application.Current.MainWindow, ctrl, Kies.Locale.Resources.Res.MNU_Error);

            // Returns whatever UserSelection holds once Show returns.
            return vm.UserSelection;
        }
    }
}
