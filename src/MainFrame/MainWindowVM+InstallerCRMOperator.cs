/*
 * Reports machine and install details once, as installer actions sent to the CRM manager. Do is
 * the only entry point. It runs only when a per-user marker key holds a Duration value. It then
 * gathers region, CPU, memory, OS, language, runtime and browser versions, a mail client version
 * and privilege level through the private helpers, records eleven actions, and deletes the marker
 * key. Helpers fall back to an empty string, zero or a fixed default when a key, value or WMI
 * result is missing, and Do logs and swallows any exception so startup continues.
 */
using System;
using System.Management;
using System.Security.Principal;
using Microsoft.Win32;
using Kies.Interface.Util;
using Kies.Common.Util;

namespace Kies.MainFrame
{
    partial class MainWindowVM
    {
        /// <summary>
        /// Holds no state. Every call re-reads the registry and WMI, so a second call to Do repeats
        /// the whole collection if the marker key exists again.
        /// </summary>
        private static class InstallerCRMOperator
        {
            /// <summary>
            /// With no marker key or no Duration value it returns at once. The key is deleted only
            /// after every AddAction call has returned, so an exception on the way leaves it in
            /// place and a later start reports again. manager is used without a null check.
            /// </summary>
            public static void Do(ICRMManager manager)
            {
                RegistryKey regKey = null;
                try
                {
                    const string key = "Software\\Quavilor\\Kies2.0\\CRM_INSTALLER";

                    // Opened read-only. The later removal goes through
                    // Registry.CurrentUser.DeleteSubKey rather than this handle, which is closed
                    // first.
                    regKey = Registry.CurrentUser.OpenSubKey(key);
                    if (regKey == null)
                    {
                        return;
                    }

                    // Duration alone decides whether a report is due. Its value is only turned
                    // into text, so any stored value kind is accepted.
                    object value = regKey.GetValue("Duration");
                    if (value == null)
                    {
                        return;
                    }

                    // All metrics are gathered before the first AddAction, so a helper that throws
                    // stops the report with nothing sent.
                    string region = GetRegion();
                    string cpuName = GetCPUName();
                    // Megabytes as text, or "0" when the WMI query fails.
                    string ram = GetPhysicalMemory().ToString();
                    string os = GetOSVersion();
                    string language = GetLanguage();
                    string dotnet = GetDotNetVersion();
                    string ie = GetIEVersion();

                    string duration = value.ToString();
                    // A number such as "14", or "9" when the version cannot be read.
                    string outlook = GetOutlookVersion().ToString();

                    string isAdmin = GetIsAdmin();

                    //CRM 항목 추가
                    manager.AddAction(CRM_Category.Installer, InstallerAction.RegionFile, region, true);
                    // Each action uses CRM_Category.Installer and passes true as the last
                    // argument. The region string is sent twice, under RegionFile above and under
                    // Region below.
                    manager.AddAction(CRM_Category.Installer, InstallerAction.CpuName, cpuName, true);
                    manager.AddAction(CRM_Category.Installer, InstallerAction.MemorySize, ram, true);
                    manager.AddAction(CRM_Category.Installer, InstallerAction.OSVersion, os, true);
                    manager.AddAction(CRM_Category.Installer, InstallerAction.Region, region, true);
                    manager.AddAction(CRM_Category.Installer, InstallerAction.Language, language, true);
                    manager.AddAction(CRM_Category.Installer, InstallerAction.DotNetVersion, dotnet, true);
                    manager.AddAction(CRM_Category.Installer, InstallerAction.IEVersion, ie, true);
                    manager.AddAction(CRM_Category.Installer, InstallerAction.Duration, duration, true);
                    manager.AddAction(CRM_Category.Installer, InstallerAction.OutlookVersion, outlook, true);
                    manager.AddAction(CRM_Category.Installer, InstallerAction.PrivilegeLevel, isAdmin, true);

                    regKey.Close();
                    // DeleteSubKey fails when the key has subkeys. That exception lands in the
                    // catch below, so the key survives and the report repeats on the next start.
                    Registry.CurrentUser.DeleteSubKey(key);
                }
                catch (Exception e)
                {
                    // Only the stack trace is logged, so the exception type and message are not
                    // kept.
                    Common.Util.THNRLogger.Log(e.StackTrace);
                }
                finally
                {
                    // Reached on the early returns and on exceptions. Closing again after the
                    // explicit Close is harmless.
                    if (regKey != null)
                        regKey.Close();
                }
            

            }

            #region - Custom CRM Functions
            /// <summary>
            /// GetRegion
            /// </summary>
            /// <returns>String 값</returns>
            private static string GetRegion()
            {
                // Reads Region under the same per-user base key that GetLanguage uses. A missing
                // key or value gives an empty string.
                const string key = "Software\\Quavilor\\Kies2.0";

                RegistryKey regKey = Registry.CurrentUser.OpenSubKey(key);
                if (regKey == null)
                {
                    return string.Empty;
                }

                object value = regKey.GetValue("Region");

                // Closed before the null check so the handle is released on both remaining paths.
                regKey.Close();

                if (value == null)
                {
                    return string.Empty;
                }

                return value.ToString();
            }

            /// <summary>
            /// GetLanguage
            /// </summary>
            /// <returns>String 언어</returns>
            private static string GetLanguage()
            {
                const string key = "Software\\Quavilor\\Kies2.0";

                RegistryKey regKey = Registry.CurrentUser.OpenSubKey(key);
                if (regKey == null)
                {
                    return string.Empty;
                }

                object value = regKey.GetValue("Language");
                regKey.Close();
                if (value == null)
                {
                    return string.Empty;
                }

                return value.ToString();
            }

            /// <summary>
            /// GetCPUName
            /// </summary>
            /// <returns>CPU 이름</returns>
            private static string GetCPUName()
            {
                string sCPUName = "";

                // Returns the Name of the first processor WMI lists, or an empty string if none is
                // listed or the query fails. The loop breaks after one object, so other sockets
                // are not read.
                ManagementObjectSearcher mosCPU = new ManagementObjectSearcher("select Name from Win32_Processor");

                try
                {
                    using (mosCPU)
                    using (ManagementObjectCollection cpus = mosCPU.Get())
                    {
                        foreach (ManagementObject moCPU in cpus)
                        {
                            // A null Name would throw here and be caught below, leaving the empty
                            // default.
                            sCPUName = moCPU["Name"].ToString();
                            moCPU.Dispose();
                            break;
                        }
                    }
                }
                catch (Exception e)
                {
                    THNRLogger.Log(e.ToString());
                }

                return sCPUName;
            }

            /// <summary>
            /// GetPhysicalMemory
            /// </summary>
            /// <returns> Memory용량 반환</returns>
            private static ulong GetPhysicalMemory()
            {
                // Total installed memory in megabytes, summed over every Win32_PhysicalMemory
                // module. Example: two 4 GiB modules give 8589934592 bytes, and / 1024 / 1024
                // gives 8192.
                ulong capacity = 0;



                ManagementObjectSearcher mosRam = new ManagementObjectSearcher("select Capacity from Win32_PhysicalMemory");
                try
                {

                    using (mosRam)
                    using (ManagementObjectCollection rams = mosRam.Get())
                    {
                        foreach (ManagementObject moRam in rams)
                        {
                            foreach (PropertyData pdRam in moRam.Properties)
                            {
                                // The query selects only Capacity, so this visits one property per
                                // module. The unboxing cast needs a UInt64 value; any exception
                                // ends the sum early and the partial total is still returned.
                                capacity += (ulong)pdRam.Value;
                            }
                            moRam.Dispose();
                        }
                    }

                }
                catch (Exception e)
                {
                    THNRLogger.Log(e.ToString());
                }
                // Integer division truncates, so any remainder below 1 MB is dropped.
                return capacity / 1024 / 1024;
            }

            /// <summary>
            /// GetOSVersion
            /// </summary>
            /// <returns> OS버전 return</returns>
            private static string GetOSVersion()
            {
                // Platform and version text from OperatingSystem.ToString, including any service
                // pack.
                return Environment.OSVersion.ToString();
            }

            /// <summary>
            /// GetDotNetVersion
            /// </summary>
            /// <returns> dotnet 버전 return</returns>
            private static string GetDotNetVersion()
            {
                // Environment.Version is the CLR version, so the result is only a bucket. Any
                // version starting with "4" reports "4.0" and anything else reports "3.5", e.g. a
                // 2.0.50727 runtime.
                string csrVersion = Environment.Version.ToString();

                if (csrVersion.StartsWith("4"))
                {
                    return "4.0";
                }

                return "3.5";
            }

            /// <summary>
            /// GetIEVersion
            /// </summary>
            /// <returns> IE버전 return</returns>
            private static string GetIEVersion()
            {
                // Machine-wide Internet Explorer key. A missing key returns an empty string, and
                // GetValue's default turns a missing Version value into one too.
                const string key = @"Software\Microsoft\Internet Explorer";

                RegistryKey regKey = Registry.LocalMachine.OpenSubKey(key);

                if (regKey == null)
                {
                    return string.Empty;
                }

                string version = regKey.GetValue("Version", string.Empty).ToString();

                regKey.Close();

                return version;
            }

            /// <summary>
            /// OutlookInstalled
            /// </summary>
            /// <returns> outlook 설치 여부</returns>
            private static bool IsOutlookInstalled()
            {
                // True when the version-independent ProgID resolves. Failing that, it is true when
                // a versioned ProgID built from the highest numeric subkey under HKCU
                // Software\Microsoft\Office resolves. Example: subkeys "12.0", "14.0" and "Common"
                // give 14, so "Outlook.Application.14" is tried, and "Common" counts as 0.
                Type type = System.Type.GetTypeFromProgID("Outlook.Application", false);

                if (type == null)
                {
                    //For Outlook Possession Detection
                    RegistryKey regKey4OutlookVersionCheck = null;
                    try
                    {
                        regKey4OutlookVersionCheck = Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Office", false);
                        if (regKey4OutlookVersionCheck != null)
                        {
                            double curVer = 0;
                            double ver = 0;
                            string[] arrSubKey = regKey4OutlookVersionCheck.GetSubKeyNames();
                            for (int i = 0; i < arrSubKey.Length; i++)
                            {
                                ver = 0;
                                try
                                {
                                    // Parsed with en-US number rules so "14.0" reads as 14 in
                                    // every culture. A name that is not a number throws and is
                                    // skipped by the empty catch.
                                    ver = System.Convert.ToDouble(arrSubKey[i], System.Globalization.CultureInfo.CreateSpecificCulture("en-US").NumberFormat);
                                }
                                catch { }
                                if (ver > curVer)
                                    curVer = ver;
                            }
                            regKey4OutlookVersionCheck.Close();
                            // curVer stays 0 when no subkey name is a positive number, and then no
                            // second lookup is made.
                            if (curVer != 0)
                            {
                                // double.ToString follows the current culture, so a decimal comma
                                // is turned back into a dot: 14.5 becomes "14,5" and then "14.5".
                                type = System.Type.GetTypeFromProgID("Outlook.Application." + curVer.ToString().Replace(",", "."), false);
                            }
                        }
                    }
                    catch
                    {
                        // Any failure leaves type null, so the method reports false.
                        if (regKey4OutlookVersionCheck != null)
                            regKey4OutlookVersionCheck.Close();
                    }

                }

                return type != null;
            }

            /// <summary>
            /// Reads the default value of HKCR Outlook.Application\CurVer and returns the number
            /// after the last dot. A missing key or an unparsable tail returns 9, and a missing
            /// default value also yields 9 through the fallback string.
            /// </summary>
            private static int GetOutlookVersion()
            {
                RegistryKey regkeyOutlookVersion = null;
                try
                {
                    regkeyOutlookVersion = Registry.ClassesRoot.OpenSubKey(@"Outlook.Application\CurVer", false);
                    if (regkeyOutlookVersion != null)
                    {
                        string ver = regkeyOutlookVersion.GetValue("", "Outlook.Application.9").ToString();
                        regkeyOutlookVersion.Close();

                        // Example: "Outlook.Application.14" has its last dot at index 19, so
                        // Remove(0, 20) leaves "14".
                        int pos = ver.LastIndexOf(".");
                        if (pos >= 0)
                        {
                            ver = ver.Remove(0, pos + 1);
                            return Convert.ToInt32(ver);
                        }
                    }
                }
                catch (Exception e)
                {
                    THNRLogger.Log(e.ToString());
                    if (regkeyOutlookVersion != null)
                        regkeyOutlookVersion.Close();
                }

                return 9;
            }

            private static string GetIsAdmin()
            {
                // Checks the role of the current process token. Under UAC an administrator running
                // without elevation is normally not in the Administrator role, so "User" is
                // returned.
                WindowsPrincipal p = new WindowsPrincipal(WindowsIdentity.GetCurrent());
                if (p.IsInRole(WindowsBuiltInRole.Administrator) == false)
                {
                    return "User";
                }

                return "Administrator";
            }

            #endregion
        }
    }
}
