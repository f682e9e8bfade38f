using System.Diagnostics;

namespace Kies.Framework
{
    /// <summary>
    /// The programs that cannot run beside Kies.
    /// </summary>
    public enum NeedlessProcessEnum
    {
        PCManagerPlus,
        NewPCStudio,
        Dosirak,
        Melon,
        KiesMini
    }

    /// <summary>
    /// A process name of such a program and, once found running, its process.
    /// </summary>
    public class NeedlessProcessInfo
    {
        public NeedlessProcessInfo(string processName, NeedlessProcessEnum needlessProcEnum)
        {
            ProcessName = processName;
            NeedlessProcEnum = needlessProcEnum;
        }

        public string ProcessName { get; private set; }

        public NeedlessProcessEnum NeedlessProcEnum { get; private set; }

        public Process WorkingProcess { get; set; }
    }
}
