// Stand-in for a library plugin with playlists: the music library, whose playlists are the .m3u
// files in the default music folder when it is made. While it is the current plugin it owns the
// player bar: Play with nothing loaded plays the selected playlist's files.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows.Media.Imaging;
using Kies.Interface.Framework;
using Kies.Interface.Multimedia.MediaPlay;

namespace Kies.Stubs.Plugins
{
    public class LibraryPlugin : StubPlugin, IPlaylistFramework, IPlayerControlFramework
    {
        private readonly ObservableCollection<IPluginPlaylist> _playlistList = new ObservableCollection<IPluginPlaylist>();
        private readonly string _playlistFolder;
        private bool _isPlayerHooked;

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

        /// <summary>
        /// On the first load (the main window, and so the player, exists by then) the library
        /// starts giving the player its play list.
        /// </summary>
        public override void LoadPlugin()
        {
            base.LoadPlugin();
            if (!_isPlayerHooked)
            {
                _isPlayerHooked = true;
                PluginHost.Player.PlayButtonClicked += Player_PlayButtonClicked;
            }
        }

        private void Player_PlayButtonClicked(IPlayerControl player)
        {
            if (PluginHost.PluginTree.CurrentPlugin == this && SelectedPlaylist != null)
            {
                player.PlayListProvider = new FilePlayList(ReadPlaylistFiles(SelectedPlaylist.Name));
            }
        }

        /// <summary>
        /// The files an .m3u playlist names, one a line (# lines are comments), relative to its
        /// folder unless rooted.
        /// </summary>
        private List<string> ReadPlaylistFiles(string name)
        {
            return File.ReadAllLines(Path.Combine(_playlistFolder, name + ".m3u"))
                .Select(line => line.Trim())
                .Where(line => line.Length > 0 && !line.StartsWith("#"))
                .Select(line => Path.Combine(_playlistFolder, line))
                .ToList();
        }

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

    /// <summary>
    /// A playlist's files as the player bar plays them; the player moves CurrentIndex.
    /// </summary>
    public class FilePlayList : IPlayListControl
    {
        private readonly List<string> _files;

        public FilePlayList(List<string> files)
        {
            _files = files;
        }

        public int CurrentIndex { get; set; }

        public int LastIndex
        {
            get { return _files.Count - 1; }
        }

        public int Total
        {
            get { return _files.Count; }
        }

        public BitmapImage Image
        {
            get { return null; }
        }

        public string GetSource(int index)
        {
            return _files[index];
        }
    }
}
