using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using Kies.Interface.Framework;
using Kies.Interface.Util;
using Kies.Locale.Resources;
using Kies.Properties;
using Kies.UI.Dialogs;

namespace Kies.Common.Util
{
    /// <summary>
    /// Compares the running versions of Kies (IEnvironVar.LocalVer) and of the plugins
    /// (IPluginInfo.SDKVersion, which the host stamps with its own version on loading) with the
    /// newest ones in the update manifest (Settings.LiveUpdateManifest: "name=version" lines, Kies
    /// for the host and its PluginName for a plugin), and tells the user with KiesMessageBox.
    /// </summary>
    public class LiveUpdater : ILiveUpdater
    {
        private const string HostName = "Kies";

        private readonly IEnvironVar _environVar;
        private bool _isHostChecked;

        public LiveUpdater(IEnvironVar environVar)
        {
            _environVar = environVar;
        }

        public bool CheckNewPluginVersion(IPluginInfo pluginInfo)
        {
            Dictionary<string, string> manifest = ReadManifest();
            return manifest != null && FindNewVersion(manifest, pluginInfo.PluginName, pluginInfo.SDKVersion) != null;
        }

        public void StartLiveUpdateService_Plugin(IPluginInfo pluginInfo)
        {
            Dictionary<string, string> manifest = ReadManifest();
            string newVersion = manifest == null ? null : FindNewVersion(manifest, pluginInfo.PluginName, pluginInfo.SDKVersion);
            if (newVersion != null)
            {
                Show(string.Format(Res.MSG_NewVersion, pluginInfo.PluginName, newVersion, pluginInfo.SDKVersion));
            }
        }

        public void StartLiveUpdateService_CheckNewPluginHost()
        {
            string message = GetHostCheckMessage();
            if (message != null)
            {
                Show(message);
            }
        }

        /// <summary>
        /// What the host check tells: a newer version, or else that Kies is the latest or that the
        /// manifest could not be read. The first check, the start's, tells only of a newer
        /// version and only while the user wants update notices; null is nothing to tell.
        /// </summary>
        internal string GetHostCheckMessage()
        {
            bool isStartCheck = !_isHostChecked;
            _isHostChecked = true;
            if (isStartCheck && !_environVar.IsNotifyUpdate)
            {
                return null;
            }

            Dictionary<string, string> manifest = ReadManifest();
            if (manifest == null)
            {
                return isStartCheck ? null : Res.MSG_UpdateCheckFailed;
            }

            string newVersion = FindNewVersion(manifest, HostName, _environVar.LocalVer);
            if (newVersion != null)
            {
                return string.Format(Res.MSG_NewVersion, HostName, newVersion, _environVar.LocalVer);
            }
            return isStartCheck ? null : string.Format(Res.MSG_LatestVersion, HostName, _environVar.LocalVer);
        }

        /// <summary>
        /// The manifest's version of name when it is newer than runningVersion, compared as
        /// version numbers; else null.
        /// </summary>
        private static string FindNewVersion(Dictionary<string, string> manifest, string name, string runningVersion)
        {
            string newest;
            Version newestVersion;
            Version running;
            if (manifest.TryGetValue(name, out newest) && Version.TryParse(newest, out newestVersion) &&
                Version.TryParse(runningVersion, out running) && newestVersion > running)
            {
                return newest;
            }
            return null;
        }

        /// <summary>
        /// The manifest's versions by name; lines without '=' are left out. Null (logged) when
        /// the manifest cannot be read.
        /// </summary>
        private static Dictionary<string, string> ReadManifest()
        {
            string[] lines;
            try
            {
                lines = File.ReadAllLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Settings.Default.LiveUpdateManifest));
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
            {
                THNRLogger.Log("[LiveUpdater] " + e.Message);
                return null;
            }

            Dictionary<string, string> versions = new Dictionary<string, string>();
            foreach (string line in lines)
            {
                int separator = line.IndexOf('=');
                if (separator > 0)
                {
                    versions[line.Substring(0, separator).Trim()] = line.Substring(separator + 1).Trim();
                }
            }
            return versions;
        }

        /// <summary>
        /// Shows the message over the main window, on its thread: plugins check from their own.
        /// </summary>
        private static void Show(string message)
        {
            Application.Current.Dispatcher.Invoke(new Action(() =>
                KiesMessageBox.Show(Application.Current.MainWindow, message, Res.MNU_CheckUpdate)));
        }
    }
}
