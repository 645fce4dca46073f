/*
 * Runs the main menu. The constructor stores the project folder path under the user's Personal
 * folder as an application property, creates the folder, subfolders and seed files when the folder
 * is missing, lets initDirs fill Directories.txt with defaults, and labels the launch button from
 * MainConfig.txt. Every button but Profile first closes open tool windows through closeWindows.
 * The launch button toggles on its own label: one click starts the external build and a Stream
 * window, the next restores the profile label.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

using System.IO;
using System.Diagnostics;
using NorreVik.Directory.ViewModels;

namespace NorreVik
{
	/// <summary>
	/// Interaction logic for MainWindow.xaml
	/// </summary>
	public partial class MainWindow : System.Windows.Window
	{
		public MainWindow( )
		{
			InitializeComponent( );
			// Other windows and the handlers below read this path by its key; it is stored as
			// object, hence the String casts.
			Application.Current.Properties[ "ProjectDirectory" ] = Environment.GetFolderPath( Environment.SpecialFolder.Personal ) + "\\GNG1103ProjectWPF";
			string projectFolderPath = null;

			// Only the folder is tested; if it exists no file is created here, yet the reads of
			// Directories.txt and MainConfig.txt below need them.
			if ( System.IO.Directory.Exists( System.Environment.GetFolderPath( Environment.SpecialFolder.Personal ) + "\\GNG1103ProjectWPF" ) )
			{
				projectFolderPath = System.Environment.GetFolderPath( Environment.SpecialFolder.Personal ) + "\\GNG1103ProjectWPF";
			} else
			{
				// First run only: creates the folder, the Playlists and Videos subfolders, three
				// empty text files, Stream.txt with its four fields at 0 and Directories.txt with an
				// empty mainDir entry that initDirs fills with the defaults.
				System.IO.Directory.CreateDirectory( (String) Application.Current.Properties["ProjectDirectory"] );
				projectFolderPath = ( String ) Application.Current.Properties["ProjectDirectory"];
				System.IO.Directory.CreateDirectory( Application.Current.Properties["ProjectDirectory"] + "\\Playlists" );
				System.IO.Directory.CreateDirectory( Application.Current.Properties["ProjectDirectory"] + "\\Videos" );
				FileStream fs = File.Create( Application.Current.Properties["ProjectDirectory"] + "\\MainConfig.txt" );
				fs.Close( );
				fs = File.Create( Application.Current.Properties["ProjectDirectory"] + "\\Nameslist.txt" );
				fs.Close( );
				fs = File.Create( Application.Current.Properties["ProjectDirectory"] + "\\PlaylistList.txt" );
				fs.Close( );
				File.WriteAllText( Application.Current.Properties["ProjectDirectory"] + "\\Stream.txt", "0,0,0,0," );
				File.WriteAllText( Application.Current.Properties["ProjectDirectory"] + "\\Directories.txt", "mainDir|" + Environment.NewLine );
			}
			// Must run after the first-run block, which is what writes Directories.txt.
			initDirs( );
			// Takes the first comma-separated field of line 0 as the profile name, e.g.
			// "Alex,3,..." shows "Launch for Alex". While no profile is saved, MainConfig.txt is
			// empty and the button keeps its text.
			string[] readText = File.ReadAllLines( projectFolderPath + "/MainConfig.txt" );
			if ( readText.Length > 0 )
				LaunchPatientButton.Content = "Launch for " + readText[ 0 ].Split( ',' )[ 0 ];
		}

		/// <summary>
		/// Reads every line and splits it on '|'; the first-run entry "mainDir|" gives ["mainDir",
		/// ""], and that empty value triggers a rewrite with three default entries. An empty line
		/// gives [""] and is skipped.
		/// </summary>
		public void initDirs( )
		{
			string[] lines = File.ReadAllLines( Environment.GetFolderPath( Environment.SpecialFolder.Personal ) + "\\GNG1103ProjectWPF\\Directories.txt" );

			foreach ( string line in lines )
			{
				string[] directory = line.Split( '|' );
				if ( directory[ 0 ] == "mainDir" )
				{
					if ( directory[ 1 ] == "" )
					{
						// The lines are already in memory, so deleting and re-appending the file
						// does not disturb the loop.
						File.Delete( Environment.GetFolderPath( Environment.SpecialFolder.Personal ) + "\\GNG1103ProjectWPF\\Directories.txt" );
						File.AppendAllText( Environment.GetFolderPath( Environment.SpecialFolder.Personal ) + "\\GNG1103ProjectWPF\\Directories.txt", "mainDir|" + Environment.GetFolderPath( Environment.SpecialFolder.Personal ) + "\\GNG1103ProjectWPF" + Environment.NewLine );
						// LaunchPatientButton_Click builds the same executable path from the
						// ProjectDirectory property, not from this entry.
						File.AppendAllText( Environment.GetFolderPath( Environment.SpecialFolder.Personal ) + "\\GNG1103ProjectWPF\\Directories.txt", "buildDir|" + Environment.GetFolderPath( Environment.SpecialFolder.Personal ) + "\\GNG1103ProjectWPF\\Build\\GNG 1103 Project v2.exe" + Environment.NewLine );
						File.AppendAllText( Environment.GetFolderPath( Environment.SpecialFolder.Personal ) + "\\GNG1103ProjectWPF\\Directories.txt", "viDir0|" + Environment.GetFolderPath( Environment.SpecialFolder.Personal ) + "\\GNG1103ProjectWPF\\Videos" + Environment.NewLine );
					}
				}
			}
		}

		/// <summary>
		/// Closes at most the first open window of each of the four types; further windows of the
		/// same type stay open.
		/// </summary>
		public void closeWindows( )
		{
			if ( Application.Current.Windows.OfType<Video_Config>( ).FirstOrDefault( ) != null )
				Application.Current.Windows.OfType<Video_Config>( ).FirstOrDefault( ).Close( );
			if ( Application.Current.Windows.OfType<TreatmentPlans>( ).FirstOrDefault( ) != null )
				Application.Current.Windows.OfType<TreatmentPlans>( ).FirstOrDefault( ).Close( );
			if ( Application.Current.Windows.OfType<PatientProfiles>( ).FirstOrDefault( ) != null )
				Application.Current.Windows.OfType<PatientProfiles>( ).FirstOrDefault( ).Close( );
			if ( Application.Current.Windows.OfType<Settings>( ).FirstOrDefault( ) != null )
				Application.Current.Windows.OfType<Settings>( ).FirstOrDefault( ).Close( );
		}

		#region Button Methods
		/// <summary>
		/// Does not call closeWindows, so each click opens another profiles window beside any open
		/// ones.
		/// </summary>
		private void Profile_Click( object sender, RoutedEventArgs e )
		{
			PatientProfiles profiles = new PatientProfiles( );
			profiles.Show( );
		}

		private void TreatmentPlans_Click( object sender, RoutedEventArgs e )
		{
			closeWindows( );
			TreatmentPlans tPlans = new TreatmentPlans( );
			tPlans.Show( );
		}

		private void video_ButtonClick( object sender, RoutedEventArgs e )
		{
			closeWindows( );
			Video_Config VC = new Video_Config( );
			VC.Show( );
		}

		private void LaunchPatientButton_Click( object sender, RoutedEventArgs e )
		{
			closeWindows( );
			
			// The label is the only launch state: "Exit Application" means the build was started.
			if ( LaunchPatientButton.Content.ToString( ) != "Exit Application" )
			{
				LaunchPatientButton.Content = "Exit Application";
				Process.Start( ( String )( Application.Current.Properties[ "ProjectDirectory" ] ) + "\\Build\\GNG 1103 Project v2.exe" );
				Stream stream = new Stream();
				stream.Show();
				stream.WindowState = WindowState.Normal;
			}
			else
			{
				// Runs on the "Exit Application" click only, so once a profile is saved the label
				// goes back to "Launch for ...".
				string[] readText = File.ReadAllLines( ( String ) ( Application.Current.Properties[ "ProjectDirectory" ] ) + "\\MainConfig.txt" );
				// This branch neither stops the started process nor closes the application; with
				// MainConfig.txt empty the label stays "Exit Application" and the next click lands
				// here again.
				if ( readText.Length > 0 )
					LaunchPatientButton.Content = "Launch for " + readText[ 0 ].Split( ',' )[ 0 ];
			}
		}

		private void SettingsButton_Click( object sender, RoutedEventArgs e )
		{
			closeWindows( );
			Settings settings = new Settings( );
			settings.Show( );
		}
		#endregion
	}
}
