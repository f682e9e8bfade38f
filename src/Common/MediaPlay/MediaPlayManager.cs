using System.Windows.Threading;
using Kies.Interface.Framework;
using Kies.Interface.Multimedia.MediaPlay;

namespace Kies.Common.MediaPlay
{
    /// <summary>
    /// Plays the player's media items on the UI dispatcher.
    /// </summary>
    public class MediaPlayManager : IPlayManager
    {
        private readonly Dispatcher _dispatcher;
        private readonly IPluginHost _pluginHost;

        public MediaPlayManager(Dispatcher dispatcher, IPluginHost pluginHost)
        {
            _dispatcher = dispatcher;
            _pluginHost = pluginHost;
        }
    }
}
