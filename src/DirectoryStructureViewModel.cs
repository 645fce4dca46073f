using NorreVik.Directory.Data;
using NorreVik.Directory.ViewModels;
using System.Collections.ObjectModel;
using System.Linq;

namespace NorreVik
{
	//Holds the root items (logical drives) shown in the directory treeview.
	//Used by the select directory window.
	public class DirectoryStructureViewModel
	{
		public ObservableCollection<DirectoryItemViewModel> Items { get; set; }

		public DirectoryStructureViewModel()
		{
			// Only drives are loaded at start; deeper levels come from the item view models.
			var children = DirectoryStructure.GetLogicalDrives();
			this.Items = new ObservableCollection<DirectoryItemViewModel>(
				children.Select(drive => new DirectoryItemViewModel(drive.FullPath, DirectoryItemType.Drive)));
		}
	}
}
