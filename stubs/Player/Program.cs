// Stand-in for the player program that the launcher's Launch button starts, which is not in
// this repository. It plays nothing: it answers the Stream window's requests in Stream.txt
// ("code,frame,total,seek,") with the player's reports, keeping its own frame and total.
using System;
using System.IO;
using System.Threading;

namespace Player
{
	class Program
	{
		static void Main()
		{
			string streamFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "GNG1103ProjectWPF", "Stream.txt");
			string frame = "0";
			string total = "0";
			Console.WriteLine("Watching " + streamFile);
			while (true)
			{
				string request = ReadLine(streamFile);
				string[] fields = request.Split(',');
				int code;
				// Requests 0 to 5 are answered with their report, request + 10; 16 sets the frame to
				// the seek value and reports playing. Reports and anything else are left as they are.
				if (int.TryParse(fields[0], out code) && (code >= 0 && code <= 5 || code == 16))
				{
					if (code == 16)
						frame = fields[3];
					string answer = (code == 16 ? 13 : code + 10) + "," + frame + "," + total + ",0,";
					if (Write(streamFile, answer))
						Console.WriteLine(request + " -> " + answer);
				}
				Thread.Sleep(100);
			}
		}

		// Reads the first line, sharing the file with the Stream window; an empty or locked file
		// reads as no request.
		static string ReadLine(string file)
		{
			try
			{
				using (var reader = new StreamReader(new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
					return reader.ReadLine() ?? "";
			}
			catch (IOException)
			{
				return "";
			}
		}

		static bool Write(string file, string line)
		{
			try
			{
				using (var writer = new StreamWriter(new FileStream(file, FileMode.Create, FileAccess.Write, FileShare.ReadWrite)))
					writer.Write(line);
				return true;
			}
			catch (IOException)
			{
				return false;
			}
		}
	}
}
