using NorreVik.Directory.Data;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Linq;

namespace NorreVik
{
	/// <summary>
	/// Static helpers that read drives, folders and the Directories.txt file in the project
	/// directory for the directory windows.
	/// </summary>
	internal class DirectoryStructure
	{
		/// <summary>
		/// Read once, when the class is first used; later changes to the ProjectDirectory property
		/// are not picked up here.
		/// </summary>
		public static string mainDirectory { get; set; } = (string)Application.Current.Properties["ProjectDirectory"];
		public static List<string> videosDirectory = new List<string>();

		public static List<DirectoryItem> GetLogicalDrives()
		{
			return System.IO.Directory.GetLogicalDrives().Select(drive => new DirectoryItem { FullPath = drive, Type = DirectoryItemType.Drive }).ToList();
		}
		// Get all videos from the video directories listed in Directories.txt.
		// Each directory is split into its own string, a for loop then adds each directory to its own global List<string>.
		public static List<DirectoryItem> GetVideos()
		{
			string[] lines = File.ReadAllLines(mainDirectory + "\\Directories.txt");
			List<DirectoryItem> list = new List<DirectoryItem>();
			// The shared list is rebuilt on every call, so removed video directories drop out.
			videosDirectory.Clear();
			foreach (string line in lines)
            {
				// Any key containing "viDir" counts as a video directory; the path is the text
				// after the first '|'.
				if (line.Split('|')[0].Contains("viDir"))
					videosDirectory.Add(line.Split('|')[1]);
			}
			for (int i = 0; i < videosDirectory.Count(); i++)
            {
                // A video directory that was deleted or renamed gives no videos.
                if (!System.IO.Directory.Exists(videosDirectory[i]))
                    continue;
                // Every file in the directory is taken first; non-.mp4 files are then removed
                // again from the result.
                var items = System.IO.Directory.GetFiles(videosDirectory[i]).Select(file => new DirectoryItem { FullPath = file, Type = DirectoryItemType.Caption }).ToList();
				list.AddRange(items);
				// Iterates over a copy so that removing from list does not disturb the
				// enumeration.
				foreach (var item in items.ToList())
					if (!item.FullPath.EndsWith(".mp4"))
						list.Remove(item);
			}
			// Files whose path contains ';' are dropped, so only plain videos are returned; names
			// with ';' carry a language suffix.
			foreach (var item in list.ToList())
				for (int i = 0; i < list.Count(); i++)
					if (item.FullPath.Contains(';'))
						list.Remove(item);
			return list;
		}

		/// <summary>
		/// Lists subfolders first, then files, tagging any path ending in ".mp4" as a video.
		/// </summary>
		public static List<DirectoryItem> GetDirectoryContents(string fullPath)
		{
			var items = new List<DirectoryItem>();

			// Any I/O error, such as denied access or a missing drive, yields whatever was
			// gathered so far, possibly an empty list.
			try
			{
				var dirs = System.IO.Directory.GetDirectories(fullPath);
				if (dirs.Length > 0)
					items.AddRange(dirs.Select(dir => new DirectoryItem { FullPath = dir, Type = DirectoryItemType.Folder }));

				var files = System.IO.Directory.GetFiles(fullPath);
				if (files.Length > 0)
				{
					foreach (var item in files) 
					{
						if (item.EndsWith(".mp4"))
						{
							items.Add(new DirectoryItem
							{
								FullPath = item,
								Type = DirectoryItemType.Video
							});
						} else
						{
							items.Add(new DirectoryItem
							{
								FullPath = item,
								Type = DirectoryItemType.File
							});
						}
					}
				}
			}
			catch { }

			return items;
		}

		/// <summary>
		/// Returns the last path segment, accepting '/' or '\' separators; null or empty gives an
		/// empty string.
		/// </summary>
		public static string GetFileFolderName(string path)
		{
			if (string.IsNullOrEmpty(path))
				return string.Empty;
			
			var normalizedPath = path.Replace('/', '\\');
			var lastIndex = normalizedPath.LastIndexOf('\\');
			// A separator at index 0 or none at all returns the whole path, so "C:" stays "C:" and
			// "\x" stays "\x".
			if (lastIndex <= 0)
				return path;

			// Uses the index found in the normalized copy; both strings have the same length, so
			// the offset holds.
			return path.Substring(lastIndex + 1);
		}
	}
}
