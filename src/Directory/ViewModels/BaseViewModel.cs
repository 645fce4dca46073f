using System.ComponentModel;

namespace NorreVik.Directory.ViewModels
{
    /// <summary>
    /// Base of the view models; PropertyChanged.Fody makes every property setter of a derived
    /// class raise PropertyChanged, so a change reaches the view.
    /// </summary>
    public class BaseViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged = (sender, e) => { };

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    /// <summary>
    /// Base of the Stream window's view model, which raises PropertyChanged for FileText itself.
    /// </summary>
    public class FileItem : BaseViewModel { }
}
