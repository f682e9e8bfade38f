using System;
using System.IO;
using Kies.Stubs.Plugins;
using Xunit;

namespace Kies.Tests
{
    // The library's playlists are .m3u files: new ones take a free name, drops append to them and
    // a rename in the tree renames the file.
    public class LibraryPlaylistTests : IDisposable
    {
        private readonly string _folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        public void Dispose()
        {
            Directory.Delete(_folder, true);
        }

        [Fact]
        public void DroppedFilesJoinThePlaylistAndARenameMovesItsFile()
        {
            Playlist.Create(_folder, "New Playlist", new string[0]);
            Playlist playlist = Playlist.Create(_folder, "New Playlist", new[] { "a.mp3" });
            Assert.Equal("New Playlist 2", playlist.Name);

            playlist.Add(new[] { Path.Combine(_folder, "b.mp3") });
            playlist.Name = "Road";

            Assert.False(File.Exists(Path.Combine(_folder, "New Playlist 2.m3u")));
            Assert.Equal(new[] { Path.Combine(_folder, "a.mp3"), Path.Combine(_folder, "b.mp3") }, new Playlist(_folder, "Road").Files);
        }
    }
}
