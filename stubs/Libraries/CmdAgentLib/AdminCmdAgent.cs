// Stand-in for CmdAgentLib (the installer's elevated command agent), which cannot be had here:
// Run starts the command line it is given as a process and returns without waiting for it.
using System.Diagnostics;

namespace CmdAgentLib
{
    public class AdminCmdAgent
    {
        /// <summary>
        /// Runs commandLine: a quoted or plain program path, then its arguments.
        /// </summary>
        public void Run(string commandLine)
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
                fileName = space < 0 ? line : line.Substring(0, space);
                arguments = space < 0 ? string.Empty : line.Substring(space + 1).Trim();
            }

            Process.Start(new ProcessStartInfo(fileName, arguments) { UseShellExecute = false });
        }
    }
}
