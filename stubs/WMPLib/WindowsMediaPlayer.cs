// Stand-in for Windows Media Player's COM library (WMPLib), which cannot be had here.
// It holds only the members that the launcher calls and reads a media file's real duration
// through TagLibSharp.
namespace WMPLib
{
	public interface IWMPMedia
	{
		/// <summary>
		/// Length of the media in seconds.
		/// </summary>
		double duration { get; }
	}

	public class WindowsMediaPlayer
	{
		public IWMPMedia newMedia(string file)
		{
			return new Media(file);
		}

		private class Media : IWMPMedia
		{
			private readonly string file;

			public Media(string file)
			{
				this.file = file;
			}

			public double duration
			{
				get
				{
					using (var media = TagLib.File.Create(file))
						return media.Properties.Duration.TotalSeconds;
				}
			}
		}
	}
}
