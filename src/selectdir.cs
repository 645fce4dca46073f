using NorreVik.Directory.Data;
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace NorreVik
{
	public partial class SelectDir : Window
	{
		// Path of the directories file in the project directory.
		public string dirDirectory { get; set; } = (string)Application.Current.Properties["ProjectDirectory"] + "\\Directories.txt";
		// Whichever directory is clicked from the Settings is assigned to this.whichDir,
		// The user then browses, once they select, the new directory replaces the old directory
		// (video directories are added instead), and the application updates itself accordingly.
		public string whichDir;

		public SelectDir()
		{
			InitializeComponent();
			this.DataContext = new DirectoryStructureViewModel();
		}
		private void Cancel_Click(object sender, RoutedEventArgs e)
		{
			this.Close();
		}
		private void Select_Click(object sender, RoutedEventArgs e)
		{
			if (whichDir != "viDir")
			{
				if (DirSelector.SelectedItem != null)
				{
					string newDir = ((Directory.ViewModels.DirectoryItemViewModel)DirSelector.SelectedItem).FullPath;
					string dataNew = whichDir + "|" + newDir;
					string[] lines = File.ReadAllLines(dirDirectory);
					// Recreates an empty file before appending, so the rewritten lines start
					// clean.
					File.Delete(dirDirectory);
					FileStream fs = File.Create(dirDirectory);
					fs.Close();
					foreach (string line in lines)
					{
						// Matches by substring, so any line containing the key, not only its own
						// entry, gets the new value.
						if (!line.Contains(whichDir))
							File.AppendAllText(dirDirectory, line + Environment.NewLine);
						else File.AppendAllText(dirDirectory, dataNew + Environment.NewLine);
					}
					// Assumes the Settings window is open; it reloads and pushes the new paths to
					// the main window.
					Settings main = Application.Current.Windows.OfType<Settings>().FirstOrDefault();
					main.read();
					main.resetDirs();
					this.Close();
				}
			} else if (DirSelector.SelectedItem != null)
            {
				string newDir = ((Directory.ViewModels.DirectoryItemViewModel)DirSelector.SelectedItem).FullPath;
				string dataNew = whichDir + "|" + newDir;
				File.AppendAllText(dirDirectory, dataNew + Environment.NewLine);
				Settings main = Application.Current.Windows.OfType<Settings>().FirstOrDefault();
				main.read();
				main.resetDirs();
				this.Close();
			}
		}
	}
}
