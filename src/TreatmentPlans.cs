using System;
using System.CodeDom;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using NorreVik.Directory.Data;
using NorreVik.Directory.ViewModels;
using WMPLib;

namespace NorreVik
{
    /// <summary>
    /// Interaction logic for TreatmentPlans.xaml
    /// </summary>
    public partial class TreatmentPlans : Window
    {
        /// <summary>
        /// The order matters here: the video folders are read before the tree is built, and the
        /// temp playlist file is created if it is missing so that load() has a file to read.
        /// </summary>
        public TreatmentPlans()
        {
            InitializeComponent();
            getVidDirs();
            DataContext = new ConfigViewModel();
            if (!File.Exists(tempPlaylistDirectory))
            {
                FileStream fs = File.Create(tempPlaylistDirectory);
                fs.Close();
            }
            load(tempPlaylistDirectory);

        }
        /// <summary>
        /// This is the project root; Directories.txt and the Playlists folder are resolved relative
        /// to it.
        /// </summary>
        public string mainDirectory { get; set; } = (string)Application.Current.Properties["ProjectDirectory"];

        /// <summary>
        /// This path always points at the playlist being edited. Its file name part is swapped by
        /// load() and NewPlaylistButton_Click, so after a load or a create, edits are written to
        /// the named playlist file.
        /// </summary>
        public string tempPlaylistDirectory { get; set; } = (string)Application.Current.Properties["ProjectDirectory"] + "\\Playlists\\TempPlaylist.txt";

        public List<string> videosDirectory = new List<string>();

        //get the videos folder directories
        private void getVidDirs()
        {
            // Each line has the form "key|path". Only lines whose key contains "viDir" give a
            // video folder, and the text after the first '|' is taken as the path.
            string[] lines = File.ReadAllLines(mainDirectory + "\\Directories.txt");
            foreach (string line in lines)
            {
                if(line.Split('|')[0].Contains("viDir"))
                    videosDirectory.Add(line.Split('|')[1]);
            }
        }

        //clear the temp playlist file when the window opens
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // This runs after the constructor's load(), so the items it showed are cleared with
            // the backing file, which is made again empty for the run time.
            PlaylistView.Items.Clear();
            File.Delete(tempPlaylistDirectory);
            File.Create(tempPlaylistDirectory).Close();
            update();
            updateRunTime();
        }

        //Update the Directory View
        private void update()
        {
            drawTreeViewItems();

        }
        /// <summary>
        /// This sets the colour and Type of each top-level library item. Lime/Check means a sidecar
        /// .txt exists next to the video. Red/Uncheck means it does not. Yellow/Uncheck means the
        /// sidecar, or a segment sidecar, records a first comma field below 1. The selected item
        /// then has only its Color set to DarkTurquoise, and Contour keeps its status colour.
        /// </summary>
        private void drawTreeViewItems()
        {
            //--------------------------------------------Traverse the tree----------------------------------------//
            //Get each file in the directory and add to a singular list (to minimize iteration time)
            List<string> pathsInDir = new List<string>();
            for(int i = 0; i < videosDirectory.Count(); i++)
            {
                // The files of all video folders are gathered once, so the per-item matching below
                // scans a single list. A folder that no longer exists gives no files.
                if (System.IO.Directory.Exists(videosDirectory[i]))
                    pathsInDir.AddRange(System.IO.Directory.GetFiles(@videosDirectory[i]));

            }
            //get every item and their names
            for (int j = 0; j < VidSelector.Items.Count; j++)
            {
                List<string> segmentNames = new List<string>();
                // Split('.')[0] keeps the text before the first dot, so a name such as
                // "Walk.v2.mp4" becomes "Walk".
                string name = ((DirectoryItemViewModel)VidSelector.Items[j]).Name.Split('.')[0];
                DirectoryItemViewModel dir = (DirectoryItemViewModel)VidSelector.Items[j];
                // The sidecar path keeps the folder whole, so "C:\\a.b\\Walk.mp4" gives
                // "C:\\a.b\\Walk".
                string sidecar = dir.FullPath.Remove(dir.FullPath.Length - dir.Name.Length) + name;
                // check to see if an item has been marked as complete, if not mark the tree view item red and type it as unchecked
                if(File.Exists(sidecar + ".txt"))
                {
                    dir.Color = Brushes.Lime;
                    dir.Contour = Brushes.Lime;
                    dir.Type = DirectoryItemType.Check;
                }
                else 
                {
                    dir.Color = Brushes.Red;
                    dir.Contour = Brushes.Red;
                    dir.Type = DirectoryItemType.Uncheck;
                }
                //compare all files to video name
                foreach (string file in pathsInDir)
                {
                    // Segment files are named "video;segment.mp4". For example,
                    // "...\\Walk;Part2.mp4" gives the segment name "Part2". Only .mp4 files whose
                    // path contains the video name and a ';' count as segments.
                    if (file.EndsWith(".mp4"))
                    {
                        //if the video name is in a file, add the name of the segment to the segment list
                        if (file.Contains(name))
                        {
                            if (file.Contains(';'))
                                segmentNames.Add(file.Split('\\')[(file.Split('\\')).Length-1].Split(';')[1].Split('.')[0]);
                                
                        }
                    }
                }
                //check if the video isn't viewed
                if (File.Exists(sidecar + ".txt"))
                {
                    // The sidecar holds comma-separated values, and the first one is the
                    // completion flag. A value of 0 or less means the item is not complete. A
                    // non-numeric first field makes Convert.ToInt32 throw.
                    int isComplete = Convert.ToInt32(File.ReadAllText(sidecar + ".txt").Split(',')[0]);
                    if (isComplete < 1)
                    {
                        dir.Color = Brushes.Yellow;
                        dir.Contour = Brushes.Yellow;
                        dir.Type = DirectoryItemType.Uncheck;
                    }
                }

                //check if the selected videos are complete
                if (dir.FullPath.Contains(name))
                {
                    for (int i = 0; i < segmentNames.Count; i++)
                    {
                        
                        // Each segment has its own sidecar, "video;segment.txt". A segment whose
                        // flag is below 1 turns the whole item yellow.
                        if (File.Exists(sidecar + ";" + segmentNames[i] + ".txt"))
                        {
                            int isComplete = Convert.ToInt32(File.ReadAllText(sidecar + ";" + segmentNames[i] + ".txt").Split(',')[0]);
                            //mark name as yellow if it wasn't complete
                            if (isComplete < 1)
                            {
                                dir.Color = Brushes.Yellow;
                                dir.Contour = Brushes.Yellow;
                                dir.Type = DirectoryItemType.Uncheck;
                            }
                                
                        }

                        if (dir.FullPath.Contains(name) && dir.FullPath.Contains(';'))
                        {
                            if(!File.Exists(sidecar + ";" + segmentNames[i] + ".txt"))
                            {
                                dir.Color = Brushes.Yellow;
                                dir.Contour = Brushes.Yellow;
                                dir.Type = DirectoryItemType.Uncheck;
                            }
                        }
                    }
                }
                if (dir == (DirectoryItemViewModel)VidSelector.SelectedItem)
                {
                    dir.Color = Brushes.DarkTurquoise;
                }
            }

            // Items in the playlist are always drawn lime, since only Check items can be added.
            // The selected one is highlighted with Color only.
            for (int i = 0; i < PlaylistView.Items.Count; i++) 
            {
                ((DirectoryItemViewModel)PlaylistView.Items[i]).Color = Brushes.Lime;
                ((DirectoryItemViewModel)PlaylistView.Items[i]).Contour = Brushes.Lime;
                if ((DirectoryItemViewModel)PlaylistView.Items[i] == PlaylistView.SelectedItem)
                    ((DirectoryItemViewModel)PlaylistView.Items[i]).Color = Brushes.DarkTurquoise;
                

            }
        }
        //--------------------------------------------TreeView Controls----------------------------------------//
        //the button that moves item selected from the library to the playlist
        private void AddButton_Click(object sender, RoutedEventArgs e)
        {

            // Only items marked Check, meaning completed, can be added. Anything else, or no
            // selection, is ignored, but the view and run time are still refreshed.
            if (((DirectoryItemViewModel)VidSelector.SelectedItem)?.Type == DirectoryItemType.Check)
            {
                // A new view model is built from the path, so the playlist entry is a separate
                // object from the library item.
                DirectoryItemViewModel item = new DirectoryItemViewModel(((DirectoryItemViewModel)VidSelector.SelectedItem).FullPath, ((DirectoryItemViewModel)VidSelector.SelectedItem).Type);
                PlaylistView.Items.Add(item);
                item.IsExpanded = false;
                //when item is added, add to the temp playlist file
                string videoDirectory = ((DirectoryItemViewModel)VidSelector.SelectedItem).FullPath;
                    // The temp file keeps one full path per line, in the same order as
                    // PlaylistView.Items. Remove and the move buttons rely on this: a view index
                    // equals a line index.
                    File.AppendAllText(@tempPlaylistDirectory, videoDirectory + Environment.NewLine);
            }

            update();
            updateRunTime();

        }
        //resets playlist view to empty
        private void NewPlaylistButton_Click(object sender, RoutedEventArgs e)
        {
            // String.Replace swaps every occurrence of the current file name in the path, not only
            // the last segment.
            tempPlaylistDirectory = tempPlaylistDirectory.Replace(tempPlaylistDirectory.Split('\\')[tempPlaylistDirectory.Split('\\').Length - 1], "TempPlaylist.txt");
            playlistNameInput.Text = "Specify Name";
            PlaylistView.Items.Clear();
            if (File.Exists(tempPlaylistDirectory))
                File.Delete(tempPlaylistDirectory);

            int i = 0;
            int j;
            // The project directory is split into folder names, and the library tree is expanded
            // along that path.
            string[] Directories = mainDirectory.Split('\\');
            DirectoryItemViewModel dir = VidSelector.Items.Count > 0 ? (DirectoryItemViewModel)VidSelector.Items[0] : null;
            

            FileStream fs = File.Create(tempPlaylistDirectory);
            fs.Close();
            // The drive part gets its backslash back, so "C:" becomes "C:\\" to match the name of
            // a root tree item.
            Directories[0] = Directories[0] + "\\";
            while (i < Directories.Length)
            {
                if(i == 0)
                {
                    // For the first segment, a matching top-level item is looked for. Each later
                    // segment is looked for among the children of the last match.
                    for (j = 0; j < VidSelector.Items.Count; j++)
                    {
                        if (Directories[i] == (((DirectoryItemViewModel)VidSelector.ItemContainerGenerator.Items[j]).Name))
                        {
                            ((DirectoryItemViewModel)VidSelector.ItemContainerGenerator.Items[j]).IsExpanded = true;
                            dir = (DirectoryItemViewModel)VidSelector.Items[j];

                        }
                    }
                    
                }

                if(i != 0 && dir != null)
                {
                    for (j = 0; j < dir.Children.Count; j++)
                    {

                        if(Directories[i] == dir.Children[j].Name)
                        {
                            dir.Children[j].IsExpanded = true;
                            dir = dir.Children[j];
                        }
                    }
                }


                i++;

            }

            update();
            updateRunTime();
        }
        //the button that removes selected items from the playlist
        private void RemoveButton_Click(object sender, RoutedEventArgs e)
        {

            if (PlaylistView.SelectedItem != null)
            {
                //remove selected item from playlist
                int i = 0;

                // The index is taken before removal, because it picks which line of the temp file
                // to leave out when the file is rewritten.
                int index = PlaylistView.Items.IndexOf(PlaylistView.SelectedItem);
                PlaylistView.Items.Remove(PlaylistView.SelectedItem);

                // remove item from temp playlist file
                string[] lines = File.ReadAllLines(@tempPlaylistDirectory);
                File.Delete(@tempPlaylistDirectory);
                FileStream fs = File.Create(@tempPlaylistDirectory);
                fs.Close();
                while (i < lines.Length)
                {

                    if (i != index)
                    {
                        File.AppendAllText(@tempPlaylistDirectory, lines[i] + Environment.NewLine);
                    }
                    i++;
                }


                update();
                updateRunTime();
            }
        }

        //moves the placement of item (pushes the item down in the file)
        private void MoveDownButton_Click(object sender, RoutedEventArgs e)
        {
            int i = 0;
            if (PlaylistView.SelectedItem != null)
            {
                // move item down one placement
                int index = PlaylistView.Items.IndexOf(PlaylistView.SelectedItem);
                // The last item cannot move down, so neither the view nor the file changes.
                if (index != PlaylistView.Items.Count - 1)
                {
                    object item = PlaylistView.Items[index + 1];
                    PlaylistView.Items[index + 1] = PlaylistView.SelectedItem;
                    PlaylistView.Items[index] = item;
                    string[] lines = File.ReadAllLines(@tempPlaylistDirectory);
                    // The file is rebuilt by appending, and the first AppendAllText creates it
                    // again. Lines index and index+1 are written in swapped order so the file
                    // keeps matching the view.
                    File.Delete(@tempPlaylistDirectory);

                    while (i < lines.Length)
                    {
                        if (i != index && i != index + 1)
                            File.AppendAllText(@tempPlaylistDirectory, lines[i] + Environment.NewLine);

                        if (i == index)
                            File.AppendAllText(@tempPlaylistDirectory, lines[index + 1] + Environment.NewLine);

                        if (i == index + 1)
                            File.AppendAllText(@tempPlaylistDirectory, lines[index] + Environment.NewLine);

                        i++;
                    }
                        
                }
            }
            update();
        }

        //opposite of above (pulls items up in placement)
        private void MoveUpButton_Click(object sender, RoutedEventArgs e)
        {
            int i = 0;
            if (PlaylistView.SelectedItem != null)
            {
                int index = PlaylistView.Items.IndexOf(PlaylistView.SelectedItem);
                // The first item cannot move up. Below, lines index-1 and index are swapped in the
                // same way as in MoveDown.
                if (index != 0)
                {
                    object item= PlaylistView.Items[index - 1];
                    PlaylistView.Items[index - 1] = PlaylistView.SelectedItem;
                    PlaylistView.Items[index] = item;
                    string[] lines = File.ReadAllLines(@tempPlaylistDirectory);
                    File.Delete(@tempPlaylistDirectory);

                    while (i < lines.Length)
                    {
                        if (i != index && i != index - 1)
                            File.AppendAllText(@tempPlaylistDirectory, lines[i] + Environment.NewLine);

                        if (i == index)
                            File.AppendAllText(@tempPlaylistDirectory, lines[index-1] + Environment.NewLine);

                        if (i == index - 1)
                            File.AppendAllText(@tempPlaylistDirectory, lines[index] + Environment.NewLine);

                        i++;
                    }
                }
            }
            update();
        }

        //when the playlist's selected item changed
        private void PlaylistView_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            DirectoryItemViewModel dir = (DirectoryItemViewModel)PlaylistView.SelectedItem;
            DirectoryItemViewModel Parent = null;
            int i = 0;
            int j = 0;

            // Caption entries keep their own selection. Child headers pass the selection to the
            // playlist item that holds them.
            if (dir != null && !dir.Name.Contains("Caption @") && !dir.Name.Contains("New Caption @"))
            {
                //when selecting a header in playlist view, it will select its parent item in the playlist view
                if (dir.Name == "Faded Mode Settings" || dir.Name.StartsWith("View Angle") || dir.Name.StartsWith("Video Starting Posture") || dir.Name.EndsWith(".ASS"))
                {
                    while (i < PlaylistView.Items.Count)
                    {
                        if (((DirectoryItemViewModel)PlaylistView.Items[i]).Children.Contains(dir))
                            ((DirectoryItemViewModel)PlaylistView.Items[i]).IsSelected = true;

                        i++;
                    }
                }
                //when selecting a header nested in a header in playlist view, it will select the top item containing it in the playlist view
                if (dir.Name.Contains("Step Size") || dir.Name.Contains("Step Duration")) 
                {
                    while (i < PlaylistView.Items.Count)
                    {
                        j = 0;
                        while (j < ((DirectoryItemViewModel)PlaylistView.Items[i]).Children.Count)
                        {
                            if (((DirectoryItemViewModel)PlaylistView.Items[i]).Children[j].Children.Contains(dir))
                                Parent = ((DirectoryItemViewModel)PlaylistView.Items[i]).Children[j];

                            j++;
                        }
                        
                        if (((DirectoryItemViewModel)PlaylistView.Items[i]).Children.Contains(Parent))
                        {
                            ((DirectoryItemViewModel)PlaylistView.Items[i]).IsSelected = true;
                            // Setting i to Count ends the outer loop once the top-level item has
                            // been selected.
                            i = PlaylistView.Items.Count;

                        }

                        i++;
                    }
                }
                update();
            }
        }

        private void AddCaptionButton_Click(object sender, RoutedEventArgs e)
        {
        }

        private void RemoveCaptionButton_Click(object sender, RoutedEventArgs e)
        {
        }

        //displays all playlists in the file directory
        private void LoadButton_Click(object sender, RoutedEventArgs e)
        {
            PlaylistLoad loadWindow = new PlaylistLoad();

            loadWindow.Show();
        }

        //method to load playlist
        public void load(string file)
        {
            //replace temp file with the file
            tempPlaylistDirectory = tempPlaylistDirectory.Replace(tempPlaylistDirectory.Split('\\')[tempPlaylistDirectory.Split('\\').Length - 1], file.Split('\\')[file.Split('\\').Length - 1]);
            //change name in name viewer
            playlistNameInput.Text = file.Split('\\')[file.Split('\\').Length - 1].Split('.')[0];
            string[] lines = File.ReadAllLines(@file);
            //load all items in the file
            foreach (string line in lines)
            {
                // Lines are matched by file name only, and only against top-level library items.
                // As in Add, a new view model is built from the path, not the library object.
                string name = line.Split('\\')[line.Split('\\').Length - 1];
                for (int i = 0; i < VidSelector.Items.Count; i++)
                {
                    DirectoryItemViewModel dir = (DirectoryItemViewModel)VidSelector.Items[i];
                    //when the dir we found matches the name of the video, add to playlist
                    if (dir.Name == name)
                        PlaylistView.Items.Add(new DirectoryItemViewModel(dir.FullPath, dir.Type));
                }
            }
            updateRunTime();
        }

        private void VidSelector_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            update();
        }

        //---------------------------------------------------------Create Button-------------------------------------------//
        private void Create_Click(object sender, RoutedEventArgs e)
        {

            //setup "create" button
            string fileName = playlistNameInput.Text;
            //when the playlist doesn't have videos, prevent user from creating
            if (PlaylistView.Items.Count > 0)
            {
                //this makes sure you aren't saving a playlist that has been created
                if (tempPlaylistDirectory !=  mainDirectory + "\\Playlists\\" + fileName + ".txt")
                {
                    // An existing playlist with the same name is never overwritten.
                    if(File.Exists(mainDirectory + "\\Playlists\\" + fileName + ".txt"))
                    {
                        error.Text = "Failed to create playlist: Playlist already Exists";
                        return;
                    }
                    File.Copy(@tempPlaylistDirectory, mainDirectory + "\\Playlists\\" + fileName + ".txt");
                    PlaylistView.Items.Clear();
                    // After the copy, the view is reloaded from the new file, and
                    // tempPlaylistDirectory now names it. Later edits go to the saved playlist.
                    load(mainDirectory + "\\Playlists\\" + fileName + ".txt");
                    error.Text = null;
                }
            }
            else 
                error.Text = "Failed to create playlist: No Videos";
        }

        // ---------------------TIME FUNCTIONS ------------------------- //
        //update the playTime txtbox by going through each file and adding it's time to total
        private void updateRunTime()
        {
            // The total is summed from the paths in the temp file, not from the view.
            string[] lines = File.ReadAllLines(@tempPlaylistDirectory);
            double time = 0;
            int seconds;
            int minutes;
            int hours;
            foreach (string line in lines)
            {
                time += Duration(line);
            }
            // Fractional seconds are dropped. For example, 3725.9 s gives 3725 s, which is 62 min
            // 5 s and then 1 h 2 min, shown as "01:02:05".
            seconds = (int)time;
            minutes = seconds / 60;
            seconds = seconds - (minutes * 60);
            //this is mainly for user readability, when the amount doesn't meet a certain criteria we hardcode a 0
            hours = minutes / 60;
            minutes -= (hours * 60);
            if (seconds < 10)
            {
                if (minutes < 10)
                    playTime.Text = "0" + hours.ToString() + ":0" + minutes.ToString() + ":0" + seconds.ToString();
                if (minutes >= 10)
                    playTime.Text = "0" + hours.ToString() + ":" + minutes.ToString() + ":0" + seconds.ToString();
            }
            if (seconds >= 10)
            {
                if (minutes < 10)
                    playTime.Text = "0" + hours.ToString() + ":0" + minutes.ToString() + ":" + seconds.ToString();
                if (minutes >= 10)
                    playTime.Text = "0" + hours.ToString() + ":" + minutes.ToString() + ":" + seconds.ToString();
            }

        }
        //get the duration of the file
        public double Duration(string file)
        {
            // A new player object is created for each call, and only its media metadata is read to
            // get the duration in seconds.
            WindowsMediaPlayer wmp = new WindowsMediaPlayer();
            IWMPMedia mediaInfo = wmp.newMedia(file);
            return mediaInfo.duration;


        }
    }
}
