using System;
using System.Collections.ObjectModel;
using System.Windows.Threading;
using Kies.Interface.MainUI;

namespace Kies.Common.MainUI
{
    /// <summary>
    /// The status bar's messages, kept on the UI dispatcher: each registered message joins the
    /// list, and the oldest leaves it each time MessageTime passes.
    /// </summary>
    public class ProgressManager : IProgressManager
    {
        /// <summary>
        /// How long the oldest message stays before it leaves the list.
        /// </summary>
        private static readonly TimeSpan MessageTime = TimeSpan.FromSeconds(3);

        private readonly Dispatcher _dispatcher;
        private readonly ObservableCollection<string> _messageList = new ObservableCollection<string>();
        private readonly DispatcherTimer _messageTimer;

        public ProgressManager(Dispatcher dispatcher)
        {
            _dispatcher = dispatcher;
            _messageTimer = new DispatcherTimer(DispatcherPriority.Normal, dispatcher);
            _messageTimer.Interval = MessageTime;
            _messageTimer.Tick += new EventHandler(MessageTimer_Tick);
        }

        /// <summary>
        /// The messages the status bar shows, oldest first.
        /// </summary>
        public ObservableCollection<string> MessageList
        {
            get { return _messageList; }
        }

        /// <summary>
        /// Shows a message in the status bar; callable from any thread.
        /// </summary>
        public void RegisterMessage(string message)
        {
            _dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
            {
                _messageList.Add(message);
                if (!_messageTimer.IsEnabled)
                {
                    _messageTimer.Start();
                }
            }));
        }

        /// <summary>
        /// Stops the timer and clears the list (the host closing).
        /// </summary>
        public void ShutDown()
        {
            _messageTimer.Stop();
            _messageList.Clear();
        }

        private void MessageTimer_Tick(object sender, EventArgs e)
        {
            _messageList.RemoveAt(0);
            if (_messageList.Count == 0)
            {
                _messageTimer.Stop();
            }
        }
    }
}
