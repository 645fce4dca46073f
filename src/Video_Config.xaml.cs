using System.Windows;
using NorreVik.Directory.ViewModels;

namespace NorreVik
{
	/// <summary>
	/// Interaction logic for Video_Config.xaml: lists the videos of the video directories.
	/// </summary>
	public partial class Video_Config : Window
	{
		public Video_Config()
		{
			InitializeComponent();
			DataContext = new ConfigViewModel();
		}
	}
}
