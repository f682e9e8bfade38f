using System;
using System.Windows.Threading;
using Kies.Interface.MainUI;

namespace Kies.Common.MainUI
{
    /// <summary>
    /// The status bar's messages and tasks, kept on the UI dispatcher.
    /// </summary>
    public class ProgressManager : IProgressManager
    {
        private readonly Dispatcher _dispatcher;

        public ProgressManager(Dispatcher dispatcher)
        {
            _dispatcher = dispatcher;
        }

        public void RegisterMessage(string message)
        {
            throw new NotImplementedException();
        }

        public void ShutDown()
        {
            throw new NotImplementedException();
        }
    }
}
