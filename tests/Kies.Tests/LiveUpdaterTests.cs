/*
 * Runs LiveUpdater against a manifest of name=version lines, with the LiveUpdateManifest setting
 * pointed at a temp file and a stub environment that supplies the running host version and whether
 * update notices are on. Plugin checks compare a manifest line with the plugin's SDKVersion. With
 * notices on, GetHostCheckMessage reports a newer host on its first call; when there is nothing
 * new, notices are off, or the manifest is gone, the first call gives null and the next call gives
 * the latest-version, new-version or failure text.
 */
using System;
using System.IO;
using Kies.Common.Util;
using Kies.Interface.Util;
using Kies.Locale.Resources;
using Kies.Properties;
using Xunit;

namespace Kies.Tests
{
    public class LiveUpdaterTests : IDisposable
    {
        /// <summary>
        /// GetTempFileName creates the file, so each test only overwrites it and Dispose can delete
        /// it.
        /// </summary>
        private readonly string _manifest = Path.GetTempFileName();
        /// <summary>
        /// Saved so Dispose can restore the setting the constructor overrides; xUnit builds a fresh
        /// instance for each test, so every test saves and restores its own copy.
        /// </summary>
        private readonly object _manifestSetting = Settings.Default["LiveUpdateManifest"];

        public LiveUpdaterTests()
        {
            Settings.Default["LiveUpdateManifest"] = _manifest;
        }

        public void Dispose()
        {
            Settings.Default["LiveUpdateManifest"] = _manifestSetting;
            File.Delete(_manifest);
        }

        private static KiesPluginInfo Plugin(string name, string version)
        {
            return new KiesPluginInfo { PluginName = name, SDKVersion = version };
        }

        [Fact]
        public void PluginUpdateIsAManifestVersionNumberAboveTheRunningOne()
        {
            // The manifest tolerates spaces around '=' and '#' comment lines, and 2.10 must beat
            // 2.9, so versions compare part by part as numbers rather than as text.
            File.WriteAllLines(_manifest, new[] { "# newest versions", "Kies.P = 2.10.0.0", "Kies.Q=1.9" });
            LiveUpdater updater = new LiveUpdater(new Environ("2.0.0.0", true));

            Assert.True(updater.CheckNewPluginVersion(Plugin("Kies.P", "2.9.0.0")));
            Assert.False(updater.CheckNewPluginVersion(Plugin("Kies.P", "2.10.0.0")));
            Assert.False(updater.CheckNewPluginVersion(Plugin("Kies.Q", "2.0.0.0")));
            Assert.False(updater.CheckNewPluginVersion(Plugin("Kies.R", "1.0.0.0")));

            // The same updater stops reporting the update once the file is gone, so it does not
            // keep its earlier answer.
            File.Delete(_manifest);
            Assert.False(updater.CheckNewPluginVersion(Plugin("Kies.P", "2.9.0.0")));
        }

        [Fact]
        public void StartCheckTellsOnlyOfANewerHostWhileNoticesAreOn()
        {
            File.WriteAllText(_manifest, "Kies=2.0.0.0");
            LiveUpdater updater = new LiveUpdater(new Environ("2.0.0.0", true));
            Assert.Null(updater.GetHostCheckMessage());
            // Equal versions give the latest-version text, filled with the host name and its
            // version.
            Assert.Equal(string.Format(Res.MSG_LatestVersion, "Kies", "2.0.0.0"), updater.GetHostCheckMessage());

            File.WriteAllText(_manifest, "Kies=2.1");
            Assert.Equal(string.Format(Res.MSG_NewVersion, "Kies", "2.1", "2.0.0.0"),
                new LiveUpdater(new Environ("2.0.0.0", true)).GetHostCheckMessage());
            // With notices off, the newer host is held back on the first call and reported on the
            // next.
            updater = new LiveUpdater(new Environ("2.0.0.0", false));
            Assert.Null(updater.GetHostCheckMessage());
            Assert.Equal(string.Format(Res.MSG_NewVersion, "Kies", "2.1", "2.0.0.0"), updater.GetHostCheckMessage());

            File.Delete(_manifest);
            updater = new LiveUpdater(new Environ("2.0.0.0", true));
            Assert.Null(updater.GetHostCheckMessage());
            Assert.Equal(Res.MSG_UpdateCheckFailed, updater.GetHostCheckMessage());
        }

        /// <summary>
        /// Stub of IEnvironVar in which only LocalVer and IsNotifyUpdate carry values; every other
        /// member returns null or false, or does nothing.
        /// </summary>
        private class Environ : IEnvironVar
        {
            private readonly string _localVer;
            private readonly bool _isNotifyUpdate;

            public Environ(string localVer, bool isNotifyUpdate)
            {
                _localVer = localVer;
                _isNotifyUpdate = isNotifyUpdate;
            }

            public string LocalVer => _localVer;
            public bool IsNotifyUpdate => _isNotifyUpdate;
            public string SDKVersion => null;
            public string Locale => null;
            public string Region => null;
            public string InstallPath => null;
            public string AllShareExePath => null;
            public string DefaultFolder => null;
            public string DefaultPhotoFolder => null;
            public string DefaultVideoFolder => null;
            public string DefaultAudioFolder => null;
            public string DefaultPIMSFolder => null;
            public string DefaultBackupFolder => null;
            public string DefaultPodcastFolder => null;
            public string DefaultApplicationFolder => null;
            public string DefaultRingtoneFolder => null;
            public string DefaultEbookFolder => null;
            public bool IsAutoRun => false;
            public bool IsAutoResizeImage => false;
            public bool IsVideoAutoTranscoding => false;
            public bool IsEnableKiesHelper => false;
            public void InitDefaultFolder() { }
        }
    }
}
