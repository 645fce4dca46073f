/*
 * Once, at construction, turns each video from DirectoryStructure.GetVideos into a Check-kind item
 * built from its full path and collects them in Items.
 */
using System.Collections.ObjectModel;
using System.Linq;
using NorreVik.Directory.Data;

namespace NorreVik.Directory.ViewModels
{
    public class ConfigViewModel
    {
        public ObservableCollection<DirectoryItemViewModel> Items { get; set; }

        public ConfigViewModel()
        {
            var childItems = DirectoryStructure.GetVideos();

            Items = new ObservableCollection<DirectoryItemViewModel>(childItems.Select(video => new DirectoryItemViewModel(video.FullPath, DirectoryItemType.Check)));
        }

    }
}
