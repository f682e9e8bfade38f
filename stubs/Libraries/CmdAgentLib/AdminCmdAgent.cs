// Stand-in for CmdAgentLib (the installer's elevated command agent), which cannot be had here:
// Run starts the command line it is given as a process and returns without waiting for it.
using System.Diagnostics;
using System.IO;

namespace CmdAgentLib
{
    public class AdminCmdAgent
    {
        public void Run(string commandLine)
        {
            Process.Start(StartInfo(commandLine));
        }

        /// <summary>
        /// Splits commandLine into a quoted or plain program path, then its arguments. As Windows
        /// does, a plain path is the shortest space-separated prefix that is an existing file, else
        /// the first word.
        /// </summary>
        public static ProcessStartInfo StartInfo(string commandLine)
        {
            string line = commandLine.Trim();
            string fileName;
            string arguments;

            if (line.StartsWith("\""))
            {
                int end = line.IndexOf('"', 1);
                fileName = line.Substring(1, end - 1);
                arguments = line.Substring(end + 1).Trim();
            }
            else
            {
                int space = line.IndexOf(' ');
                for (int end = space; end >= 0; end = line.IndexOf(' ', end + 1))
                {
                    if (File.Exists(line.Substring(0, end)))
                    {
                        space = end;
                        break;
                    }
                }
                fileName = space < 0 ? line : line.Substring(0, space);
                arguments = space < 0 ? string.Empty : line.Substring(space + 1).Trim();
            }

            return new ProcessStartInfo(fileName, arguments) { UseShellExecute = false };
        }
    }
}
