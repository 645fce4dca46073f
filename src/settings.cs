/*
 * Shows the directories stored in Directories.txt as key|path lines: mainDir and buildDir in text
 * boxes and every viDir path in a combo box. The change buttons open SelectDir with the key to
 * edit; that window rewrites the file, then calls read and resetDirs back on this window. ModVid
 * drops the selected video directory from the file and refreshes both this window and the main
 * window.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace NorreVik
{
	/// <summary>
	/// Interaction logic for Settings.xaml
	/// </summary>
	public partial class Settings : Window
	{
		public string dirDirectory { get; set; } = (string)Application.Current.Properties["ProjectDirectory"] + "\\Directories.txt";
		public Settings()
		{
			InitializeComponent();
			read();
		}
		public void write(string write)
        {

        }
		public void read()
        {
			bool doneMain = false;
			bool doneBuild = false;
			bool doneVid = false;
			vidDirCombo.Items.Clear();
			// Lines are matched by the text before the first '|'; a key containing viDir, with any
			// suffix, counts as a video directory.
			var lines = File.ReadAllLines(dirDirectory);
			foreach (string line in lines)
				if (line.Split('|')[0] == "mainDir")
				{
					mainDirText.Text = line.Split('|')[1];
					doneMain = true;
				}
				else if (line.Split('|')[0].Contains("viDir")) {
					vidDirCombo.Items.Add(line.Split('|')[1]);
					doneVid = true;
				}
				else if (line.Split('|')[0] == "buildDir")
				{
					buildDirText.Text = line.Split('|')[1];
					doneBuild = true;
				}
			// Selects the first video directory, if there is one.
			vidDirCombo.SelectedIndex = 0;
			if(!doneMain)
            {
				File.AppendAllText(dirDirectory, "mainDir|" + Environment.NewLine);
				// The recursive read sees the appended line, so it recurses at most once per
				// missing key, and adds a missing buildDir itself.
				read();
				return;
			}
			if (!doneBuild)
			{
				// Adds an empty buildDir entry so the file always has both keys after read.
				File.AppendAllText(dirDirectory, "buildDir|" + Environment.NewLine);
				read();
			}
		}
		public void resetDirs()
        {
			MainWindow main = Application.Current.Windows.OfType<MainWindow>().FirstOrDefault();
			// Asks the first open MainWindow to reload its directories from the file.
			main.initDirs();
        }
		private void changeMain_Click(object sender, RoutedEventArgs e)
		{
			SelectDir selectDir = new SelectDir();
			selectDir.whichDir = "mainDir";
			selectDir.Show();
		}
		private void AddVid_Click(object sender, RoutedEventArgs e)
		{
			SelectDir selectDir = new SelectDir();
			selectDir.whichDir = "viDir";
			selectDir.Show();
		}
		private void ModVid_Click(object sender, RoutedEventArgs e)
		{
			if (vidDirCombo.SelectedItem == null)
				return;
			// Lines are held in memory because the file is deleted and rebuilt from them by
			// appending.
			string[] lines = File.ReadAllLines(dirDirectory);
			File.Delete(dirDirectory);
			foreach (string line in lines) {
				// Removes only the video directory entries whose path is the selected one.
				if (!(line.Split('|')[0].Contains("viDir") && line.Split('|')[1] == vidDirCombo.SelectedItem.ToString()))
					File.AppendAllText(dirDirectory, line + Environment.NewLine);
			}
			vidDirCombo.SelectedIndex = -1;
			// read rebuilds the combo from the rewritten file so the removed path no longer
			// appears.
			read();
			resetDirs();
			read();
			vidDirCombo.SelectedIndex = 0;
		}
		private void changeBuild_Click(object sender, RoutedEventArgs e)
		{
			SelectDir selectDir = new SelectDir();
			selectDir.whichDir = "buildDir";
			selectDir.Show();
		}

    }
}
