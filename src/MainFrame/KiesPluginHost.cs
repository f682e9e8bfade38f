/*
 * Hosts the application's plug-ins and hands them shared services through one object. The
 * constructor makes sure two COM device modules are registered, creates the DeviceCenter and
 * subscribes to its connect, disconnect, unlock and disc events; those handlers build device and
 * disc host plug-ins from KiesPluginInfo descriptors and add them to or remove them from the
 * PluginTree. LoadPluginConfiguration reads XML descriptors from the Plugins subfolders and files
 * each one by category: the single device host slot, the single disc host slot, the ordered
 * DevicePluginList, or an immediate tree entry. Each real device's host then creates its
 * sub-plug-ins from DevicePluginList, and descriptors the device rejects are parked per host so
 * they can be retried later. Most services are created lazily on first property read, and the
 * firmware-update members forward to static helpers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Xml.Serialization;
using Kies.Common.DBManager;
using Kies.Common.DeviceService;
using Kies.Common.DeviceService.Popup;
using Kies.Common.DeviceService.ViewModel;
using Kies.Common.DeviceServiceLib.FirmwareUpdate.Common;
using Kies.Common.DeviceServiceLib.FirmwareUpdate.Downloader;
using Kies.Common.DeviceServiceLib.FirmwareUpdate.FirmwareUpdateAgentHelper;
using Kies.Common.MediaDB;
using Kies.Common.MediaPlay;
using Kies.Common.Metadata;
using Kies.Common.Metadata.DRM;
using Kies.Common.Multimedia.Imaging;
using Kies.Common.MainUI;
using Kies.Common.StoreManager;
using Kies.Common.Util;
using Kies.Interface.Database;
using Kies.Interface.Device;
using Kies.Interface.Framework;
using Kies.Interface.MainUI;
using Kies.Interface.Multimedia;
using Kies.Interface.Multimedia.DRM;
using Kies.Interface.Multimedia.Imaging;
using Kies.Interface.Multimedia.MediaPlay;
using Kies.Interface.Multimedia.Metadata; 
using Kies.Interface.StoreService;
using Kies.Interface.Util;
using Kies.Locale.Resources;
using Kies.UI.Dialogs;
using Microsoft.Win32; 


namespace Kies.MainFrame
{
    /// <summary>
    /// Implements IPluginHost. Every Activator.CreateInstance call in this class passes 'this' as
    /// the first constructor argument, so each plug-in created here reaches the host's services
    /// through this instance.
    /// </summary>
    public class KiesPluginHost : IPluginHost
    {
        /// <summary>
        /// Relative paths, so they resolve against the process's current directory, as the
        /// "Plugins" scan in LoadPluginConfiguration() does. They are read on demand when a device
        /// or disc event arrives before the matching host descriptor has been loaded.
        /// </summary>
        private const string DEFAULT_DEVICEHOST_XML_FILENAME = @".\Plugins\DeviceHost\DeviceHost.xml";
        private const string DEFAULT_DISCHOST_XML_FILENAME = @".\Plugins\DiscRipping\DiscRipping.xml"; // CD Ripping
        /// <summary>
        /// Backing fields for the lazily created CRMManager, DeviceMediaFileManager and
        /// CoreDBManager properties. They are public, so code that reads a field directly sees null
        /// until the matching property has been read once.
        /// </summary>
        public CRMManager _crmManager;
        public DeviceMediaDBManager _deviceMediaFileManager;
        public DBManager _coreDBManager;
        private MenuControl _mainMenu;
        /// <summary>
        /// Descriptor for the one device host plug-in type. The first Device-category XML fills it
        /// and later ones are refused. While it is null, device connect events return without
        /// creating a host.
        /// </summary>
        private KiesPluginInfo _deviceHostPluginInfo;
        /// <summary>
        /// Descriptor for the one disc host type. It follows the same first-wins rule as the device
        /// host descriptor.
        /// </summary>
        private KiesPluginInfo _discHostPluginInfo; // CD Ripping
        /// <summary>
        /// Set only in BAT mode, to the first loaded plug-in that has the BATPlugin category and
        /// that exact type name. BAT results and internal error responses go to it and are dropped
        /// while it is null.
        /// </summary>
        private IPlugin _batPlugin;                // BAT
        /// <summary>
        /// System-category descriptors, kept sorted by OrderInCategory. They are not instantiated
        /// at load time; each real device host instantiates its sub-plug-ins from this list.
        /// </summary>
        private IList<KiesPluginInfo> _devicePluginList;
        private IPlayManager _playManager;
        private IPlayerControl _player;
        private IVideoEncoder _videoEncoder;
        private LogManager _logManager;
        private DeviceCenter _deviceCenter;
        private PluginTree _pluginTree;
        private IProgressManager _progressManager;
        private IMetadataManager _metaDataManager;
        /// <summary>
        /// Created eagerly, unlike most services here, so the DRMManager property never returns
        /// null.
        /// </summary>
        private IDRMManagement _DRMManager = new DRMManagement();
        private IMediaFileInfo _MediaFileInfo;
        private ILyricsHelper _LyricsHelper;
        private IEnvironVar _EnvironVar;
        private IDragDropHelper _DragDropHelper;
        private IImageHelper _ImageHelper;
        private IMyfreeCodecCheck _MyfreeCodecChecker;
     
        
        private PodcastDB _podcastDB;
        private MusicDB _musicDB;
        private PhotoDB _photoDB;
        private VideoDB _videoDB;
        private EBookDB _eBookDB;        
        private DiscAlbumDB _discAlbumDB;
   
        private IFileFormatManager _fileFormatManager;
        private Kies.Common.MainUI.CommonDialog _commonDlg;
        private ClipboardManager _clipboardManager;
        private StoreManager _storeManager;

        private LiveUpdater _liveUpdater;
        private IFUSLog _fUSLog;
        private UpdateDeviceInfo _fUSUpdateDeviceInfo;
        private FirmwareUpdateInfo _firmwareUpdateInfo;
        private FirmwareUpdateInfo.FirmwareException _fUSFirmwareException;
        private FileDownloaderFromServer _fUSFileDownloaderFromServer;
	
		private FileDownloaderFromServer _fUSFileDownloaderFromServer_localTest;

        /// <summary>
        /// Registry paths whose default values mark the COM device modules as registered. dmregkey
        /// and dmfactoryInterfaceKey are both checked for DM; devregkey alone is checked for the
        /// file service.
        /// </summary>
        private static readonly string	dmregkey = @"HKEY_CLASSES_ROOT\CLSID\{7A1A13F5-B96B-492A-B591-D7526E0B3013}";
        private static readonly string devregkey = @"HKEY_CLASSES_ROOT\CLSID\{051CAC4C-67FC-4C03-A16C-518E7D00C491}";
        private static readonly string dmfactoryInterfaceKey = @"HKEY_CLASSES_ROOT\Interface\{29D72023-A239-4879-8F27-38165C14C208}";

        /// <summary>
        /// Scratch list that AddDevicePlugin fills, during one LoadDevicePlugin pass, with
        /// descriptors the device does not support.
        /// </summary>
        private List<KiesPluginInfo> _NotsupportPluginLists = new List<KiesPluginInfo>();
        /// <summary>
        /// Unsupported descriptors parked per host. ReLoadDevicePlugin retries and then discards an
        /// entry, and RemovePluginDic discards one without retrying. Keys are host instances, so a
        /// new host object for the same device starts with no entry.
        /// </summary>
        private Dictionary<IDeviceHost, List<KiesPluginInfo>> _dicNotSupportPlugins = new Dictionary<IDeviceHost, List<KiesPluginInfo>>();

        private EPubConverter _ePubConverter;
        private bool _IsFusAgentBlocking;
        /// <summary>
        /// True when a device connects during detection time or while the connection guide is
        /// current. The next non-dummy connect navigates to that device and clears the flag.
        /// </summary>
        private bool _isExistPreConnectedDevice = false;
        /// <summary>
        /// Created lazily in the unsignaled state. DownloadPluginUpdate blocks on it until it is
        /// set; as a manual-reset event it then stays signaled for every later call.
        /// </summary>
        private ManualResetEvent _pluginHostLiveUpdateFinishEvent;
        /// <summary>
        /// Starts true, so devices found right after startup count as pre-connected.
        /// </summary>
        private bool _isDeviceDetectTime = true;

        public KiesPluginHost()
        {
            // When the application is already shutting down, all setup is skipped. The instance
            // then has no DeviceCenter and no event subscriptions.
            if (((App)Application.Current).IsShutDown)
            {
                return;
            }
                     
            // Resource lookups through Res use this culture from here on. Reading EnvironVar also
            // creates that service.
            Kies.Locale.Resources.Res.Culture = new System.Globalization.CultureInfo(EnvironVar.Locale);

            // In a new instance the field is null at this point, so both COM modules are checked
            // first: DM (true), then the file service (false). If either registration fails, the
            // constructor returns before the DeviceCenter exists. The handlers are then not
            // attached and the default folders are not created.
            if (this._deviceCenter == null)
            {
                if (!RegisterCOMDeviceManagerIfNotRegistered(true))
                {
                    return;
                }

                if (!RegisterCOMDeviceManagerIfNotRegistered(false))
                {
                    return;
                }

                this._deviceCenter = new DeviceCenter(this);
                
            }
            // These handlers are attached only on the path that got past registration. They drive
            // every tree change caused by device and disc hardware.
            this._deviceCenter.OnDeviceConnected += new DeviceEventHandler(this.DeviceServiceCenter_OnDeviceConnected);
            this._deviceCenter.OnDeviceDisconnected += new DeviceEventHandler(this.DeviceCenter_OnDeviceDisconnected);
            this._deviceCenter.OnDeviceUnLocked += new DeviceEventHandler(this.DeviceServiceCenter_OnDeviceUnLocked);
            this._deviceCenter.OnDiscInsertedEvent += new DeviceCenter.CDEventhandler(DeviceCenter_OnDiscInsertedEvent);
            this._deviceCenter.OnDiscEjectedEvent += new DeviceCenter.CDEventhandler(DeviceCenter_OnDiscEjectedEvent);
            // Runs after the subscriptions, so a folder creation failure here throws from the
            // constructor after the events are already hooked.
            CreateDefaultFolder();

            // The log level comes from the registry, so it is set before the SDK version line
            // below is logged.
            Kies.Interface.Util.KiesLogger.InitLogLevel(RegistryManager.LogLevel);

            THNRLogger.Log("PluginHost SDK Version:" + EnvironVar.SDKVersion);      
        }

        /// <summary>
        /// Finds the disc host tree item for the drive letter, unloads its plug-in, then removes it
        /// from the tree. If no disc host is shown for that drive, for example because the inserted
        /// disc failed the audio check, nothing happens.
        /// </summary>
        private void DeviceCenter_OnDiscEjectedEvent(string driveLetter, bool isAudioCD)
        {
            DeviceHostVM discDeviceHostVM = this._pluginTree.FindDiscDeviceHostVM(driveLetter);
            if (discDeviceHostVM != null)
            {
                discDeviceHostVM.Plugin.UnloadPlugin();
                this._pluginTree.RemovePlugin(discDeviceHostVM.Plugin);
            }
        }

        private void DeviceCenter_OnDiscInsertedEvent(string driveLetter, bool isAudioCD)
        {
            // The disc host descriptor is loaded on the first insert. If the XML is missing or
            // rejected, the field stays null and the insert is logged and ignored.
            if (_discHostPluginInfo == null)
            {
                LoadPluginConfiguration(DEFAULT_DISCHOST_XML_FILENAME);
            }

            if (_discHostPluginInfo == null)
            {
                KiesLogger.Log("[DiscManager] DiscPluginLoad Fail");
                return;
            }

            // Creating the plug-in and changing the tree are queued asynchronously on the
            // application dispatcher, so this handler returns before the plug-in exists.
            // Exceptions inside the queued action are logged and not rethrown.
            App.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
            {
                try
                {
                    IDiscHost discPlugin = (IDiscHost)Activator.CreateInstance(_discHostPluginInfo.PluginType, new object[] { this });
                    discPlugin.PluginInfo = _discHostPluginInfo;
                    // This writes to the shared _discHostPluginInfo object itself, so after the
                    // first insert the stored descriptor reports the Device category.
                    discPlugin.PluginInfo.CategoryType = PluginCategoryEnum.Device;

                    // When the event does not flag an audio CD, the plug-in probes the drive
                    // itself and the insert is dropped if the disc is not audio; DriveLetter is
                    // not assigned on that path. When the event does flag one, the drive letter is
                    // assigned directly without probing.
                    if (isAudioCD == false)
                    {
                        if (!discPlugin.IsAudioCD(driveLetter))
                        {
                            THNRLogger.Log(driveLetter + ":\\ not AudioCD.");
                            return;
                        }
                    }
                    else
                    {
                        discPlugin.DriveLetter = driveLetter;
                    }
                    _pluginTree.AddPlugin(discPlugin);
                }
                catch (Exception e)
                {
                    THNRLogger.Log(e.ToString());
                }
            }));
        }

        /// <summary>
        /// Does nothing when the tree has not been created or no host matches the helper.
        /// </summary>
        private void DeviceCenter_OnDeviceDisconnected(IDeviceHelper deviceHelper)
        {
            if (_pluginTree != null && deviceHelper != null)
            {
                DeviceHostVM deviceVM = _pluginTree.FindDeviceHostVM(deviceHelper);

                if (deviceVM != null)
                {
                    bool isCurrenetDeviceHostSelected = false;
                    // Decided before removal: exactly one device host VM exists and the current
                    // plug-in is a device host. Example: one phone is connected and selected;
                    // after removal the guide host is added back and the default plug-in is
                    // expanded, so the removed view is not left selected.
                    if ((_pluginTree.GetDeviceHostVMCount() == 1) && (PluginTree.CurrentPlugin is IDeviceHost))
                    {
                        isCurrenetDeviceHostSelected = true;
                    }

                    _pluginTree.RemovePlugin(deviceVM.Plugin);
                    // With the count now at zero, this re-adds the connection guide host.
                    RefreshDeviceConnectionGuidePlugin();

                    if (isCurrenetDeviceHostSelected)
                    {
                        _pluginTree.ExpandDefaultPlugin();
                    }
                }
            }
        }

        public bool IsKiesBATMode
        {
            get
            {
                return ((App)Application.Current).IsKiesBATMode;
            }
        }


        /// <summary>
        /// Walks only Device-category tree items and tells the first host whose DeviceHelper is the
        /// same object as the event's helper to show its unlocked view. The break leaves the inner
        /// loop only. Exceptions are logged.
        /// </summary>
        private void DeviceServiceCenter_OnDeviceUnLocked(IDeviceHelper deviceHelper)
        {
            try
            {
                foreach (PluginCategoryVM categoryVM in _pluginTree.PluginCategoryVMList)
                {
                    if (categoryVM.CategoryType == PluginCategoryEnum.Device)
                    {
                        foreach (PluginTreeItemVM treeItemVM in categoryVM.Children)
                        {
                            IDeviceHost host = treeItemVM.DataContext as IDeviceHost;
                            if (host != null && host.DeviceHelper == deviceHelper)
                            {
                                host.DeviceUnLockView();
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                THNRLogger.Log("[Plugin Host] DeviceServiceCenter_OnDeviceUnLocked" + e.ToString());
            }
        }


        public bool IsExistPreConnectedDevice
        {
            get
            {
                return _isExistPreConnectedDevice;
            }
            set
            {
                _isExistPreConnectedDevice = value;
            }
        }

        public bool IsDeviceDetectTime
        {
            get
            {
                return _isDeviceDetectTime;
            }
            set
            {
                _isDeviceDetectTime = value;
            }
        }

        private void DeviceServiceCenter_OnDeviceConnected(IDeviceHelper deviceHelper)
        {
            // Marks that the next real device should be selected. This happens while startup
            // detection is running or while the connection guide is the current plug-in.
            if (IsDeviceDetectTime || PluginTree.CurrentPlugin == _pluginTree.GetDeviceConnectionGuidePlugin())
            {
                IsExistPreConnectedDevice = true;
            }

            try
            {
                // The host descriptor is loaded here only for a dummy device during detection
                // time. Otherwise a missing descriptor makes the handler return at the next check.
                if (_deviceHostPluginInfo == null && deviceHelper.Device.IsDummyDevice && IsDeviceDetectTime)
                {
                    LoadPluginConfiguration(DEFAULT_DEVICEHOST_XML_FILENAME);
                }

                if (_deviceHostPluginInfo == null || deviceHelper == null)
                    return;

                // A new host instance is created for each connected device. All hosts share the
                // same descriptor object.
                IDeviceHost devicePlugin = (IDeviceHost)Activator.CreateInstance(_deviceHostPluginInfo.PluginType, new object[] { this });
                devicePlugin.PluginInfo = _deviceHostPluginInfo;

                devicePlugin.DeviceHelper = deviceHelper;

                // For a placeholder (dummy) device with a known name, a "connecting" message
                // formatted with that name is registered with the progress manager, which is
                // reached through the new plug-in's PluginHost.
                if (!string.IsNullOrEmpty(devicePlugin.DeviceHelper.DeviceName) && devicePlugin.DeviceHelper.Device.IsDummyDevice)
                    devicePlugin.PluginHost.ProgressManager.RegisterMessage(string.Format(Res.MSG_DeviceConnecting, devicePlugin.DeviceHelper.DeviceName));
                // The host enters the tree before its own load runs. The guide refresh then
                // removes the guide, since at least one host now exists.
                _pluginTree.AddPlugin(devicePlugin);
                devicePlugin.LoadDevicePlugin();
                RefreshDeviceConnectionGuidePlugin();

                // Navigation happens only for a real device. A dummy connect leaves the flag set,
                // so the real device that follows it gets selected.
                if (IsExistPreConnectedDevice && (!deviceHelper.Device.IsDummyDevice))
                {
                    this.PluginTree.GotoPlugin(devicePlugin);
                    IsExistPreConnectedDevice = false;
                }
            }
            catch (Exception e)
            {
                // Any failure while creating or loading the host is logged, and the event source
                // does not see it.
                THNRLogger.Log("[Plugin Host] DeviceServiceCenter_OnDeviceConnected" + e.ToString());
            }
        }

        /// <summary>
        /// Keeps the connection guide in step with the device host count. With zero hosts it adds a
        /// host whose DeviceHelper is null, which acts as the guide; with one or more it removes
        /// the guide if one is present. The zero case needs _deviceHostPluginInfo to be loaded
        /// already.
        /// </summary>
        public void RefreshDeviceConnectionGuidePlugin()
        {
            if (_pluginTree == null)
            {
                return;
            }

            int vmCount = _pluginTree.GetDeviceHostVMCount();

            if (vmCount == 0)
            {
                IDeviceHost devicePlugin = (IDeviceHost)Activator.CreateInstance(_deviceHostPluginInfo.PluginType, new object[] { this });
                devicePlugin.PluginInfo = _deviceHostPluginInfo;
                devicePlugin.DeviceHelper = null;
                _pluginTree.AddPlugin(devicePlugin);
            }
            else
            {
                IPlugin devicePlugin = _pluginTree.GetDeviceConnectionGuidePlugin();

                if (devicePlugin != null)
                {
                    _pluginTree.RemovePlugin(devicePlugin);
                }
            }
        }

        public event Action OnSplashWindowClosed;

        /// <summary>
        /// Raises OnSplashWindowClosed on the calling thread and does nothing when there are no
        /// subscribers.
        /// </summary>
        public void SplashWindowClosed()
        {
            if (OnSplashWindowClosed != null)
            {
                OnSplashWindowClosed();
            }
        }

        public void ExpandPlugin(IDeviceHost deviceHost)
        {
            _pluginTree.ExpandPlugin(deviceHost);
        }

        /// <summary>
        /// Only real devices that are not foreign-classic get sub-plug-ins. Each DevicePluginList
        /// descriptor goes through AddDevicePlugin, with isReload false so rejected descriptors are
        /// collected.
        /// </summary>
        public void LoadDevicePlugin(IDeviceHost deviceHost)
        {
            if (deviceHost.DeviceHelper != null &&
                !deviceHost.DeviceHelper.Device.IsDummyDevice &&
                !deviceHost.DeviceHelper.Device.IsForeignClassic
                )
            {
                // Each load collects into a new list, so the list stored for an earlier device is
                // kept.
                _NotsupportPluginLists = new List<KiesPluginInfo>();
                foreach (KiesPluginInfo info in DevicePluginList)
                {
                    AddDevicePlugin(deviceHost, info, false);
                }

                // Only the first load for a given host records its unsupported list. A second load
                // for the same host builds a fresh list that is not stored.
                if (!_dicNotSupportPlugins.ContainsKey(deviceHost))
                {
                    _dicNotSupportPlugins.Add(deviceHost, _NotsupportPluginLists);
                }
            }
        }

        /// <summary>
        /// Retries the descriptors parked for this host with isReload true, so any that are still
        /// unsupported are not collected again, then drops the entry. Example: three are parked and
        /// one is now supported; that one is added to the tree and the other two are discarded
        /// along with the entry. A repeat call does nothing until LoadDevicePlugin parks a new
        /// list.
        /// </summary>
        public void ReLoadDevicePlugin(IDeviceHost deviceHost)
        {
            if (_dicNotSupportPlugins.Count > 0)
            {
                if (_dicNotSupportPlugins.ContainsKey(deviceHost))
                {
                    List<KiesPluginInfo> nsPluginLists = _dicNotSupportPlugins[deviceHost];
                    foreach (KiesPluginInfo info in nsPluginLists)
                    {
                        AddDevicePlugin(deviceHost, info, true);
                    }
                    _dicNotSupportPlugins.Remove(deviceHost);
                }
            }
        }

        /// <summary>
        /// Discards a host's parked list without retrying it. Does nothing if the host has no
        /// entry.
        /// </summary>
        public void RemovePluginDic(IDeviceHost deviceHost)
        {
            if (_dicNotSupportPlugins.Count > 0)
            {
                if (_dicNotSupportPlugins.ContainsKey(deviceHost))
                {
                    _dicNotSupportPlugins.Remove(deviceHost);
                }
            }
        }

        /// <summary>
        /// Adds one sub-plug-in to a host when the device's support check passes for the
        /// descriptor's service type. A descriptor with no resolved PluginType is only logged.
        /// Descriptors that fail the support check are parked for a later reload, unless this call
        /// is itself a reload.
        /// </summary>
        private void AddDevicePlugin(IDeviceHost deviceHost, KiesPluginInfo devicePluginInfo, bool isReload)
        {
			if (deviceHost.DeviceHelper.CheckSupportApp(devicePluginInfo.DeviceServiceType))
            {
                if (devicePluginInfo.PluginType == null)
                {
                    THNRLogger.Log(devicePluginInfo.PluginName + "을 로딩하는데 문제가 있습니다.");
                }
                else
                {
                    try
                    {
                        if (deviceHost == null)
                            return;

                        // Skips the descriptor when its name equals the ToString() of a
                        // sub-plug-in the host already holds, so repeated loads or reloads do not
                        // add duplicates.
                        if (deviceHost.DevicePluginList != null)
                        {
                            foreach (IDevicePlugin devicePlgin in deviceHost.DevicePluginList)
                            {
                                if (devicePlgin != null && !string.IsNullOrEmpty(devicePluginInfo.PluginName))
                                {
                                    if (devicePluginInfo.PluginName.Equals(devicePlgin.ToString()))
                                    {
                                        THNRLogger.Log(devicePluginInfo.PluginName + "이미 존재하는 플러그인입니다.");
                                        return;
                                    }
                                }
                            }

                        }

                        // Sub-plug-in constructors take the host service object and the owning
                        // device host, in that order.
                        IDevicePlugin plugin = (IDevicePlugin)Activator.CreateInstance(devicePluginInfo.PluginType, new object[] { this, deviceHost });
                        plugin.PluginInfo = devicePluginInfo;
                        // An EBOOK sub-plug-in is constructed but added only when the EBookTest
                        // registry value reads TRUE. Otherwise the instance is dropped without
                        // being added to the tree.
                        if (plugin.PluginInfo.DeviceServiceType == DeviceServiceEnum.EBOOK)
                        {
                            if (IsSetEBookTestValue() == false)
                            {
                                return;
                            }
                        }
                        // Constructor and tree failures are caught below and logged with the
                        // plug-in name.
                        _pluginTree.AddDevicePlugin(plugin);
                    }
                    catch (Exception e)
                    {
                        THNRLogger.Log(devicePluginInfo.PluginName + " loading failed.\n");
                        THNRLogger.Log(e.ToString());
                    }
                }
            }
            else if (!isReload)
            {
                // Parked for ReLoadDevicePlugin; LoadDevicePlugin stores this list per host.
                _NotsupportPluginLists.Add(devicePluginInfo);
            }
        }

        /// <summary>
        /// Reads the string value EBookTest from a per-user registry key, defaulting to "false". It
        /// returns true only when the value equals TRUE after uppercasing, so "true" and "True"
        /// both pass. A missing key gives false.
        /// </summary>
        private bool IsSetEBookTestValue()
        {
            RegistryKey keyTest = Registry.CurrentUser.OpenSubKey(@"Software\Quavilor\Kies2.0");
            bool bShowEBook = false;

            if (keyTest != null)
            {
                string EBookTestValue = keyTest.GetValue("EBookTest", "false").ToString();
                if (EBookTestValue.ToUpper().CompareTo("TRUE") == 0)
                {
                    bShowEBook = true;
                }
                else
                {
                    bShowEBook = false;
                }
                keyTest.Close();
            }

            if (bShowEBook == false)
                return false;

            return true;
        }

        /// <summary>
        /// Startup load: every *.xml in each direct subfolder of Plugins goes through the
        /// single-file overload, which files descriptors by category. Files sitting directly in
        /// Plugins or in deeper folders are not read. After the guide is refreshed, a start plug-in
        /// is chosen: the App's StartWithPluginName wins over the saved CurrentPlugin setting.
        /// </summary>
        public void LoadPluginConfiguration()
        {
            if (Directory.Exists("Plugins"))
            {
                DirectoryInfo pluginDirInfo = new DirectoryInfo("Plugins");
                string[] pluginDirs = Directory.GetDirectories(pluginDirInfo.FullName);

                foreach (string pluginDir in pluginDirs)
                {
                    string[] xmlFiles = Directory.GetFiles(pluginDir, "*.xml");
                    foreach (string xmlFileName in xmlFiles)
                    {
                        LoadPluginConfiguration(xmlFileName);
                    }
                }
            }

            //Deivce Connection Guide Plugin
            RefreshDeviceConnectionGuidePlugin();

            string pluginName = string.Empty;

            if (!string.IsNullOrEmpty(((App)Application.Current).StartWithPluginName))
            {
                pluginName = ((App)Application.Current).StartWithPluginName;
            }
            else if (!string.IsNullOrEmpty(Kies.Properties.Settings.Default.CurrentPlugin))
            {
                pluginName = Kies.Properties.Settings.Default.CurrentPlugin;
            }
            
            // A name is honoured only when its view model is found and its parent category is not
            // Device. An unknown name, a device plug-in name or no name at all falls back to the
            // default plug-in. Example: a saved device sub-plug-in name leads to
            // ExpandDefaultPlugin.
            if (string.IsNullOrEmpty(pluginName))
            {
                _pluginTree.ExpandDefaultPlugin();
            }
            else
            {
                PluginVM plugin = _pluginTree.FindPluginVM(pluginName);

                if (plugin != null)
                {
                    PluginCategoryVM categoryVM = plugin.Parent as PluginCategoryVM;

                    if (categoryVM != null)
                    {
                        if (categoryVM._pluginCategory.Type != PluginCategoryEnum.Device)
                        {
                            _pluginTree.ExpandPluginCategory(categoryVM._pluginCategory.Type, plugin.Plugin);
                            return;
                        }
                    }
                }
                _pluginTree.ExpandDefaultPlugin();
            }
        }


        /// <summary>
        /// Loads one descriptor file. It returns false for a missing file, XML that will not
        /// deserialize into KiesPluginInfo (the message goes to the console), a missing or too-new
        /// SDK version, or a host slot that is already taken. The version cases also show a message
        /// box.
        /// </summary>
        public bool LoadPluginConfiguration(string pluginConfigXMLFileName)
        {
            if (!File.Exists(pluginConfigXMLFileName))
            {
                return false;
            }

            KiesPluginInfo pluginInfo = null;

            try
            {
                // The XML root must deserialize as KiesPluginInfo. Any other type makes the 'as'
                // cast yield null, and the method then returns false.
                XmlSerializer xmlSerializer = new XmlSerializer(typeof(KiesPluginInfo));
                using (TextReader reader = new StreamReader(pluginConfigXMLFileName))
                {
                    pluginInfo = xmlSerializer.Deserialize(reader) as KiesPluginInfo;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                return false;
            }

            if (pluginInfo != null)
            {
                // A descriptor without an SDK version is rejected with a message naming its DLL.
                if (pluginInfo.SDKVersion == null)
                {
                    // Load post failed..........
                    KiesMessageBox.Show(
                    Application.Current.MainWindow, pluginInfo.DllName + Kies.Locale.Resources.Res.MSG_CannotPluginLoad + Kies.Locale.Resources.Res.MSG_NoSDKVersionInfo);

                    return false;
                }

                // Compared as versions: a plug-in whose SDK version is newer than the host's, or
                // cannot be read as a version, is refused.
                Version pluginSDKVersion;
                if (!Version.TryParse(pluginInfo.SDKVersion, out pluginSDKVersion) || pluginSDKVersion > new Version(EnvironVar.SDKVersion))
                {
                    // Load post failed..........
                    KiesMessageBox.Show(
                    Application.Current.MainWindow, pluginInfo.DllName + Kies.Locale.Resources.Res.MSG_CannotPluginLoad + Kies.Locale.Resources.Res.MSG_UpperSDKVersionInfo);

                    return false;
                }

                // After the check, the descriptor's SDKVersion is overwritten with
                // EnvironVar.LocalVer, so later readers see the host's local version and not the
                // value from the XML.
                pluginInfo.SDKVersion = EnvironVar.LocalVer;

                switch (pluginInfo.CategoryType)
                {
                    case PluginCategoryEnum.System:
                        {
                            // Insertion by OrderInCategory: the new entry goes before the first
                            // entry with a strictly greater order, so equal orders keep load
                            // order. Example: orders 1, 3, 3, 5 plus a new 3; the loop stops at
                            // index 3 (the 5), and the list becomes 1, 3, 3, new 3, 5.
                            int i = 0;
                            for (i = 0; i < DevicePluginList.Count; i++)
                            {
                                if (DevicePluginList[i].OrderInCategory > pluginInfo.OrderInCategory)
                                {
                                    break;
                                }
                            }
                            DevicePluginList.Insert(i, pluginInfo);
                            return true;
                        }
                    case PluginCategoryEnum.Device:
                        {
                            // Only the first Device descriptor is kept; later ones return false
                            // and are ignored.
                            if (_deviceHostPluginInfo != null)
                            {
                                return false;
                            }
                            _deviceHostPluginInfo = pluginInfo;
                            return true;
                        }
                    case PluginCategoryEnum.Disc:
                        {
                            if (_discHostPluginInfo != null)
                                return false;
                            _discHostPluginInfo = pluginInfo;
                            return true;
                        }
                    default:
                        {

                            // Any other category is instantiated right away with the host, skipped
                            // if IsServiceAvailable is false, and otherwise added to the tree. If
                            // the constructor throws, the exception goes to the console and the
                            // method still returns true.
                            if (pluginInfo.PluginType == null)
                            {
                                THNRLogger.Log(pluginInfo.PluginName + "을 로딩하는데 문제가 있습니다.");
                                return false;
                            }

                            try
                            {
                                
                                IPlugin plugin = (IPlugin)Activator.CreateInstance(pluginInfo.PluginType, new object[] { this });

                                if (!plugin.IsServiceAvailable)
                                {
                                    return false;
                                }

                                plugin.PluginInfo = pluginInfo;
                                _pluginTree.AddPlugin(plugin);

                                // In BAT mode, the first plug-in with the BATPlugin category and
                                // this exact type name becomes the target for BAT results.
                                if (IsKiesBATMode)
                                {
                                    if (_batPlugin == null && pluginInfo.CategoryType == PluginCategoryEnum.BATPlugin &&
                                        pluginInfo.PluginName == "Kies.Plugin.BATPlugin.BATPlugin")
                                    {
                                        _batPlugin = plugin;
                                    }
                                }
                            }
                            catch (Exception e)
                            {
                                Console.WriteLine(e);
                            }

                            return true;
                        }
                }
            }
            return false;
        }

        /// <summary>
        /// With no target, a BAT ActionRequest gets a REQUEST_NOT_SUPPORTED response through
        /// SendBATInternalResult, and false is returned. Otherwise the target's own return value is
        /// passed back.
        /// </summary>
        public bool SendPluginMessage(IPlugin targetPlugin, object param)
        {
            if (targetPlugin == null)
            {
                SendBATInternalResult(BATErrorCode.REQUEST_NOT_SUPPORTED, param);                        
                return false;
            }

            return targetPlugin.OnReceivePluginMessage(param);
        }

        /// <summary>
        /// Looks up the target by category and full type name in the tree; a miss is handled like a
        /// null target.
        /// </summary>
        public bool SendPluginMessage(PluginCategoryEnum pluginCategoryType, string targetPluginTypeFullName, object param)
        {
            PluginVM pluginVM = _pluginTree.FindPluginVM(pluginCategoryType, targetPluginTypeFullName);
            if (pluginVM == null)
            {
                SendBATInternalResult(BATErrorCode.REQUEST_NOT_SUPPORTED, param);                        
                return false;
            }

            return SendPluginMessage(pluginVM.Plugin, param);
        }

        #region BAT
        /// <summary>
        /// Returns false when no BAT plug-in was captured during loading; otherwise the response is
        /// delivered as an ordinary plug-in message.
        /// </summary>
        public bool SendBATResult(ActionResponse response)
        {
            if (_batPlugin == null)
            {
                return false;
            }

            return SendPluginMessage(_batPlugin, response);
        }
        #endregion

        /// <summary>
        /// Shutdown order: record the current plug-in's exit with CRM, stop and close the player,
        /// dispose all plug-ins, shut down the progress manager, then dispose the DeviceCenter.
        /// Reading Player here creates it if it was never used.
        /// </summary>
        public void CloseHostService()
        {
            if (PluginTree.CurrentPlugin != null)
                CRMManager.AddAction(CRM_Category.KIES, MainAction.PluginExit, PluginTree.CurrentPlugin.ToString(), true);

            Player.Stop();
            Player.Close();

            if (_pluginTree != null)
            {
                _pluginTree.DisposeAllPlugin();
            }

            // ShutDown exists only on the concrete ProgressManager, so the cast guards against a
            // null or different implementation.
            ProgressManager progressManager = ProgressManager as ProgressManager;
            if (progressManager != null)
            {
                progressManager.ShutDown();
            }

            if (this._deviceCenter != null)
            {
                this._deviceCenter.Dispose();
            }
        }

        /// <summary>
        /// Reads _pluginTree directly, so the PluginTree property must have been read before this
        /// call.
        /// </summary>
        public bool IsReadyToClose()
        {
            return _pluginTree.IsReadyToClose();
        }


        /// <summary>
        /// Creating CRMManager also creates CoreDBManager, because the constructor reads that
        /// property.
        /// </summary>
        public ICRMManager CRMManager
        {
            get
            {
                if (_crmManager == null)
                {
                    _crmManager = new CRMManager(CoreDBManager);
                }
                return _crmManager;
            }
        }

        public IDeviceFileDBManager DeviceMediaFileManager
        {
            get
            {
                if (_deviceMediaFileManager == null)
                {
                    _deviceMediaFileManager = new DeviceMediaDBManager(CoreDBManager);
                }
                return _deviceMediaFileManager;
            }
        }

        /// <summary>
        /// A single DBManager is shared by CRM, device media files and every media DB below. It is
        /// created on the first read of any of them.
        /// </summary>
        public IDBManager CoreDBManager
        {
            get
            {
                if (_coreDBManager == null)
                {
                    _coreDBManager = new DBManager();
                }
                return _coreDBManager;
            }
        }

        public IMenuControl MainMenu
        {
            get
            {
                if (_mainMenu == null)
                {
                    _mainMenu = new MenuControl();
                }
                return _mainMenu;
            }
        }

        /// <summary>
        /// Always returns an empty string.
        /// </summary>
        public string GetConnectecdDevices()
        {
            return String.Empty;
        }

        /// <summary>
        /// Runs the main window's update confirmation command and always returns false.
        /// </summary>
        public bool ShowVersionCheckDlg()
        {
            MainWindowVM mainWindow = (MainWindowVM)Application.Current.MainWindow.DataContext;
            mainWindow.UpdateConfirmCommand_Execute();
            return false;
        }

        public IList<KiesPluginInfo> DevicePluginList
        {
            get
            {
                if (_devicePluginList == null)
                {
                    _devicePluginList = new List<KiesPluginInfo>();
                }
                return _devicePluginList;
            }
        }

        /// <summary>
        /// Needs the main window for its dispatcher. Before the window exists this returns null,
        /// and the next read tries again.
        /// </summary>
        private IPlayManager PlayManager
        {
            get
            {
                if (_playManager == null && Application.Current != null && Application.Current.MainWindow != null)
                {
                    Dispatcher dispatcher = Application.Current.MainWindow.Dispatcher;
                    _playManager = new MediaPlayManager(dispatcher, this);
                }
                return _playManager;
            }
        }

        /// <summary>
        /// Built from PlayManager on first read, so a read before the main window exists passes a
        /// null play manager, and that player is then kept.
        /// </summary>
        public IPlayerControl Player
        {
            get
            {
                if (_player == null)
                {
                    _player = new PlayerControl(PlayManager);
                }
                return _player;
            }
        }

        public IVideoEncoder VideoEncoderManager
        {
            get
            {
                if (_videoEncoder == null)
                {
                    _videoEncoder = new VideoEncoderManager(this);
                }
                return _videoEncoder;
            }
        }

        public ILogger KiesLogger
        {
            get
            {
                if (_logManager == null)
                {
                    _logManager = new LogManager();
                }
                return _logManager;
            }
        }

        /// <summary>
        /// Normally created by the constructor. If it was skipped, a center created here has none
        /// of the constructor's event subscriptions.
        /// </summary>
        public IDeviceCenter DeviceCenter
        {
            get
            {
                if (_deviceCenter == null)
                {
                    _deviceCenter = new DeviceCenter(this);
                }
                return _deviceCenter;
            }
        }

        /// <summary>
        /// The device and disc handlers use _pluginTree directly, so they see null until this
        /// property has been read once.
        /// </summary>
        public IPluginTree PluginTree
        {
            get
            {
                if (_pluginTree == null)
                {
                    _pluginTree = new PluginTree(CRMManager);
                }
                return _pluginTree;
            }
        }

        /// <summary>
        /// Like PlayManager, this stays null until the main window exists.
        /// </summary>
        public IProgressManager ProgressManager
        {
            get
            {
                if (_progressManager == null && Application.Current != null && Application.Current.MainWindow != null)
                {
                    Dispatcher dispatcher = Application.Current.MainWindow.Dispatcher;
                    _progressManager = new ProgressManager(dispatcher);
                }
                return _progressManager;
            }
        }

        public IMetadataManager MetadataManager
        {
            get
            {
                if (_metaDataManager == null)
                {
                    _metaDataManager = new MetadataManagerFacade();
                }
                return _metaDataManager;
            }
        }

        /// <summary>
        /// Returns the instance created with the field.
        /// </summary>
        public IDRMManagement DRMManager
        {
            get
            {
                return _DRMManager;
            }
        }

        public IMediaFileInfo MediaFileInfo
        {
            get
            {
                if (_MediaFileInfo == null)
                {
                    _MediaFileInfo = new MediaFileInfo();
                }
                return _MediaFileInfo;
            }
        }

        public ILyricsHelper LyricsHelper
        {
            get
            {
                if (_LyricsHelper == null)
                {
                    // Built with the region from EnvironVar, which is read once here and not
                    // again.
                    _LyricsHelper = new LyricsHelper(this.EnvironVar.Region);
                }
                return _LyricsHelper;
            }
        }

        public IEnvironVar EnvironVar
        {
            get
            {
                if (_EnvironVar == null)
                {
                    _EnvironVar = new EnvironVar();
                }
                return _EnvironVar;
            }
        }

        public IDragDropHelper DragDropHelper
        {
            get
            {
                if (_DragDropHelper == null)
                {
                    _DragDropHelper = new KiesDragDropHelper();
                }
                return _DragDropHelper;
            }
        }

        public IImageHelper ImageHelper
        {
            get
            {
                if (_ImageHelper == null)
                {
                    _ImageHelper = new ImageUtility();
                }
                return _ImageHelper;
            }
        }

        public IMyfreeCodecCheck MyfreeCodecChecker
        {
            get
            {
                if (_MyfreeCodecChecker == null) _MyfreeCodecChecker = new MyfreeCodec();
                return _MyfreeCodecChecker;
            }
        }

        /// <summary>
        /// The media DB services below each wrap the shared CoreDBManager and are created on their
        /// first read.
        /// </summary>
        public IPodcastDB PodcastDB
        {
            get
            {
                if (_podcastDB == null)
                {
                    _podcastDB = new PodcastDB(CoreDBManager);
                }
                return _podcastDB;
            }
        }

        public IMusicDB MusicDB
        {
            get
            {
                if (_musicDB == null)
                {
                    _musicDB = new MusicDB(CoreDBManager);
                }
                return _musicDB;
            }
        }

        public IPhotoDB PhotoDB
        {
            get
            {
                if (_photoDB == null)
                {
                    _photoDB = new PhotoDB(CoreDBManager);
                }
                return _photoDB;
            }
        }

        public IVideoDB VideoDB
        {
            get
            {
                if (_videoDB == null)
                {
                    _videoDB = new VideoDB(CoreDBManager);
                }
                return _videoDB;
            }
        }

        public IEBookDB EBookDB
        {
            get
            {
                if (_eBookDB == null)
                {
                    _eBookDB = new EBookDB(CoreDBManager);
                }
                return _eBookDB;
            }
        }

        public IDiscAlbumDB DiscAlbumDB
        {
            get
            {
                if (_discAlbumDB == null)
                {
                    _discAlbumDB = new DiscAlbumDB(CoreDBManager);
                }
                return _discAlbumDB;
            }
        }

        public IFileFormatManager FileFormatManager
        {
            get
            {
                // Lazily created like the other services; FileFormat implements
                // IFileFormatManager.
                if (_fileFormatManager == null) _fileFormatManager = new FileFormat(); 
                return _fileFormatManager; 
            }
        }

        public ICommonDialog CommonDialog
        {
            get
            {
                if (_commonDlg == null) _commonDlg = new Kies.Common.MainUI.CommonDialog();
                return _commonDlg; 
            }
        }

        public IClipboardManager ClipboardManager
        {
            get 
            {
                if (_clipboardManager == null) _clipboardManager = new ClipboardManager();
                return _clipboardManager; 
            }
        }

        public IStoreManager StoreManager
        {
            get
            {
                if (_storeManager == null)
                {
                    _storeManager = new StoreManager(this);
                }
                return _storeManager;
            }
        }

        /// <summary>
        /// Created with EnvironVar on its first read; CheckPluginUpdate and DownloadPluginUpdate
        /// both go through this instance.
        /// </summary>
        public ILiveUpdater LiveUpdater
        {
            get
            {
                if (_liveUpdater == null)
                {
                    _liveUpdater = new LiveUpdater(EnvironVar);
                }
                return _liveUpdater;
            }
        }

        public IFUSLog FUSLog
        {
            get
            {
                if (_fUSLog == null)
                {
                    _fUSLog = new Common.DeviceServiceLib.FirmwareUpdate.Common.Log();
                }
                return _fUSLog;
            }
        }

        public IFUSUpdateDeviceInfo FUSUpdateDeviceInfo
        {
            get
            {
                if (_fUSUpdateDeviceInfo == null)
                {
                    _fUSUpdateDeviceInfo = new Common.DeviceServiceLib.FirmwareUpdate.Common.UpdateDeviceInfo();
                }
                return _fUSUpdateDeviceInfo;
            }
        }

        public IFUSFirmwareUpdateInfo FirmwareUpdateInfo
        {
            get
            {
                if (_firmwareUpdateInfo == null)
                {
                    _firmwareUpdateInfo = new Common.DeviceServiceLib.FirmwareUpdate.Common.FirmwareUpdateInfo();
                }
                return _firmwareUpdateInfo;
            }
        }

        public IFUSFirmwareException FUSFirmwareException
        {
            get
            {
                if (_fUSFirmwareException == null)
                {
                    // Starts as a no-error exception object with an empty message.
                    _fUSFirmwareException = new FirmwareUpdateInfo.FirmwareException(ErrorType.FIRMWARE_NO_ERROR, "");
                }
                return _fUSFirmwareException;
            }
        }

        public IFUSFileDownloaderFromServer FUSFileDownloaderFromServer
        {
            get
            {
                if (_fUSFileDownloaderFromServer == null)
                {
                    _fUSFileDownloaderFromServer = new FileDownloaderFromServer();
                }
                return _fUSFileDownloaderFromServer;
            }
        }

		/// <summary>
		/// A second downloader kept apart from FUSFileDownloaderFromServer. This one is built with
		/// the shared FUSUpdateDeviceInfo object.
		/// </summary>
		public IFUSFileDownloaderFromServer FUSFileDownloaderFromServer_localTest
		{
			get
			{
				if (_fUSFileDownloaderFromServer_localTest == null)
				{
					_fUSFileDownloaderFromServer_localTest = new FileDownloaderFromServer(this.FUSUpdateDeviceInfo);
				}
				return _fUSFileDownloaderFromServer_localTest;
			}
		}

        public IEPubConverter EPubConverter
        {
            get
            {
                if (_ePubConverter == null)
                {
                    _ePubConverter = new EPubConverter();
                }
                return _ePubConverter;
            }
        }

        public bool IsFusAgentBlocking
        {
            get
            {
                return _IsFusAgentBlocking;
            }
            set
            {
                _IsFusAgentBlocking = value;
            }
        }

        public ManualResetEvent PluginHostLiveUpdateFinishEvent
        {
            get
            {
                if (_pluginHostLiveUpdateFinishEvent == null)
                {
                    _pluginHostLiveUpdateFinishEvent = new ManualResetEvent(false);
                }
                return _pluginHostLiveUpdateFinishEvent;
            }
        }

        
        #region "FUS Interface" Implement

        /// <summary>
        /// Raised synchronously by CallCheckUpdateDevice with that call's out results.
        /// </summary>
        public event CallCheckUpdateDeviceCompletedHandler CallCheckedUpdateDeviceCompletedEvent;

        /// <summary>
        /// Forwards to the static DeviceDownloader factory. The 'as' cast yields null if the result
        /// does not implement IFUSDeviceDownloader.
        /// </summary>
        public IFUSDeviceDownloader CallGetDownloader(string devicePlatform, IFUSUpdateDeviceInfo info, Kies.Interface.Device.IDeviceHelper deviceHelper)
		{
            IFUSDeviceDownloader retdownloader = DeviceDownloader.GetDeviceDownloader(devicePlatform, info, deviceHelper) as IFUSDeviceDownloader;
            return retdownloader;
        }

        public bool CallIsFromEclairToFroyoUpdate(string ModelName, string DevicePlatform, string FirmwareVersion, string NewVersion)
		{
            bool bRet = Kies.Common.DeviceServiceLib.FirmwareUpdate.Common.FirmwareUpdateInfo.IsFromEclairToFroyoUpdate(ModelName, DevicePlatform, FirmwareVersion, NewVersion);
            return bRet;
        }

        /// <summary>
        /// Uses the MP3 path, which also needs the DeviceCenter, when FirmwareType equals MP3 after
        /// uppercasing; every other type uses the general check. The completion event runs before
        /// the bool is returned, so subscribers see the device info and exception before the caller
        /// sees the result.
        /// </summary>
        public bool CallCheckUpdateDevice(IDeviceInfo deviceInfo)
		{
            UpdateDeviceInfo retDeviceInfo = null;
            FirmwareUpdateInfo.FirmwareException retException = new FirmwareUpdateInfo.FirmwareException(ErrorType.FIRMWARE_NO_ERROR, "");

            bool result = false;
            if (deviceInfo.FirmwareType.ToUpper().CompareTo("MP3") == 0)
			{
                result = DeviceDownloader.CheckUpdateDevice_MP3(deviceInfo, DeviceCenter, out retDeviceInfo, out retException);
            }
            else
            {
                result = DeviceDownloader.CheckUpdateDevice(deviceInfo, out retDeviceInfo, out retException);
            }
            
            CallCheckedUpdateDeviceCompletedEvent(retDeviceInfo as IFUSUpdateDeviceInfo, retException as IFUSFirmwareException);
            return result;
        }

        public string CallGetMP3Version(IDeviceInfo deviceInfo)
		{
            string retVersion = DeviceDownloader.GetMP3Version(deviceInfo, DeviceCenter);
            return retVersion;
        }

        public void CallWriteRecoveryRegInfo(string devicePlatform, string deviceID, string downFilePath, bool isFail)
		{
            DownloaderUtil.WriteRecoveryRegInfo(devicePlatform, deviceID, downFilePath, isFail);
        }

        public bool CallIsAdministrator()
		{
            bool bRet = PCInfo.IsAdministrator();
            return bRet;
        }

        public bool CallGetAuthorityAsAdmin()
		{
            bool bRet = PCInfo.GetAuthorityAsAdmin();
            return bRet;
        }

        /// <summary>
        /// Opens a modal restore popup bound to a new FirmWareRestoreVM, titled with the firmware
        /// recovery resource.
        /// </summary>
        public void CreateRestoreView()
        {
            // 팝업 메뉴 생성 
            FirmwareRestoreListPopup popupControl = new FirmwareRestoreListPopup();
            // Popup VM 생성 
            FirmWareRestoreVM popupVM = new FirmWareRestoreVM();
            // Popup 컨트롤과 모델 연결 
            popupControl.DataContext = popupVM;
            // Popup 창 생성 
            KiesPopupFrame.Show(Application.Current.MainWindow, popupControl, Res.MSG_FWU_Recovery_Title);
        }

        /// <summary>
        /// Creates each default folder named by EnvironVar if it is missing.
        /// Directory.CreateDirectory also creates any missing parent folders, so the order of these
        /// checks does not matter.
        /// </summary>
        public void CreateDefaultFolder()
        {
            if (!Directory.Exists(this.EnvironVar.DefaultFolder))
            {
                Directory.CreateDirectory(this.EnvironVar.DefaultFolder);
            }
            
            if (!Directory.Exists(this.EnvironVar.DefaultPhotoFolder))
            {
                Directory.CreateDirectory(this.EnvironVar.DefaultPhotoFolder);
            }
            if (!Directory.Exists(this.EnvironVar.DefaultVideoFolder))
            {
                Directory.CreateDirectory(this.EnvironVar.DefaultVideoFolder);
            }
            if (!Directory.Exists(this.EnvironVar.DefaultAudioFolder))
            {
                Directory.CreateDirectory(this.EnvironVar.DefaultAudioFolder);
            }
            if (!Directory.Exists(this.EnvironVar.DefaultPIMSFolder))
            {
                Directory.CreateDirectory(this.EnvironVar.DefaultPIMSFolder);
            }
            if (!Directory.Exists(this.EnvironVar.DefaultBackupFolder))
            {
                Directory.CreateDirectory(this.EnvironVar.DefaultBackupFolder);
            }
            if (!Directory.Exists(this.EnvironVar.DefaultPodcastFolder))
            {
                Directory.CreateDirectory(this.EnvironVar.DefaultPodcastFolder);
            }
            if (!Directory.Exists(this.EnvironVar.DefaultApplicationFolder))
            {
                Directory.CreateDirectory(this.EnvironVar.DefaultApplicationFolder);
            }
            if (!Directory.Exists(this.EnvironVar.DefaultRingtoneFolder))
            {
                Directory.CreateDirectory(this.EnvironVar.DefaultRingtoneFolder);
            }      
            if (!Directory.Exists(this.EnvironVar.DefaultEbookFolder))
            {
                Directory.CreateDirectory(this.EnvironVar.DefaultEbookFolder);
            }
        }

        /// <summary>
        /// Forwards to the main window view model, which must be the main window's DataContext.
        /// </summary>
        public void SetRestoreMenuItem()
        {
			MainWindowVM mainWindow = (MainWindowVM)Application.Current.MainWindow.DataContext;
			mainWindow.SetRestoreMenu();
		}

        public bool CallNeedFirmwareUpdateRecovery()
		{
            bool bRet = Kies.Common.DeviceServiceLib.FirmwareUpdate.Common.FirmwareUpdateInfo.NeedFirmwareUpdateRecovery();
            return bRet;
        }

        /// <summary>
        /// Returns the first-time flag unchanged. Only when it is true and recovery is pending does
        /// it ask a Yes/No question; Yes opens the restore popup.
        /// </summary>
        public bool CallisFirstTimeAfterRecoveryFUS()
		{
            bool isFirstTime = Kies.Common.DeviceServiceLib.FirmwareUpdate.Common.FirmwareUpdateInfo.IsFirstTimeAfterRecoveryFUS();
            
			if (isFirstTime == false)
				return isFirstTime;

            bool NeedRecovery = Kies.Common.DeviceServiceLib.FirmwareUpdate.Common.FirmwareUpdateInfo.NeedFirmwareUpdateRecovery();

			if (isFirstTime)
			{
				if (NeedRecovery)
				{
					string msg = string.Format("{0} \n {1}",Kies.Locale.Resources.Res.MSG_FirmwareRecoveryPOPUP1 , Kies.Locale.Resources.Res.MSG_FirmwareRecoveryPOPUP2);
					MessageBoxResult res = Kies.UI.Dialogs.KiesMessageBox.Show(msg, Kies.Locale.Resources.Res.MNU_Notice, MessageBoxButton.YesNo);

					if (res == MessageBoxResult.Yes)
					{
                        CreateRestoreView();
					}
				}
			}
            return isFirstTime; 
        }
      
        /// <summary>
        /// Binds the Tool menu's emergency recovery item to the main window's restore command.
        /// </summary>
        public void UpdateFirmwareRecoveryMenu()
        {

            bool isRecovery = Kies.Common.DeviceServiceLib.FirmwareUpdate.Common.FirmwareUpdateInfo.NeedFirmwareUpdateRecovery();

            MainWindowVM mainWindow = (MainWindowVM)Application.Current.MainWindow.DataContext;
            MainMenu.SetMenuCommand(Kies.Locale.Resources.Res.MNU_Tool, Kies.Locale.Resources.Res.MNU_EmergencyRecoveryFirmWare, mainWindow.StartRestoreMenuItemClickCommand);
        }


        /// <summary>
        /// The main window's closed command runs before the application shutdown is requested.
        /// </summary>
        public void NormalTerminate()
        {
            MainWindowVM mainWindow = (MainWindowVM)Application.Current.MainWindow.DataContext;
            mainWindow.ClosedCommand_Execute();

            Application.Current.Shutdown();
        }

        #endregion

        public bool CheckPluginUpdate(IPluginInfo pluginInfo)
        {
            return LiveUpdater.CheckNewPluginVersion(pluginInfo);
        }

        /// <summary>
        /// A null descriptor returns at once. Otherwise the calling thread blocks until
        /// PluginHostLiveUpdateFinishEvent is signaled, and then the plug-in live update starts.
        /// </summary>
        public void DownloadPluginUpdate(IPluginInfo pluginInfo)
        {
            if (pluginInfo == null)
            {
                return;
            }
            PluginHostLiveUpdateFinishEvent.WaitOne();
            LiveUpdater.StartLiveUpdateService_Plugin(pluginInfo);
        }

        /// <summary>
        /// DM counts as registered only when both its class key and its factory interface key have
        /// non-empty default values. The file service needs only its class key.
        /// </summary>
        public bool IsDeviceManagerCOMRegistered(bool IsDM) {
            if (IsDM) {
                return IsRegKeyExist(dmregkey) && IsRegKeyExist(dmfactoryInterfaceKey);
            }
            //DeviceFileService
            return IsRegKeyExist(devregkey);
        }

        /// <summary>
        /// Checks the file service first, then DM; both must pass.
        /// </summary>
        public bool IsDeviceManagerCOMRegistered() {
            //Device manager
            if (!IsDeviceManagerCOMRegistered(false) || !IsDeviceManagerCOMRegistered(true))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Reads the key's default value through Registry.GetValue and returns true only for a
        /// non-empty string. A missing key, a non-string value (the cast throws) or any other
        /// exception gives false.
        /// </summary>
        public bool IsRegKeyExist(string key) {
            try {
                string val = (string)Registry.GetValue(key, null, null);
                if (!string.IsNullOrEmpty(val)) {
                    return true;
                }
            } catch (Exception) {
            };
            return false;
        }


        /// <summary>
        /// Registers one module if it is not registered yet. DM runs its executable with
        /// /regserver, and the file service goes through regsvr32 /s; both run through
        /// AdminCmdAgent with paths under the WorkingFolder registry value. After a fixed 500 ms
        /// wait the keys are checked again: success logs and returns true, while a failed recheck
        /// or any exception logs a failure and returns false.
        /// </summary>
        private bool RegisterCOMDeviceManagerIfNotRegistered(bool IsDM)
        {
            try
            {
                if (IsDeviceManagerCOMRegistered(IsDM))
                {
                    return true;
                }

                string szInstallPath = RegistryManager.GetValue(string.Empty, "WorkingFolder", string.Empty);
                CmdAgentLib.AdminCmdAgent cmdAgent = new CmdAgentLib.AdminCmdAgent();

				if (IsDM)
				{
                    THNRLogger.Log("DM has not been registered. Trying to Register!");
                    // TrimEnd avoids a doubled separator. A working folder of "X:\App\" or
                    // "X:\App" both give "X:\App\External\DeviceModules\DeviceManager.exe".
                    string modulePath = szInstallPath.TrimEnd('\\') + @"\External\DeviceModules\DeviceManager.exe";
					cmdAgent.Run("\"" + modulePath + "\" /regserver");
				}
				else
				{
                    THNRLogger.Log("DevFileService has not been registered. Trying to Register!");
                    string dllPath = szInstallPath.TrimEnd('\\') + @"\External\DeviceModules\DevFileService.dll";
					cmdAgent.Run("regsvr32 /s \"" + dllPath + "\"");
				}

                Thread.Sleep(500);

                if (IsDeviceManagerCOMRegistered(IsDM)) 
                {
                    if (IsDM)
                    {
                        THNRLogger.Log("DM Register Successed");
                    }
                    else
                    {
                        THNRLogger.Log("DevFileService Register Successed");
                    }
                    return true;
                }
            }
            catch { }
                       
            if (IsDM)
            {
                THNRLogger.Log("DM Register Failed");
            }
            else
            {
                THNRLogger.Log("DevFileService Register Failed");	
            }
            return false;
        }

        /// <summary>
        /// Matches one device format entry against a media type by a substring test on the enum
        /// name. For phone-info devices the entry is a comma list, and each part is uppercased and
        /// stripped of dots at both ends. Otherwise the whole entry is uppercased and stripped of
        /// leading underscores. When the substring test fails, PrefixMediaTypeAdapt's exact mapping
        /// is compared instead.
        /// </summary>
        private bool IsSupportedMedia(EMediaType mediaType, string formatType, bool usePhoneInfo)
        {
            bool ret = false;
            string str_mediaType = mediaType.ToString();

            if (usePhoneInfo) // MP3, MTP
            {
                string[] formats = formatType.Split(',');

                foreach (string format in formats)
                {
                    // Example: "jpg,.jpeg" checked against IMAGE_JPEG gives "JPG" (no substring
                    // match, and PrefixMediaTypeAdapt does not map it), then "JPEG", which
                    // matches. An empty part, such as one after a trailing comma, is contained in
                    // every name and so matches.
                    string tmp = format.ToUpper().TrimStart('.');
                    string extension = tmp.TrimEnd('.');

                    if (str_mediaType.Contains(extension))
                    {
                        ret = true;
                        break;
                    }
                    else
                    {
                        if (this.PrefixMediaTypeAdapt(extension) == mediaType)
                        {
                            ret = true;
                            break;
                        }
                    }
                }
            }
            else
            {
                string extension = formatType.ToUpper().TrimStart('_');
                if (str_mediaType.Contains(extension))
                {
                    ret = true;
                }
                else
                {
                    if (this.PrefixMediaTypeAdapt(extension) == mediaType)
                    {
                        ret = true;
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Checks the media type's group bits against the EMediaGroup masks in the order audio,
        /// ringtone/contact, image, video; the first group that matches decides. Returns false for
        /// a null helper or device, for a type in no group, or when no format entry matches. Any
        /// exception is logged and also gives false.
        /// </summary>
        public bool CheckSupportedMediaType(IDeviceHelper deviceHelper, EMediaType mediaType)
        {
            bool ret = false;

            try
            {
                if ((deviceHelper != null) && (deviceHelper.Device != null))
                {
                    bool usePhoneInfo = deviceHelper.Device.IsUsedPhoneinfo();

                    #region Audio
                    if (((int)mediaType & (int)EMediaGroup.AUDIO) == (int)EMediaGroup.AUDIO)
                    {
                        // These four PCM/WAV audio types always count as unsupported, whatever the
                        // device lists.
                        if (mediaType == EMediaType.AUDIO_ADPCM ||
                            mediaType == EMediaType.AUDIO_WAV ||
                            mediaType == EMediaType.AUDIO_WAV_PCM ||
                            mediaType == EMediaType.AUDIO_PCM)
                        {
                            ret = false;
                        }
                        else
                        {
                            // Any listed music format that matches makes the type supported, and
                            // the loop stops there.
                            List<MusicFormatInfo> formatInfos = deviceHelper.Device.MusicInfo.FormatInfos;

                            foreach (MusicFormatInfo formatInfo in formatInfos)
                            {
                                if (this.IsSupportedMedia(mediaType, formatInfo.formatType, usePhoneInfo))
                                {
                                    ret = true;
                                    break;
                                }
                            }
                        }
                    }
                    #endregion
                    #region Ringtone, Contact
                    else if (((((int)mediaType & (int)EMediaGroup.RINGTONE) == (int)EMediaGroup.RINGTONE) &&
                        mediaType != EMediaType.RINGTONE_MIDI) ||
                        (((int)mediaType & (int)EMediaGroup.CONTACT) == (int)EMediaGroup.CONTACT))
                    {
                        // Every ringtone type except MIDI, and every contact type, is treated as
                        // supported without reading the device's format lists.
                        ret = true;
                    }
                    #endregion
                    #region Image
                    else if (((int)mediaType & (int)EMediaGroup.IMAGE) == (int)EMediaGroup.IMAGE)
                    {
						// Image formats use the same per-entry matching as audio.
						List<PhotoFormatInfo> formatInfos = deviceHelper.Device.PhotoInfo.FormatInfos;

						foreach (PhotoFormatInfo formatInfo in formatInfos)
						{
							if (this.IsSupportedMedia(mediaType, formatInfo.formatType, usePhoneInfo))
							{
								ret = true;
								break;
							}
						}
                    }
                    #endregion
                    #region Video
                    else if (((int)mediaType & (int)EMediaGroup.VIDEO) == (int)EMediaGroup.VIDEO)
                    {
						// A video transfer option containing "preserve" accepts every video type
						// without checking formats.
						if (!string.IsNullOrEmpty(deviceHelper.Device.VideoInfo.videoTrasferOption) &&
							deviceHelper.Device.VideoInfo.videoTrasferOption.Contains("preserve"))
						{
							ret = true;
						}
						else
						{
							List<VideoFormatInfo> formatInfos = deviceHelper.Device.VideoInfo.FormatInfos;

							foreach (VideoFormatInfo formatInfo in formatInfos)
							{
								if (this.IsSupportedMedia(mediaType, formatInfo.formatType, usePhoneInfo))
								{
									ret = true;
									break;
								}
							}
						}
                    }
                    #endregion
                }
                return ret;
            }
            catch (Exception e)
            {
                THNRLogger.OutputDebugString(string.Format("[jdoe] - PluginHost => error : {0}", e.Message));
                return false;
            }
        }

        /// <summary>
        /// Forwards to the main window view model's close menu command.
        /// </summary>
        public void CloseMenuCommand_Execute()
        {
            MainWindowVM mainWindowVM = (MainWindowVM)Application.Current.MainWindow.DataContext;
            mainWindowVM.CloseMenuCommand_Execute();
        }

        /// <summary>
        /// Maps a few exact uppercase spellings to one enum value each. Anything else gives
        /// (EMediaType)0, which IsSupportedMedia then compares against the requested type.
        /// </summary>
        private EMediaType PrefixMediaTypeAdapt(string extension)
        {
            EMediaType result = (EMediaType)0;

            if (extension.Equals("WBMP"))
            {
                result = EMediaType.IMAGE_WBMP;
            }
            else if (extension.Equals("JPEG"))
            {
                result = EMediaType.IMAGE_JPEG;
            }
            else if (extension.Equals("TIFF"))
            {
                result = EMediaType.IMAGE_TIFF;
            }
            else if (extension.Equals("MP4"))
            {
                result = EMediaType.MOVIE_MP4;
            }
            else if (extension.Equals("MPEG"))
            {
                result = EMediaType.MOVIE_MPEG4_ASP_PCM_ASP_ACC;
            }
            else if (extension.Equals("RMVB"))
            {
                result = EMediaType.MOVIE_RV9_AAC_LC;
            }
            else if (extension.Equals("FLAC"))
            {
                result = EMediaType.AUDIO_FLAC;
            }

            return result;
        }

        /// <summary>
        /// Builds an error response that echoes the request's ActionID, but only when a BAT plug-in
        /// exists and param is an ActionRequest. Otherwise it returns false without sending
        /// anything.
        /// </summary>
        bool SendBATInternalResult(BATErrorCode errorCode, object param)
        {
            if (_batPlugin != null && param != null)
            {
                ActionRequest request = param as ActionRequest;
                if (request != null)
                {
                    ActionResponse response = new ActionResponse();
                    response.ActionID = request.ActionID;
                    response.Parameter.ErrorCode = errorCode;
                    response.Parameter.ErrorDescription = "Cannot send message to plug-in";
                    return SendBATResult(response);
                }
            }
            return false;
        }
       

    }
}
