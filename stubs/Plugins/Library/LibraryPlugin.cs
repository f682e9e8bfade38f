// Stand-in for a library plugin with playlists: the music library, whose playlists are the .m3u
// files in the default music folder when it is made.
using System.Collections.ObjectModel;
using System.IO;
using Kies.Interface.Framework;

namespace Kies.Stubs.Plugins
{
    public class LibraryPlugin : StubPlugin, IPlaylistFramework
    {
        private readonly ObservableCollection<IPluginPlaylist> _playlistList = new ObservableCollection<IPluginPlaylist>();
        private readonly string _playlistFolder;

        public LibraryPlugin(IPluginHost pluginHost)
            : base(pluginHost)
        {
            _playlistFolder = pluginHost.EnvironVar.DefaultAudioFolder;
            if (Directory.Exists(_playlistFolder))
            {
                foreach (string file in Directory.GetFiles(_playlistFolder, "*.m3u"))
                {
                    _playlistList.Add(new Playlist(Path.GetFileNameWithoutExtension(file)));
                }
            }
        }

        public ObservableCollection<IPluginPlaylist> PlaylistList
        {
            get { return _playlistList; }
        }

        public IPluginPlaylist SelectedPlaylist { get; set; }

        public override string PluginName
        {
            get { return "Music"; }
        }

        public override PluginCategoryEnum CategoryType
        {
            get { return PluginCategoryEnum.Library; }
        }

        public override string Description
        {
            get { return "Music library (stand-in): its playlists are the .m3u files in " + _playlistFolder + "."; }
        }
    }

    /// <summary>
    /// One playlist of the library: an .m3u file, named after it.
    /// </summary>
    public class Playlist : IPluginPlaylist
    {
        private readonly string _name;

        public Playlist(string name)
        {
            _name = name;
        }

        public string Name
        {
            get { return _name; }
        }
    }
}
