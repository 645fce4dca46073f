/*
 * Checks that a folder item loads its children lazily. Before expanding, it holds a single null
 * placeholder. Expanding reads the real subfolders from disk and raises PropertyChanged for
 * Children, and collapsing puts the placeholder back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using NorreVik.Directory.Data;
using NorreVik.Directory.ViewModels;
using Xunit;

namespace NorreVik.Tests
{
    public class DirectoryItemViewModelTests
    {
        [Fact]
        public void ExpandingAFolderReadsItAndCollapsingPutsThePlaceholderBack()
        {
            // A unique temporary folder keeps runs apart, and the finally block deletes it even
            // when an assertion fails.
            string root = Path.Combine(Path.GetTempPath(), "NorreVikTests" + Guid.NewGuid().ToString("N"));
            System.IO.Directory.CreateDirectory(Path.Combine(root, "sub"));
            try
            {
                var folder = new DirectoryItemViewModel(root, DirectoryItemType.Folder);
                var changed = new List<string>();
                folder.PropertyChanged += (sender, e) => changed.Add(e.PropertyName);

                Assert.Null(Assert.Single(folder.Children));
                Assert.False(folder.IsExpanded);

                folder.IsExpanded = true;
                // The folder holds only "sub", so exactly one child with that name is expected.
                Assert.Equal("sub", Assert.Single(folder.Children).Name);
                Assert.Contains("Children", changed);

                folder.IsExpanded = false;
                Assert.Null(Assert.Single(folder.Children));
            }
            finally
            {
                System.IO.Directory.Delete(root, true);
            }
        }
    }
}
