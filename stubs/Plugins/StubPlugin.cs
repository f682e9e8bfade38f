// Stand-in for the plugins Kies hosts (separate products, not in this repository): what they have
// in common as IPlugin. Each shows a MainView saying what it is (and is that view's data context),
// takes no drops and answers no plugin message unless it says otherwise; on its first selection it
// asks the host whether the update server has a newer version of it.
using System.ComponentModel;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using GongSolutions.Wpf.DragDrop;
using Kies.Interface.Framework;

namespace Kies.Stubs.Plugins
{
    public abstract class StubPlugin : IPlugin, INotifyPropertyChanged
    {
        private readonly IPluginHost _pluginHost;
        private UserControl _mainView;
        private bool _isPluginUpdateChecked;

        protected StubPlugin(IPluginHost pluginHost)
        {
            _pluginHost = pluginHost;
        }

        public IPluginHost PluginHost
        {
            get { return _pluginHost; }
        }

        public IPluginInfo PluginInfo { get; set; }

        public abstract string PluginName { get; }

        public abstract PluginCategoryEnum CategoryType { get; }

        /// <summary>
        /// What the plugin is, as its MainView shows it.
        /// </summary>
        public abstract string Description { get; }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Tells the view that what the plugin is has changed.
        /// </summary>
        protected void OnDescriptionChanged()
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Description"));
        }

        public UserControl MainView
        {
            get { return _mainView; }
        }

        public bool IsServiceAvailable
        {
            get { return true; }
        }

        public bool IsLoading { get; set; }

        public bool IsPluginTreeItemSelected { get; set; }

        public bool IsPluginUpdateChecked
        {
            get { return _isPluginUpdateChecked; }
        }

        public string BatActionID
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Makes the view on the first load; the shell loads plugins on the UI thread.
        /// </summary>
        public virtual void LoadPlugin()
        {
            if (_mainView == null)
            {
                _mainView = new PluginView();
                _mainView.DataContext = this;
            }
        }

        public void UnloadPlugin()
        {
        }

        public void OnPluginTreeItemSelected(bool isSelected)
        {
        }

        /// <summary>
        /// Asks the host, off the UI thread, whether the update server has a newer version, and
        /// if so has the host update it.
        /// </summary>
        public void StartCheckPluginUpdateThread()
        {
            _isPluginUpdateChecked = true;
            IPluginInfo pluginInfo = PluginInfo;
            Thread thread = new Thread(() =>
            {
                if (_pluginHost.CheckPluginUpdate(pluginInfo))
                {
                    _pluginHost.DownloadPluginUpdate(pluginInfo);
                }
            });
            thread.IsBackground = true;
            thread.Start();
        }

        public virtual bool OnReceivePluginMessage(object param)
        {
            return false;
        }

        public bool IsReadyToClose()
        {
            return true;
        }

        public virtual void DragOver(DropInfo dropInfo)
        {
            dropInfo.Effects = DragDropEffects.None;
        }

        public virtual void Drop(DropInfo dropInfo)
        {
        }

        public void Dispose()
        {
        }
    }
}
