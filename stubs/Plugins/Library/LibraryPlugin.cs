// Stand-in for a library plugin with playlists: the music library, whose playlists are the .m3u
// files in the default music folder when it is made. Audio files dropped on it go into the playlist
// they are dropped on, else the selected one; a playlist renamed in the tree renames its file;
// Ctrl+N adds an empty playlist to name, Alt+Ctrl+N a playlist of the audio files in the music
// folder. While it is the current plugin it owns the player bar: Play with nothing loaded plays the
// selected playlist's files, and choosing another playlist while nothing plays has the next Play
// take that one.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using GongSolutions.Wpf.DragDrop;
using Kies.Interface.Framework;
using Kies.Interface.Multimedia;
using Kies.Interface.Multimedia.MediaPlay;
using Kies.MainFrame;
using Kies.MVVM;

namespace Kies.Stubs.Plugins
{
    public class LibraryPlugin : StubPlugin, IPlaylistFramework, IPlayerControlFramework
    {
        private readonly ObservableCollection<IPluginPlaylist> _playlistList = new ObservableCollection<IPluginPlaylist>();
        private readonly string _playlistFolder;
        private IPluginPlaylist _selectedPlaylist;
        private bool _isPlayerHooked;

        public LibraryPlugin(IPluginHost pluginHost)
            : base(pluginHost)
        {
            _playlistFolder = pluginHost.EnvironVar.DefaultAudioFolder;
            if (Directory.Exists(_playlistFolder))
            {
                foreach (string file in Directory.GetFiles(_playlistFolder, "*.m3u"))
                {
                    _playlistList.Add(new Playlist(_playlistFolder, Path.GetFileNameWithoutExtension(file)));
                }
            }

            AddPlaylistCommand = new RelayCommand(x =>
            {
                Playlist playlist = NewPlaylist("New Playlist", new string[0]);
                PluginHost.PluginTree.GetPluginPlaylistVM(this, playlist.Name).IsInEditMode = true;
            });
            MakeSmartPlaylistCommand = new RelayCommand(x => NewPlaylist("Smart Playlist",
                AudioFiles(Directory.Exists(_playlistFolder) ? Directory.GetFiles(_playlistFolder) : new string[0])));
        }

        public ICommand AddPlaylistCommand { get; private set; }

        public ICommand MakeSmartPlaylistCommand { get; private set; }

        public ObservableCollection<IPluginPlaylist> PlaylistList
        {
            get { return _playlistList; }
        }

        public IPluginPlaylist SelectedPlaylist
        {
            get { return _selectedPlaylist; }
            set
            {
                if (value != _selectedPlaylist && !PluginHost.Player.IsPlaying)
                {
                    PluginHost.Player.Source = null;
                }
                _selectedPlaylist = value;
            }
        }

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
                player.PlayListProvider = new FilePlayList(((Playlist)SelectedPlaylist).Files);
            }
        }

        public override void DragOver(DropInfo dropInfo)
        {
            dropInfo.Effects = TargetPlaylist(dropInfo) != null && AudioFiles(DroppedFiles(dropInfo)).Any()
                ? DragDropEffects.Copy : DragDropEffects.None;
        }

        public override void Drop(DropInfo dropInfo)
        {
            Playlist playlist = TargetPlaylist(dropInfo);
            if (playlist != null)
            {
                playlist.Add(AudioFiles(DroppedFiles(dropInfo)));
            }
        }

        /// <summary>
        /// The playlist whose node the drop is on, else the selected one.
        /// </summary>
        private Playlist TargetPlaylist(DropInfo dropInfo)
        {
            FrameworkElement target = dropInfo.ActualDropTarget as FrameworkElement;
            PluginPlaylistVM playlistVM = target != null ? target.DataContext as PluginPlaylistVM : null;
            return (Playlist)(playlistVM != null ? playlistVM.PluginPlaylist : SelectedPlaylist);
        }

        private static string[] DroppedFiles(DropInfo dropInfo)
        {
            IDataObject data = dropInfo.Data as IDataObject;
            return (data != null ? data.GetData(DataFormats.FileDrop) as string[] : null) ?? new string[0];
        }

        private List<string> AudioFiles(IEnumerable<string> files)
        {
            return files.Where(file => (PluginHost.FileFormatManager.RetrieveFileMediaType(file) & EMediaType.EMediaType_ALL_EXT_MASK) == (EMediaType)EMediaGroup.AUDIO).ToList();
        }

        private Playlist NewPlaylist(string name, IEnumerable<string> files)
        {
            Playlist playlist = Playlist.Create(_playlistFolder, name, files);
            _playlistList.Add(playlist);
            return playlist;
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
    /// One playlist of the library: an .m3u file named after it, naming a file a line (# lines
    /// are comments), relative to its folder unless rooted.
    /// </summary>
    public class Playlist : IPluginPlaylist
    {
        private readonly string _folder;
        private string _name;

        public Playlist(string folder, string name)
        {
            _folder = folder;
            _name = name;
        }

        /// <summary>
        /// A new playlist in the folder holding the files, named name, or "name 2", "name 3"...
        /// when that is taken.
        /// </summary>
        public static Playlist Create(string folder, string name, IEnumerable<string> files)
        {
            Directory.CreateDirectory(folder);
            Playlist playlist = new Playlist(folder, name);
            for (int i = 2; File.Exists(playlist.FilePath); i++)
            {
                playlist._name = name + " " + i;
            }
            File.WriteAllLines(playlist.FilePath, files);
            return playlist;
        }

        /// <summary>
        /// Renaming the playlist renames its file.
        /// </summary>
        public string Name
        {
            get { return _name; }
            set
            {
                File.Move(FilePath, Path.Combine(_folder, value + ".m3u"));
                _name = value;
            }
        }

        public List<string> Files
        {
            get
            {
                return File.ReadAllLines(FilePath)
                    .Select(line => line.Trim())
                    .Where(line => line.Length > 0 && !line.StartsWith("#"))
                    .Select(line => Path.Combine(_folder, line))
                    .ToList();
            }
        }

        public void Add(IEnumerable<string> files)
        {
            File.AppendAllLines(FilePath, files);
        }

        private string FilePath
        {
            get { return Path.Combine(_folder, _name + ".m3u"); }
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
