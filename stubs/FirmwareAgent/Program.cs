// Stand-in for the firmware-update agent (the program that writes firmware to a phone), which
// cannot be had here. Kies runs it as "FirmwareAgent <job> <option>" and waits for it. It writes
// nothing to a device: it checks that the firmware file a job needs is there, does the job's
// bookkeeping under HKCU\Software\Quavilor\FUS and logs the job to FirmwareAgent.log beside it.
//   Recovery <device id | false>: recovers that recorded device (false: every recorded one) whose
//                                 firmware file is there, taking it off the recovery list.
//   Update true:                  updates from the local test file (the LocalBinary value).
//   Setup:                        logs the agent's state; it has no settings to change.
// Exit code 0 when every job found its file, else 1.
using System;
using System.IO;
using Microsoft.Win32;

namespace FirmwareAgent
{
    public static class Program
    {
        private const string FUSKey = @"Software\Quavilor\FUS";

        public static int Main(string[] args)
        {
            string job = args.Length > 0 ? args[0] : string.Empty;
            string option = args.Length > 1 ? args[1] : string.Empty;

            using (RegistryKey fus = Registry.CurrentUser.CreateSubKey(FUSKey))
            using (RegistryKey recovery = fus.CreateSubKey("Recovery"))
            {
                if (job == "Recovery")
                {
                    bool allDone = true;
                    foreach (string deviceID in recovery.GetValueNames())
                    {
                        if (option != "false" && option != deviceID)
                        {
                            continue;
                        }
                        string file = ((string[])recovery.GetValue(deviceID))[1];
                        bool done = File.Exists(file);
                        Log("Recovery " + deviceID + " from " + file + (done ? ": done" : ": file missing"));
                        if (done)
                        {
                            recovery.DeleteValue(deviceID);
                        }
                        allDone &= done;
                    }
                    return allDone ? 0 : 1;
                }
                if (job == "Update" && option == "true")
                {
                    string file = (string)fus.GetValue("LocalBinary", string.Empty);
                    bool done = File.Exists(file);
                    Log("Update from local file " + file + (done ? ": done" : ": file missing"));
                    return done ? 0 : 1;
                }
                Log(job + " " + option + ": " + recovery.ValueCount + " device(s) to recover");
                return 0;
            }
        }

        private static void Log(string line)
        {
            File.AppendAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "FirmwareAgent.log"), DateTime.Now + " " + line + Environment.NewLine);
        }
    }
}
