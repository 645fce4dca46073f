/*
 * Models a tree entry as a kind and a full path; a drive's name is its whole path, any other's
 * comes from GetFileFolderName.
 */
namespace NorreVik.Directory.Data
{
	public enum DirectoryItemType
	{
		Drive,
		File,
		Folder,
		Video,
		Caption,
		Check,
		Uncheck
	}

	public class DirectoryItem
	{
		public DirectoryItemType Type { get; set; }
		public string FullPath { get; set; }
		public string Name
		{
			get { return this.Type == DirectoryItemType.Drive ? this.FullPath : DirectoryStructure.GetFileFolderName( this.FullPath ); }
		}
	}
}
