using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using Kies.Interface.Util;
using Microsoft.Win32;

namespace Kies.Common.Util
{
    /// <summary>
    /// The environment as the registry (HKCU\Software\Quavilor\Kies2.0) holds it, with the
    /// defaults that apply while a value is not set.
    /// </summary>
    public class EnvironVar : IEnvironVar
    {
        /// <summary>
        /// The plugin SDK version this host implements; a plugin built for a later one is refused.
        /// </summary>
        public const string HostSDKVersion = "2.0";

        public const string RunKey = @"Software\Microsoft\Windows\CurrentVersion\Run";

        public const string RunValueName = "Kies";

        private string _defaultFolder;

        public string SDKVersion
        {
            get { return HostSDKVersion; }
        }

        public string LocalVer
        {
            get { return Assembly.GetExecutingAssembly().GetName().Version.ToString(); }
        }

        public string Locale
        {
            get { return RegistryManager.GetValue(string.Empty, "Language", CultureInfo.CurrentUICulture.Name); }
        }

        public string Region
        {
            get { return RegistryManager.GetValue(string.Empty, "Region", RegionInfo.CurrentRegion.TwoLetterISORegionName); }
        }

        public string InstallPath
        {
            get { return RegistryManager.InstallPath; }
        }

        public string AllShareExePath
        {
            get { return RegistryManager.GetValue(string.Empty, "AllShareExePath", string.Empty); }
        }

        /// <summary>
        /// The folder everything Kies saves goes under: DefaultFolder, else My Documents\Kies.
        /// Read once, until InitDefaultFolder.
        /// </summary>
        public string DefaultFolder
        {
            get
            {
                if (_defaultFolder == null)
                {
                    _defaultFolder = RegistryManager.GetValue(string.Empty, "DefaultFolder",
                        Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "Kies"));
                }
                return _defaultFolder;
            }
        }

        public string DefaultPhotoFolder
        {
            get { return Path.Combine(DefaultFolder, "Photo"); }
        }

        public string DefaultVideoFolder
        {
            get { return Path.Combine(DefaultFolder, "Video"); }
        }

        public string DefaultAudioFolder
        {
            get { return Path.Combine(DefaultFolder, "Music"); }
        }

        public string DefaultPIMSFolder
        {
            get { return Path.Combine(DefaultFolder, "PIMS"); }
        }

        public string DefaultBackupFolder
        {
            get { return Path.Combine(DefaultFolder, "Backup"); }
        }

        public string DefaultPodcastFolder
        {
            get { return Path.Combine(DefaultFolder, "Podcast"); }
        }

        public string DefaultApplicationFolder
        {
            get { return Path.Combine(DefaultFolder, "Application"); }
        }

        public string DefaultRingtoneFolder
        {
            get { return Path.Combine(DefaultFolder, "Ringtone"); }
        }

        public string DefaultEbookFolder
        {
            get { return Path.Combine(DefaultFolder, "EBook"); }
        }

        /// <summary>
        /// Whether Kies starts with Windows: the current user's Run key names it.
        /// </summary>
        public bool IsAutoRun
        {
            get
            {
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(RunKey))
                {
                    return key != null && key.GetValue(RunValueName) != null;
                }
            }
        }

        public bool IsNotifyUpdate
        {
            get { return GetFlag("NotifyUpdate", true); }
        }

        public bool IsAutoResizeImage
        {
            get { return GetFlag("AutoResizeImage", true); }
        }

        public bool IsVideoAutoTranscoding
        {
            get { return GetFlag("VideoAutoTranscoding", true); }
        }

        public bool IsEnableKiesHelper
        {
            get { return GetFlag("IsEnableKiesHelper", false); }
        }

        /// <summary>
        /// Forgets the default folder read, so the next read takes the registry's value again.
        /// </summary>
        public void InitDefaultFolder()
        {
            _defaultFolder = null;
        }

        private static bool GetFlag(string name, bool defaultValue)
        {
            return RegistryManager.GetValue(string.Empty, name, defaultValue ? "1" : "0") != "0";
        }
    }
}
