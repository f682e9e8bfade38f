using System;
using System.Windows.Controls;
using Kies.Interface.Framework;

namespace Kies.Common.MainUI.View
{
    /// <summary>
    /// The media player bar.
    /// </summary>
    public partial class MediaController : UserControl
    {
        public MediaController()
        {
            InitializeComponent();
        }

        public void SetPluginHost(IPluginHost pluginHost)
        {
            throw new NotImplementedException();
        }
    }
}
