/*
 * Lists the files in the Playlists folder by name without extension. Choosing one clears the open
 * TreatmentPlans window's PlaylistView, passes the full path of the chosen file to its load method
 * and closes this window.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace NorreVik
{
	public partial class PlaylistLoad : Window
	{
		public string mainDirectory { get; set; } = (string)Application.Current.Properties["ProjectDirectory"];
		public string tempPlaylistDirectory { get; set; } = (string)Application.Current.Properties["ProjectDirectory"] + "\\Playlists\\TempPlaylist.txt";
		public string videosDirectory { get; set; } = (string)Application.Current.Properties["ProjectDirectory"] + "\\Videos";

		public PlaylistLoad()
		{
			
			InitializeComponent();
			populateCombobox();
		}
		//foreach loop to add each playlist to the combobox
		private void populateCombobox()
        {
			var playlists = System.IO.Directory.GetFiles(mainDirectory + "\\Playlists");
			foreach (var playlistEx in playlists)
			{
				// Keeps the file name before its first '.', so a.b.txt shows as a.
				string playlist = playlistEx.Split('\\')[playlistEx.Split('\\').Length - 1].Split('.')[0];
				Combo.Items.Add(playlist);
			}
		}
		//On Completition, load in selected playlist to main UI
		private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
			TreatmentPlans main = Application.Current.Windows.OfType<TreatmentPlans>().FirstOrDefault();
			main.PlaylistView.Items.Clear();
			// The folder is listed again and indexed by the combo position, which matches only
			// while GetFiles returns the files in the same order as in populateCombobox.
			var playlists = System.IO.Directory.GetFiles(mainDirectory + "\\Playlists");
			main.load(playlists[Combo.SelectedIndex]);
			this.Close();
		}
    }
}
