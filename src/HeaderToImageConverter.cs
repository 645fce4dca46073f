using NorreVik.Directory.Data;
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media.Imaging;

namespace NorreVik
{
	/// <summary>
	/// Documents for tooling that the conversion goes from an item type to a bitmap.
	/// </summary>
	[ValueConversion(typeof(DirectoryItemType), typeof(BitmapImage))]
	//Converts a directory item type into the image shown beside it.
	public class HeaderToImageConverter : IValueConverter
	{
		/// <summary>
		/// Shared instance so XAML can bind through x:Static without declaring a resource.
		/// </summary>
		public static HeaderToImageConverter Instance = new HeaderToImageConverter();

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Gets the DirectoryItemType, adds the appropriate string to uri
			var uri = "Images/File.png";
			// Any type not listed keeps the generic file image.
			switch ((DirectoryItemType)value)

			{
				case DirectoryItemType.Drive:
					uri = "Images/Drive.png";
					break;
				case DirectoryItemType.Folder:
					uri = "Images/Folder.png";
					break;
				case DirectoryItemType.Video:
					uri = "Images/Videos.png";
					break;
				case DirectoryItemType.Caption:
					uri = "Images/Caption.png";
					break;
				case DirectoryItemType.Check:
					uri = "Images/check_BLACK.png";
					break;
				case DirectoryItemType.Uncheck:
					uri = "Images/crossBLACK.png";
					break;
			}
			// Uses the uri as an application pack resource
            return new BitmapImage(new System.Uri("pack://application:,,,/" + uri));
		}

		/// <summary>
		/// One-way binding only; converting an image back to a type is not supported.
		/// </summary>
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}
