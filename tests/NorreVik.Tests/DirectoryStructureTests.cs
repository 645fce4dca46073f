/*
 * Tests DirectoryStructure against a fresh temporary folder that xUnit creates for each test
 * through the constructor and deletes through Dispose. The tests cover ordering and type tagging
 * of a folder's contents, the empty result for an unreadable folder, and how GetFileFolderName
 * takes the last path part.
 */
using System;
using System.IO;
using System.Linq;
using NorreVik.Directory.Data;
using Xunit;

namespace NorreVik.Tests
{
    public class DirectoryStructureTests : IDisposable
    {
        private readonly string root = Path.Combine(Path.GetTempPath(), "NorreVikTests" + Guid.NewGuid().ToString("N"));

        public DirectoryStructureTests()
        {
            System.IO.Directory.CreateDirectory(root);
        }

        public void Dispose()
        {
            System.IO.Directory.Delete(root, true);
        }

        [Fact]
        public void GetDirectoryContentsListsFoldersFirstThenFilesTaggingVideos()
        {
            File.WriteAllText(Path.Combine(root, "a.txt"), "");
            File.WriteAllText(Path.Combine(root, "walk.mp4"), "");
            // "z" sorts after both file names, so finding it first shows that folders are listed
            // before files rather than by name.
            System.IO.Directory.CreateDirectory(Path.Combine(root, "z"));

            var items = DirectoryStructure.GetDirectoryContents(root);

            Assert.Equal(3, items.Count);
            Assert.Equal(DirectoryItemType.Folder, items[0].Type);
            Assert.Equal(Path.Combine(root, "z"), items[0].FullPath);
            Assert.Equal(DirectoryItemType.File, items.Single(i => i.FullPath.EndsWith("a.txt")).Type);
            Assert.Equal(DirectoryItemType.Video, items.Single(i => i.FullPath.EndsWith("walk.mp4")).Type);
        }

        [Fact]
        public void GetDirectoryContentsGivesAnEmptyListForAFolderThatCannotBeRead()
        {
            // This folder is never created, so the read fails and the test expects an empty list
            // instead of an exception.
            Assert.Empty(DirectoryStructure.GetDirectoryContents(Path.Combine(root, "missing")));
        }

        [Theory]
        [InlineData("C:\\Videos\\walk.mp4", "walk.mp4")]
        [InlineData("/home/videos/walk.mp4", "walk.mp4")]
        [InlineData("C:", "C:")]
        [InlineData("", "")]
        public void GetFileFolderNameTakesTheLastPart(string path, string name)
        {
            Assert.Equal(name, DirectoryStructure.GetFileFolderName(path));
        }
    }
}
