using System;
using System.Threading;
using System.Windows.Threading;
using Kies.Common.MainUI;
using Xunit;

namespace Kies.Tests
{
    public class ProgressManagerTests
    {
        // Runs this thread's dispatcher (the UI dispatcher the host gives the manager) for a while.
        private static void RunDispatcher(double seconds)
        {
            DispatcherFrame frame = new DispatcherFrame();
            DispatcherTimer stop = new DispatcherTimer(DispatcherPriority.Normal, Dispatcher.CurrentDispatcher);
            stop.Interval = TimeSpan.FromSeconds(seconds);
            stop.Tick += (s, e) =>
            {
                stop.Stop();
                frame.Continue = false;
            };
            stop.Start();
            Dispatcher.PushFrame(frame);
        }

        [Fact]
        public void MessagesFromAnyThreadJoinTheListAndTheOldestLeavesFirst()
        {
            ProgressManager manager = new ProgressManager(Dispatcher.CurrentDispatcher);
            Thread deviceThread = new Thread(() =>
            {
                manager.RegisterMessage("first");
                manager.RegisterMessage("second");
            });
            deviceThread.Start();
            deviceThread.Join();

            // The list is bound to the status bar, so it changes only on the dispatcher.
            Assert.Empty(manager.MessageList);
            RunDispatcher(0.2);
            Assert.Equal(new[] { "first", "second" }, manager.MessageList);

            RunDispatcher(3.3);
            Assert.Equal(new[] { "second" }, manager.MessageList);

            // ShutDown empties the list and stops the timer: a later tick would remove from an empty list.
            manager.ShutDown();
            Assert.Empty(manager.MessageList);
            RunDispatcher(3.3);
        }
    }
}
