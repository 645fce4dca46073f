/*
 * Manages patient profiles kept as lines of the form name,playlist,language,active in
 * Nameslist.txt under the project directory. populateCombo fills the three combo boxes: names from
 * that file, playlist file names from the Playlists folder, and language tags cut from the names
 * of video files in every viDir directory listed in Directories.txt. Selecting a profile runs
 * updatePanel, which copies the saved playlist and language of that line into the combos and
 * renames the main window's launch button. Save rewrites only the selected profile's line with
 * active set to 1 and writes the same line to MainConfig.txt, while Add appends a new name with
 * placeholder zeros.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace NorreVik
{
	public partial class PatientProfiles : Window
	{
		/* 
		UI Functions
		------------------------------------------*/
		
		//Function to update panel
		public void updatePanel() 
		{
			// Nothing to show while no profile is selected, as before the first one is added.
			if (profileNameCombo.SelectedItem == null)
				return;
			// Takes the first open MainWindow so its launch button names the selected profile.
			MainWindow main = Application.Current.Windows.OfType<MainWindow>().FirstOrDefault();
			main.LaunchPatientButton.Content = "Launch For " + profileNameCombo.SelectedItem.ToString();

			string pName = profileNameCombo.SelectedItem.ToString();
			// The file is read again on each call, so lines just added by AddButton_Click or
			// rewritten by updateFile are seen. A field of "0" means not yet chosen, as
			// AddButton_Click writes it.
			string[] lines = readFile();
			foreach (string line in lines)
			{
				string[] data = line.Split(',');
				if (data[0]==pName)
				{
					profileNameCombo.SelectedItem = data[0];
					if (data[1] == "0")
					{
						// A "0" placeholder matches no combo item, so the selection is cleared and
						// Save stays off until the user picks a value.
						playlistCombo.SelectedIndex = -1;
						SaveButton.IsEnabled = false;
					}
					else playlistCombo.SelectedItem = data[1];

					if (data[2] == "0")
					{
						languageCombo.SelectedIndex = -1;
						SaveButton.IsEnabled = false;
					}
					else languageCombo.SelectedItem = data[2];
				}
			}
		}
		//Function to update file (MainConfig.txt and Nameslist.txt)
		public void updateFile()
		{
			int active;

			// ToString on each SelectedItem needs all three combos to have a selection; the Save
			// button is enabled only while playlist and language both have one.
			string pName = profileNameCombo.SelectedItem.ToString();
			string pList = playlistCombo.SelectedItem.ToString();
			string pLang = languageCombo.SelectedItem.ToString();
			string data;
			active = 1;
			// For example, profile P1 with playlist list.txt and the default language gives
			// "P1,list.txt,Default: English,1".
			data = string.Format("{0},{1},{2},{3}",pName, pList, pLang, active) ;
			// Keeps a backup while the names file is rebuilt; one left by an earlier failed save
			// is overwritten.
			File.Copy(mainDirectory + "\\Nameslist.txt", mainDirectory + "\\NameslistCpy.txt", true);
			// All lines are held in memory before the delete, and appending them one by one
			// rebuilds the file in its old order with only the matching name's line replaced.
			var lines = readFile();
			File.Delete(mainDirectory + "\\Nameslist.txt");
			foreach(string line in lines)
			{
				if (line.Split(',')[0] == pName)
					// == write data
					File.AppendAllText(mainDirectory + "\\Nameslist.txt", data + Environment.NewLine);
				else File.AppendAllText(mainDirectory + "\\Nameslist.txt", line + Environment.NewLine);
			}
			// The backup is removed only after every line has been written back.
			File.Delete(mainDirectory + "\\NameslistCpy.txt");
			// MainConfig.txt is overwritten whole, so it holds just the most recently saved
			// profile.
			File.WriteAllText(mainDirectory + "\\MainConfig.txt", data);
		}
		//Function to read file.
		public string[] readFile()
		{
			return File.ReadAllLines(mainDirectory + "\\Nameslist.txt");
		}
		//Function to reset panel UI.
		public void resetPanel()
		{
			profileNameCombo.SelectedIndex = 0;
			playlistCombo.SelectedIndex = 0;
			languageCombo.SelectedIndex = 0;
			SaveButton.IsEnabled = false;
		}
		//Function to populate the UI with user-existing data.
		public void populateCombo()
		{
			// Clearing first keeps repeated calls from duplicating entries.
			profileNameCombo.Items.Clear();
			playlistCombo.Items.Clear();
			languageCombo.Items.Clear();
			// With no names file the profile list stays empty.
			if (File.Exists(mainDirectory + "\\Nameslist.txt"))
			{
				var profiles = File.ReadAllLines(mainDirectory + "\\Nameslist.txt");
				foreach (var profile in profiles)
				{
					string[] text = profile.Split(',');
					profileNameCombo.Items.Add(text[0]);
				}
			}
			var playlists = System.IO.Directory.GetFiles(mainDirectory + "\\Playlists");
			foreach (var playlistEx in playlists)
			{
				// Keeps the last path segment with its extension, so C:\p\Playlists\a.txt gives
				// a.txt; this is the value updateFile stores and updatePanel selects again.
				string playlist = playlistEx.Split('\\')[playlistEx.Split('\\').Length - 1];
				playlistCombo.Items.Add(playlist);
			}
			languageCombo.Items.Add("Default: English");
			List<string> videosDirectory = new List<string>();
			// Any line whose key contains viDir names a video directory, the path following the
			// '|'.
			string[] lines = File.ReadAllLines(mainDirectory + "/Directories.txt");
			foreach (string line in lines)
				if (line.Split('|')[0].Contains("viDir"))
					videosDirectory.Add(line.Split('|')[1]);
			List<string> videos = new List<string>();
			foreach (String videoDir in videosDirectory) 
				if (System.IO.Directory.Exists(videoDir))
					videos.AddRange(System.IO.Directory.GetFiles(videoDir));
			foreach (string video in videos)
			{
				string vidName = video.Split('\\')[video.Split('\\').Length - 1];
				if (vidName.Contains(';'))
				{
					// Takes the file name up to its first '.', then the text after its last ';';
					// for example clip;fr.mp4 gives clip;fr and then fr. Names without ';' add no
					// language.
					vidName = vidName.Split('.')[0].Split(';')[vidName.Split('.')[0].Split(';').Length - 1];
					bool contained = false;
					// Each language is added only once, however many videos carry it.
					for (int i = 0; i < languageCombo.Items.Count; i++)
						if (vidName == (string)languageCombo.Items[i]) contained = true;
					if (!contained) languageCombo.Items.Add(vidName);
				}
			}
			// Selecting the first profile fires updatePanel; with no profiles nothing is selected.
			profileNameCombo.SelectedIndex = 0;
		}

		/*------------------------------------------ */

		/* 
		Change Functions
		------------------------------------------*/
		private void ProfileNameCombo_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			updatePanel();
		}
		// Save is enabled only while both a playlist and a language are selected, as updateFile
		// needs both.
		private void PlaylistCombo_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			SaveButton.IsEnabled = playlistCombo.SelectedItem != null && languageCombo.SelectedItem != null;
		}
		private void LanguageCombo_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			SaveButton.IsEnabled = playlistCombo.SelectedItem != null && languageCombo.SelectedItem != null;
		}

		/*------------------------------------------ */

		/*
		UI Button Clicks
		------------------------------------------*/
		private void AddButton_Click(object sender, RoutedEventArgs e)
		{
			var lines = readFile();
			// A comma would split the name into the wrong fields of its line, so such a name is
			// not added.
			bool addIsOK = !addPatientText.Text.Contains(',');
			foreach (string line in lines)
			{
				// An exact, case-sensitive match on the name field rejects a duplicate.
				if (line.Split(',')[0] == addPatientText.Text)
					addIsOK = false;
			}
			if (addIsOK) 
			{
				// The three zeros are the placeholders updatePanel treats as unset playlist,
				// language and active flag.
				string dataToSave = addPatientText.Text + ",0,0,0";
				File.AppendAllText(mainDirectory + "\\Nameslist.txt", dataToSave + Environment.NewLine);
				profileNameCombo.Items.Add(addPatientText.Text);
				// Selecting the new name raises ProfileNameCombo_SelectionChanged, which loads its
				// line into the panel.
				profileNameCombo.SelectedItem = addPatientText.Text;
			}
			updatePanel();
		}

		private void ResetButton_Click(object sender, RoutedEventArgs e)
		{
			// Reloading from the file discards unsaved combo changes for the selected profile.
			updatePanel();
		}
		private void SaveButton_Click(object sender, RoutedEventArgs e)
		{
			// Save stays off after writing until the playlist or language selection changes again.
			SaveButton.IsEnabled = false;
			updateFile();
		}
		/*------------------------------------------ */
		public string mainDirectory { get; set; } = (string)Application.Current.Properties["ProjectDirectory"];
		public string tempPlaylistDirectory { get; set; } = (string)Application.Current.Properties["ProjectDirectory"] + "Playlists/TempPlaylist.txt";
		public string videosDirectory { get; set; } = (string)Application.Current.Properties["ProjectDirectory"] + "\\Videos";
		
		//Window constructor.
		public PatientProfiles()
		{
			InitializeComponent();
			populateCombo();
			// populateCombo has already selected the first profile; with no profiles this call
			// returns at once.
			updatePanel();
		}
		private void AddPatientText_TextChanged(object sender, TextChangedEventArgs e)
		{

		}
	}
}
