/*
 * DirectoryItemViewModel is a tree node loaded on demand: drives and folders start with one null
 * placeholder child, setting IsExpanded true swaps it for items from
 * DirectoryStructure.GetDirectoryContents, and setting it false restores it. StreamMVVM watches
 * Stream.txt in the project folder from construction on and copies its text, or an error message,
 * into FileText whenever the file changes, appears or is deleted.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using System.Windows.Media;
using NorreVik.Directory.Data;

namespace NorreVik.Directory.ViewModels
{
    public class DirectoryItemViewModel : BaseViewModel
    {
        public DirectoryItemType Type { get; set; }
        public string FullPath { get; set; }
        public string Name
        {
            get { return this.Type == DirectoryItemType.Drive ? this.FullPath : DirectoryStructure.GetFileFolderName(this.FullPath); }
        }
        public ObservableCollection<DirectoryItemViewModel> Children { get; set; }
        /// <summary>
        /// True for every kind but File, so Check or Video items report expandable though they get
        /// no placeholder.
        /// </summary>
        public bool CanExpand { get { return this.Type != DirectoryItemType.File; } }
        public bool IsExpanded
        {
            // Counts non-null children only, so a placeholder-only node, an empty folder or a null
            // collection reads as collapsed.
            get { return this.Children?.Count(f => f != null) > 0; }
            set
            {
                // Re-setting the current value does nothing; an empty folder still reads false, so
                // setting true again re-reads it.
                if (this.IsExpanded == value)
                    return;

                if (value)
                    this.Expand();
                else
                    this.ClearChildren();
            }
        }
        public bool IsSelected { get; set; }
        public System.Windows.Media.Brush Color { get; set; }
        public System.Windows.Media.Brush Contour { get; set; }

        public ICommand ExpandCommand;
        public DirectoryItemViewModel(string fullPath, DirectoryItemType type)
        {
            this.ExpandCommand = new RelayCommand(this.Expand);

            this.FullPath = fullPath;
            this.Type = type;

            this.ClearChildren();
        }
        /// <summary>
        /// Leaves Children null; IsExpanded then reads false, as a null count is never greater than
        /// zero.
        /// </summary>
        public DirectoryItemViewModel() { }

        private void ClearChildren()
        {
            this.Children = new ObservableCollection<DirectoryItemViewModel>();

            if (this.Type == DirectoryItemType.Drive || this.Type == DirectoryItemType.Folder)
            {
                this.Children.Add(null);
            }
        }
        private void Expand()
        {
            // Only File is skipped; every other kind, including Video and Check, passes its path
            // to GetDirectoryContents.
            if (this.Type == DirectoryItemType.File)
            {
                return;
            }

            var children = DirectoryStructure.GetDirectoryContents(this.FullPath);

            // Replacing the collection drops the placeholder; the two-argument constructor gives
            // each subfolder its own.
            this.Children = new ObservableCollection<DirectoryItemViewModel>(children.Select(content => new DirectoryItemViewModel(content.FullPath, content.Type)));
        }
    }

    internal class StreamMVVM : FileItem
    {
        private readonly string pathToWatch;
        private const string FileToWatch = "Stream.txt";

        private string fileText;

        public string FileText
        {
            get { return fileText; }
            set
            {
                if (fileText == value)
                    return;

                fileText = value;
                OnPropertyChanged("FileText");
                OnPropertyChanged(FileText);
            }
        }

        public StreamMVVM() 
        {
            // FileSystemWatcher rejects a Path that does not exist, so this folder must exist
            // before construction.
            pathToWatch = Environment.GetFolderPath( Environment.SpecialFolder.Personal ) + "\\GNG1103ProjectWPF";
            RunWatch();
        }

        public void RunWatch() // run this to start stream
        {
            FileSystemWatcher watcher = new FileSystemWatcher
            {
                NotifyFilter = NotifyFilters.FileName | NotifyFilters.DirectoryName | NotifyFilters.LastWrite
                                                      | NotifyFilters.LastAccess,
                Path = pathToWatch,
                Filter = FileToWatch
            };

            watcher.Changed += OnChanged;
            watcher.Created += OnChanged;
            watcher.Deleted += OnChanged;
            watcher.Renamed += OnRenamed;

            watcher.EnableRaisingEvents = true;
        }

        /// <summary>
        /// Runs on a thread-pool thread. After a Deleted event the read throws
        /// FileNotFoundException, so FileText becomes the not-found message.
        /// </summary>
        void OnChanged(object source, FileSystemEventArgs e)
        {
            try
            {
                // FileNotFoundException and FileLoadException derive from IOException, so they
                // must be caught before it; any other exception shows its own message.
                FileText = System.IO.File.ReadAllText(pathToWatch + @"\" + FileToWatch);
            }
            catch (FileNotFoundException)
            {
                FileText = "File not found.";
            }
            catch (FileLoadException)
            {
                FileText = "File Failed to load";
            }
            catch (IOException)
            {
                FileText = "File I/O Error";
            }
            catch (Exception ex)
            {
                FileText = (ex.Message);
            }
        }

        private static void OnRenamed(object source, RenamedEventArgs e) { }

        public abstract class ViewModelBase : INotifyPropertyChanged
        {
            public event PropertyChangedEventHandler PropertyChanged;

            protected virtual void OnPropertyChanged(
                [CallerMemberName] string propertyName = null)
            {
                // Copying the delegate first keeps a handler removed after the null check from
                // causing a null call.
                PropertyChangedEventHandler handler = PropertyChanged;
                if (handler != null)
                {
                    handler(this, new PropertyChangedEventArgs(propertyName));
                }
            }
        }
    }
}
