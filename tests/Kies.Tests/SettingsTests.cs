/*
 * Tests what the settings popup rests on: the language list embedded as Locale.xml, where every
 * locale must have a translated MNU_Setting string in Res, and the auto-start switch, which writes
 * or removes a Run value under the current user's registry key that EnvironVar.IsAutoRun reads
 * back. The registry test saves any existing value first and puts it back or deletes it at the
 * end, so the user's own setting outlasts the run.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml.Serialization;
using Kies.Common.Util;
using Kies.Locale.Resources;
using Kies.MainFrame;
using Microsoft.Win32;
using Xunit;
using DeviceRegistry = Kies.Common.DeviceServiceLib.DeviceDataService.RegistryManager;

namespace Kies.Tests
{
    // SettingsPopupVM and BackUpFilesInfo hold Visibility members, so Mono cannot load them: the
    // sync history and backup list are left to reading; these cover what the popup rests on.
    public class SettingsTests
    {
        [Fact]
        public void LanguageListResourceOffersTheLocalesResHasStringsIn()
        {
            // Read as SettingsPopupVM.GetLanguageInfo reads it.
            List<LanguageInfo> list;
            // The list is embedded in the assembly that holds LanguageInfo, under this resource
            // name.
            using (Stream stream = typeof(LanguageInfo).Assembly.GetManifestResourceStream("Kies.Settings.XML.Locale.xml"))
            {
                list = new XmlSerializer(typeof(List<LanguageInfo>)).Deserialize(stream) as List<LanguageInfo>;
            }

            Assert.Contains(list, li => li.Locale == "en-US" && li.DisplayName == "English");
            foreach (LanguageInfo li in list)
            {
                // The CultureInfo constructor throws on a name it does not recognise, so each
                // entry must also be a valid culture name.
                Assert.False(string.IsNullOrEmpty(Res.ResourceManager.GetString("MNU_Setting", new CultureInfo(li.Locale))));
            }
        }

        [Fact]
        public void AutoStartWritesAndRemovesTheRunValueIsAutoRunReads()
        {
            object saved;
            // CreateSubKey opens the key or creates it, so reading the current value works even
            // where the key does not yet exist.
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(EnvironVar.RunKey))
            {
                saved = key.GetValue(EnvironVar.RunValueName);
            }

            try
            {
                DeviceRegistry.SetAutoStartWhenDeviceConnect(true);
                Assert.True(new EnvironVar().IsAutoRun);
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(EnvironVar.RunKey))
                {
                    // The value must end with the quoted executable path followed by the /s
                    // switch.
                    Assert.EndsWith("Kies.exe\" /s", (string)key.GetValue(EnvironVar.RunValueName));
                }

                DeviceRegistry.SetAutoStartWhenDeviceConnect(false);
                // IsAutoRun reads false once auto-start is turned off.
                Assert.False(new EnvironVar().IsAutoRun);

                // Removing it again, with no value left, is no error.
                DeviceRegistry.SetAutoStartWhenDeviceConnect(false);
                Assert.False(new EnvironVar().IsAutoRun);
            }
            finally
            {
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(EnvironVar.RunKey))
                {
                    // The user's own value goes back if there was one; otherwise DeleteValue with
                    // false does nothing when the value is already absent.
                    if (saved != null)
                    {
                        key.SetValue(EnvironVar.RunValueName, saved);
                    }
                    else
                    {
                        key.DeleteValue(EnvironVar.RunValueName, false);
                    }
                }
            }
        }
    }
}
