/*
 * Tests the CRM record store, which writes to CRM.txt in a fresh random temporary folder per test.
 * The first test has the installer's values moved from the per-user installer key into that file,
 * once. The second checks that each recorded action stays on one tab-separated line. Dispose
 * removes the installer key, the parent keys the test created if they are left empty, and the
 * folder.
 */
using System;
using System.IO;
using System.Linq;
using Kies.Common.DBManager;
using Kies.Interface.Util;
using Kies.MainFrame;
using Microsoft.Win32;
using Xunit;

namespace Kies.Tests
{
    public class CRMTests : IDisposable
    {
        private const string InstallerKey = @"Software\Quavilor\Kies2.0\CRM_INSTALLER";
        private static readonly string[] ParentKeys = { @"Software\Quavilor\Kies2.0", @"Software\Quavilor" };

        private readonly string _folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        /// <summary>
        /// Taken when the test object is built, before any test writes, so Dispose deletes only
        /// parent keys that did not exist then.
        /// </summary>
        private readonly bool[] _hadParentKey = Array.ConvertAll(ParentKeys, path => Registry.CurrentUser.OpenSubKey(path) != null);

        public void Dispose()
        {
            Registry.CurrentUser.DeleteSubKey(InstallerKey, false);
            // The keys above it go too when the test made them and nothing else is in them.
            for (int i = 0; i < ParentKeys.Length; i++)
            {
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(ParentKeys[i]))
                {
                    // A parent key that now holds values or other subkeys is kept, even if the
                    // test created it.
                    if (!_hadParentKey[i] && key != null && key.ValueCount == 0 && key.SubKeyCount == 0)
                    {
                        Registry.CurrentUser.DeleteSubKey(ParentKeys[i], false);
                    }
                }
            }
            if (Directory.Exists(_folder))
            {
                Directory.Delete(_folder, true);
            }
        }

        private string CRMFile
        {
            get { return Path.Combine(_folder, "CRM.txt"); }
        }

        // The start sequence hands the host's CRMManager to MainWindowVM's private InstallerCRMOperator.
        private void DoInstallerRecord()
        {
            // The class is private and nested, so it is reached by reflection; "+" separates the
            // nested type's name in a CLR type name, and the null target fits a static Do.
            typeof(PluginTree).Assembly.GetType("Kies.MainFrame.MainWindowVM+InstallerCRMOperator", true)
                .GetMethod("Do").Invoke(null, new object[] { new CRMManager(new DBManager(_folder)) });
        }

        [Fact]
        public void InstallerRecordIsWrittenOnceFromTheInstallersKey()
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(InstallerKey))
            {
                key.SetValue("Duration", "42");
            }

            DoInstallerRecord();

            string[] records = File.ReadAllLines(CRMFile);
            // One record per InstallerAction value, each with Installer in its second
            // tab-separated field.
            Assert.Equal(Enum.GetValues(typeof(InstallerAction)).Length, records.Length);
            Assert.All(records, record => Assert.Equal("Installer", record.Split('\t')[1]));
            Assert.Contains(records, record => record.EndsWith("\tInstaller\tDuration\t42\tTrue"));
            // The installer key is deleted once read, so the second run finds nothing and adds no
            // lines.
            Assert.Null(Registry.CurrentUser.OpenSubKey(InstallerKey));

            DoInstallerRecord();
            Assert.Equal(records.Length, File.ReadAllLines(CRMFile).Length);
        }

        [Fact]
        public void CoreStoreKeepsEachActionOnOneLine()
        {
            CRMManager crm = new CRMManager(new DBManager(_folder));

            crm.AddAction(CRM_Category.TREE_VIEW, MainAction.TREE_SELECT, "C:\\Plugins\ta\r\nb", true);
            crm.AddAction(CRM_Category.KIES, MainAction.PluginExit, false);

            string[] records = File.ReadAllLines(CRMFile);
            Assert.Equal(2, records.Length);
            // The value holds a tab, CR and LF; the record stores them as the escapes \t, \r, \n
            // and doubles the backslash, so splitting on tabs still gives exactly four fields
            // after the first.
            Assert.Equal(new[] { "TREE_VIEW", "TREE_SELECT", "C:\\\\Plugins\\ta\\r\\nb", "True" }, records[0].Split('\t').Skip(1));
            // An action added without a value leaves an empty value field between the action and
            // the flag.
            Assert.EndsWith("\tKIES\tPluginExit\t\tFalse", records[1]);
        }
    }
}
