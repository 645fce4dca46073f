/*
 * Drives a video player from a WPF window by exchanging one comma-separated line through
 * Stream.txt in the project directory. The line holds a status code, the current frame, the frame
 * count, a target frame, then an empty trailing field. Buttons write request codes 0 to 5, and a
 * double-click on the progress bar writes code 16 with a seek target. The text-change handler
 * rereads the line to show the frame, the progress and a status caption; status codes 10 and 15
 * make the window put code 3 back, and code 20 closes it. Every open uses FileShare.ReadWrite, so
 * another handle on the file does not block these reads and writes.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using NorreVik.Directory.ViewModels;

namespace NorreVik
{
    public partial class Stream : Window
    {
        /// <summary>
        /// Read once per window from the ProjectDirectory application property, which has to be set
        /// before the window is created.
        /// </summary>
        public string streamDir {get; set;} = (string)Application.Current.Properties["ProjectDirectory"] + "\\Stream.txt";

        public Stream()
        {
            InitializeComponent();
            DataContext = new StreamMVVM();
            // Rewrites the whole file as code 3, keeping frame and count and setting the target to
            // 0, so "2,120,900,0," becomes "3,120,900,0,". The file has to exist with at least
            // three fields, or the constructor throws.
            File.WriteAllText(streamDir, "3," + File.ReadAllText(streamDir).Split(',')[1] + "," + File.ReadAllText(streamDir).Split(',')[2] + ",0,");
            // The caption is the only record of the play/pause state; Play_Click reads it to
            // choose between code 3 and code 2.
            play.Content = "Play";
        }

        private void Back_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // FileMode.Open writes from the start of the existing text, unlike
                // File.WriteAllText which replaces it. An IOException, such as the file being
                // locked, drops the request silently.
                using (var fstream = new FileStream(streamDir, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite))
                {
                    using (var stream = new StreamWriter(fstream))
                    {
                        // Code 0 is the request that StreamCode_TextChanged captions as a switch
                        // to the previous video; frame, count and target are sent as zero.
                        stream.WriteLine("0,0,0,0,0,");
                    }
                }
            }
            catch (System.IO.IOException) { }
        }

        private void Bwd_Click(object sender, RoutedEventArgs e)
        {
            try
            {
            using (var fstream = new FileStream(streamDir, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite))
            {
                using (var stream = new StreamWriter(fstream))
                {
                    // Code 1 is the rewind request.
                    stream.WriteLine("1,0,0,0,0,");
                }
            }
            }
            catch (System.IO.IOException) { }
        }

        private void Play_Click(object sender, RoutedEventArgs e)
        {
            // Compares the caption text, so these literals and the captions set elsewhere must
            // stay in step.
            if(play.Content.ToString() == "Play")
            {
                try
                {
                    // The caption changes after the write, so it stays if the file cannot be
                    // opened.
                    using (var fstream = new FileStream(streamDir, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite))
                    {
                        using (var stream = new StreamWriter(fstream))
                        {
                            stream.WriteLine("3,0,0,0,0,");
                        }
                    }
                    play.Content = "Pause";
                }
                catch (System.IO.IOException) { }
            }
            else
            {
                try
                {
                    using (var fstream = new FileStream(streamDir, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite))
                    {
                        using (var stream = new StreamWriter(fstream))
                        {
                            // Code 2 is the pause request; the caption goes back to Play only once
                            // the write has succeeded.
                            stream.WriteLine("2,0,0,0,0,");
                        }
                    }
                    play.Content = "Play";
                }
                catch (System.IO.IOException) { }
            }
        }

        private void Fwd_Click(object sender, RoutedEventArgs e)
        {
            try
            {
            using (var fstream = new FileStream(streamDir, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite))
            {
                using (var stream = new StreamWriter(fstream))
                {
                    // Code 4 is the fast-forward request.
                    stream.WriteLine("4,0,0,0,0,");
                }
            }
            }
            catch (System.IO.IOException) { }
        }

        private void Next_Click(object sender, RoutedEventArgs e)
        {
            try
            {
            using (var fstream = new FileStream(streamDir, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite))
            {
                using (var stream = new StreamWriter(fstream))
                {
                    // Code 5 asks for a switch to the next video.
                    stream.WriteLine("5,0,0,0,0,");
                }
            }
            }
            catch (System.IO.IOException) { }
        }
        /// <summary>
        /// Shows the file's first line: field 1 in frameText, frame over count in the progress bar,
        /// and a caption for the code. Codes 0 to 5 echo requests this window wrote, while 10 to 15
        /// and 20 are captioned as states already reached.
        /// </summary>
        private void StreamCode_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                using (var fstream = new FileStream(streamDir, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    using (var stream = new StreamReader(fstream))
                    {
                        string[] split = (stream.ReadLine() ?? "").Split(',');
                        frameText.Text = split[1];
                        // Skips the bar when the count is zero, to avoid dividing by it, and while
                        // code 16 is pending, so the position set by the double-click is not
                        // overwritten. Frame 450 of 900 gives 0.5.
                        if(Convert.ToDouble(split[2]) != 0 && !(Convert.ToInt32(split[0]) == 16))
                            progress.Value = Convert.ToDouble(split[1]) / Convert.ToDouble(split[2]);
                        switch (Convert.ToInt32(split[0]))
                        {
                            case 0:
                                StatText.Text = "Request Switch Previous";
                                break;
                            case 1:
                                StatText.Text = "Request Rewinding";
                                break;
                            case 2:
                                StatText.Text = "Request Is Paused";
                                break;
                            case 3:
                                StatText.Text = "Request Is Playing";
                                break;
                            case 4:
                                StatText.Text = "Request Fast Forwarding";
                                break;
                            case 5:
                                StatText.Text = "Request Switch Next";
                                break;
                            case 10:
                                StatText.Text = "Switching Previous";
                                // After a switch the code goes back to 3 with target 0, keeping
                                // frame and count, so a 10 is acted on only once.
                                // File.WriteAllText can open the file here because the reader
                                // shares ReadWrite.
                                File.WriteAllText(streamDir, "3," + File.ReadAllText(streamDir).Split(',')[1] + "," + File.ReadAllText(streamDir).Split(',')[2] + ",0,");
                                break;
                            case 11:
                                StatText.Text = "Rewinding";
                                break;
                            case 12:
                                StatText.Text = "Is Paused";
                                break;
                            case 13:
                                StatText.Text = "Is Playing";
                                break;
                            case 14:
                                StatText.Text = "Fast Forwarding";
                                break;
                            case 15:
                                StatText.Text = "Switching Next";
                                // Same reset as case 10, so a 15 is also acted on only once.
                                File.WriteAllText(streamDir, "3," + File.ReadAllText(streamDir).Split(',')[1] + "," + File.ReadAllText(streamDir).Split(',')[2] + ",0,");
                                break;
                            case 16:
                                StatText.Text = "Request Set Video Frame";
                                break;
                            case 20:
                                StatText.Text = "All Videos Played";
                                // Code 20 closes the window; no further request is written.
                                Close();
                                break;
                        }
                        fstream.Close();
                    }
                }
            }
            catch (System.IO.IOException) { }
            // An empty line, or a field that is not a number, as while the player rewrites the
            // file, is skipped until the next change.
            catch (FormatException) { }
            catch (IndexOutOfRangeException) { }
        }
        /// <summary>
        /// Seeks by double-click: the click's x offset sets the bar, then the line is rewritten as
        /// code 16, with frame and count unchanged and the target frame in the fourth field.
        /// </summary>
        private void Progress_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            double position = e.GetPosition(progress).X;
            progress.Value = setProgress(position);
            try
            {
                using (var fstream = new FileStream(streamDir, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    using (var stream = new StreamReader(fstream))
                    {
                        string[] split = (stream.ReadLine() ?? "").Split(',');
                        // A second handle on the same file, opened for writing while the reader is
                        // still open; both share ReadWrite, so the open succeeds.
                        FileStream fstream2 = new FileStream(streamDir, FileMode.Open, FileAccess.Write, FileShare.ReadWrite);
                        using (var stream2 = new StreamWriter(fstream2))
                        {
                            // With the bar at 0.5, frame 300 and a count of 900, the line becomes
                            // "16,300,900,450,". Convert.ToInt32 rounds to the nearest whole
                            // frame, sending halves to the even number.
                            string print = "16," + split[1] + "," + split[2] + "," + Convert.ToInt32(progress.Value * Convert.ToDouble(split[2])).ToString() + ",";
                            stream2.Write(print);
                        }
                        fstream2.Close();
                    }
                }
            }
            catch (System.IO.IOException) { }
            // As in StreamCode_TextChanged, an empty line or a field that is not a number is skipped.
            catch (FormatException) { }
            catch (IndexOutOfRangeException) { }
        }
        private double setProgress(double pos)
        {
            // Maps the click onto the bar's range: x 150 on a bar 300 wide with Maximum 1 gives
            // 0.5.
            double prog = pos / progress.ActualWidth;
            return prog * progress.Maximum;
        }
    }
}
