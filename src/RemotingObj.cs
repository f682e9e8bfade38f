using System;
using System.Windows;
using Kies.Interface.Framework;
using Kies.MainFrame;

namespace Kies
{
    /// <summary>
    /// The object a second start of Kies reaches the running one by (IPC channel AStoreServer).
    /// Its calls arrive on a remoting thread and are carried out on the running instance's UI thread.
    /// </summary>
    public class RemotingObj : MarshalByRefObject
    {
        /// <summary>
        /// Ends the running instance (a second start with /nt).
        /// </summary>
        public void NormalTermination()
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() => MainPluginHost.NormalTerminate()));
        }

        /// <summary>
        /// Hands the store's event to the running instance: the plugins of the Store category get
        /// the nation as a plugin message, and the main window comes forward.
        /// </summary>
        public void SendAStoreEvent(string nation)
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                KiesPluginHost pluginHost = MainPluginHost;
                PluginCategoryVM storeCategoryVM = ((PluginTree)pluginHost.PluginTree).FindPluginCategoryVM(PluginCategoryEnum.Store);
                if (storeCategoryVM != null)
                {
                    foreach (PluginVM pluginVM in storeCategoryVM.Children)
                    {
                        pluginHost.SendPluginMessage(pluginVM.Plugin, nation);
                    }
                }

                Window mainWindow = Application.Current.MainWindow;
                if (mainWindow.WindowState == WindowState.Minimized)
                {
                    mainWindow.WindowState = WindowState.Normal;
                }
                mainWindow.Activate();
            }));
        }

        /// <summary>
        /// The running instance's plugin host, held by the main window's view-model.
        /// </summary>
        private static KiesPluginHost MainPluginHost
        {
            get { return ((MainWindowVM)Application.Current.MainWindow.DataContext).PluginHost; }
        }
    }
}
