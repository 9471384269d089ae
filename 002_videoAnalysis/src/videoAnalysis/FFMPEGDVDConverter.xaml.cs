/*
 * Imports a DVD into the video library through a WPF dialog. It lists ready optical drives, lets
 * the user pick one and a quality preset, then joins the disc's title-set VOB files with cmd's
 * type and pipes them into ffmpeg on a worker thread. The worker runs up to four ffmpeg passes in
 * order: a transcode into a temp folder, a retry of that transcode without deinterlacing on
 * failure, a video-only copy into the library, and an audio extraction to mp3. On success it hands
 * the result to the project library on the UI thread. ffmpeg's stderr lines are marshalled to the
 * UI thread, where they drive the progress bar, the remaining-time label and the console text,
 * keyed on the shared static step field. Cancelling sets a flag the worker reads between passes,
 * kills the running processes and removes partial outputs.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.IO;
using System.Diagnostics;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Media;
using System.Windows.Media.Effects;
using TopToolbarNS;
using System.Windows.Media.Imaging;
using projectLibraryNS;
using System.Windows.Media.Animation;
using Microsoft.Win32;

namespace videoAnalysis
{
    /// <summary>
    /// Interaction logic for FFMPEGDVDConverter.xaml
    /// </summary>
    public partial class FFMPEGDVDConverter : Window
    {
        /// <summary>
        /// Disc volume label, used as the video's display name when the finished file is added to
        /// the library, where it is cut to 30 characters.
        /// </summary>
        private string m_VideoName;
        /// <summary>
        /// Generated output file name (DVD_, the sanitized label, _NN and the configured format
        /// suffix). It is shared by the temp transcode and the library copy, and the mp3 name is
        /// derived from it by replacing everything after its last dot.
        /// </summary>
        private string m_VideoFileName;
        /// <summary>
        /// Process of the ffmpeg pass now running. Every FFMPEGCall replaces it, and the output
        /// parser and the cancel button read it on the UI thread. In the first pass it is the
        /// cmd.exe shell; in later passes it is ffmpeg itself.
        /// </summary>
        private Process ffmpegProcessHandler;
        
        //some globals

        public static double videoDuration = 0;
        /// <summary>
        /// Phase of the worker: -1 before any run, 0 during the piped transcode and its retry, 1
        /// during the video copy, 2 during audio extraction. setErrorConsoleText reads it to choose
        /// how to parse and trim output; being static, it is shared by every instance of this
        /// window.
        /// </summary>
        public static int step = -1;
        /// <summary>
        /// Start time of the transcode process. It is refreshed on each progress line in phase 0
        /// and kept through phase 1, so the elapsed time used for the estimate spans both phases.
        /// </summary>
        public static DateTime FFMPEGprocessStartTime = new DateTime();

        /// <summary>
        /// Lets the worker thread read the quality combo box through Dispatcher.Invoke.
        /// </summary>
        public delegate int getSelectedIndexDelegate();
        private delegate void setErrorConsoleTextDelegate(string text);

        /// <summary>
        /// Green glow shared by the hovered start button and the selected drive tile.
        /// </summary>
        private DropShadowEffect og = new DropShadowEffect();

        /// <summary>
        /// Set when ffmpeg reports a deinterlacing failure and its process is killed; it makes
        /// DVDEncoding retry the transcode without -deinterlace.
        /// </summary>
        private Boolean deinterlacingfailed = false;
        /// <summary>
        /// Set by the cancel button or when ffmpeg cannot be started. The worker checks it to skip
        /// further passes, and ShowDialog returns its negation.
        /// </summary>
        private Boolean userCanceled = false;
        /// <summary>
        /// Blocks a second start while an import runs; cleared whenever the drive list is rebuilt.
        /// </summary>
        private bool isEncodingDVD = false;

        /// <summary>
        /// Byte total of the VOB files fed to ffmpeg, used to estimate the duration from the source
        /// bitrate when the Duration line cannot be parsed.
        /// </summary>
        private long totalVOBSize = 0;

        public FFMPEGDVDConverter()
        {
            InitializeComponent();

            LinearGradientBrush brush = new LinearGradientBrush();

            brush.StartPoint = new Point(0, 0);
            brush.EndPoint = new Point(0, 1);
            // The stops at 0.5 and 0.5001 make a hard edge halfway down, so the background is
            // two-tone rather than a smooth fade.
            brush.GradientStops.Add(new GradientStop(Color.FromRgb(255, 255, 255), 0));
            brush.GradientStops.Add(new GradientStop(Color.FromRgb(239, 239, 239), 0.5));
            brush.GradientStops.Add(new GradientStop(Color.FromRgb(227, 227, 227), 0.5001));
            brush.GradientStops.Add(new GradientStop(Color.FromRgb(236, 236, 236), 1));
            this.Background = brush;

            Title = MultiLanguage.getInstance().getText(138);
            lblConversionStatus.Content = MultiLanguage.getInstance().getText(57);
            lblEstimatedEndTime.Content = MultiLanguage.getInstance().getText(58);

            og.ShadowDepth = 0;
            og.Color = Color.FromRgb(156, 188, 3);
            og.BlurRadius = 10;

            wdFFMPEGDVDConverter.BorderBrush = new SolidColorBrush(Color.FromArgb(221, 156, 188, 3));
            wdFFMPEGDVDConverter.BorderThickness = new Thickness(2);

            btnCancelFFMPEGConversion.Content = MultiLanguage.getInstance().getText(47);
            expFFMPEGConsole.Header = MultiLanguage.getInstance().getText(48);

            ListOpticalDrives(); 
            lblQuality.Content = MultiLanguage.getInstance().getText(101);
            cbbDVDQuality.Items.Add(MultiLanguage.getInstance().getText(60));
            cbbDVDQuality.Items.Add(MultiLanguage.getInstance().getText(61));
            cbbDVDQuality.Items.Add(MultiLanguage.getInstance().getText(62));
            // Restores the preset chosen in the last run; DVDEncoding writes the index back when
            // it finishes.
            cbbDVDQuality.SelectedIndex = VideoSettings.stDVDQualityIndex;
            btnStartDVDEncode.Content = MultiLanguage.getInstance().getText(63);

        }

        /// <summary>
        /// Hides Window.ShowDialog to return a plain bool. It is false only if userCanceled was
        /// set, by the cancel button or a failed ffmpeg start; a failed encode without cancellation
        /// still returns true.
        /// </summary>
        public bool ShowDialog()
        {
            base.ShowDialog();
            return !userCanceled;
        }

        #region Window Controls Events

        /// <summary>
        /// Rebuilds the drive tiles from scratch, with one button per ready CD-ROM drive, so drives
        /// without a disc are left out. When none qualify, it adds a message and a refresh button
        /// instead.
        /// </summary>
        private void ListOpticalDrives()
        {
            isEncodingDVD = false;

            stkDVDUnits.Children.Clear();
            DriveInfo[] allDrives = DriveInfo.GetDrives();

            foreach (DriveInfo d in allDrives)
            {
                if (d.IsReady == true && d.DriveType == DriveType.CDRom)
                {
                    Canvas cvOpticalDriveItem = new Canvas();
                    cvOpticalDriveItem.Width = 70;

                    Button btnOpticalDrive = new Button();

                    Canvas cvOpticalDrive = new Canvas();

                    BitmapImage oBitmap = new BitmapImage(new Uri("pack://application:,,,/VideoAnalysis;component/res/cd.png"));
                    Image oImageForExportButton = new Image();
                    TextBlock tbLabel = new TextBlock();
                    tbLabel.Width = 63;
                    tbLabel.FontSize = 10;
                    // The leading spaces shift the short drive name over within the 63-pixel
                    // label, above the volume label.
                    tbLabel.Text = "        " + d.Name + '\n' + d.VolumeLabel;
                    tbLabel.FontFamily = TopToolbar.getInstance().txtVideoTitle.FontFamily;
                    oImageForExportButton.Source = oBitmap;
                    oImageForExportButton.Width = 40;
                    oImageForExportButton.Height = 40;
                    cvOpticalDrive.Width = 50;
                    cvOpticalDrive.Height = 70;
                    cvOpticalDrive.Children.Add(oImageForExportButton);
                    Canvas.SetLeft(oImageForExportButton, 5);
                    cvOpticalDrive.Children.Add(tbLabel);
                    Canvas.SetTop(tbLabel, 45);

                    btnOpticalDrive.Content = cvOpticalDrive;

                    btnOpticalDrive.Click += new RoutedEventHandler(btnOpticalDrive_Click);
                    // CopyVOBsFromDVD splits this name;label tag on ';', taking the root path such
                    // as D:\ first and the volume label second.
                    btnOpticalDrive.Tag = d.Name + ';' + d.VolumeLabel;
                    cvOpticalDriveItem.Children.Add(btnOpticalDrive);
                    Canvas.SetLeft(btnOpticalDrive, 10);

                    stkDVDUnits.Children.Add(cvOpticalDriveItem);
                }
            }

            if (stkDVDUnits.Children.Count == 0)
            {

                Label lblNoOpticalDrive = new Label();
                lblNoOpticalDrive.Content = MultiLanguage.getInstance().getText(49);
                lblNoOpticalDrive.FontFamily = TopToolbar.getInstance().txtVideoTitle.FontFamily;
                stkDVDUnits.Children.Add(lblNoOpticalDrive);

                Button btnRefresh = new Button();
                btnRefresh.Content = MultiLanguage.getInstance().getText(50);
                btnRefresh.Click += new RoutedEventHandler(btnRefresh_Click);
                btnRefresh.Height = 30;
                btnRefresh.Width = 120;
                stkDVDUnits.Children.Add(btnRefresh);
            }

        }

        private void btnRefresh_Click(object sender, RoutedEventArgs e)
        {
            ListOpticalDrives();
        }

        private void btnOpticalDrive_Click(object sender, RoutedEventArgs e)
        {
            // The cast to Canvas holds because drive tiles are the only children whenever a drive
            // button exists; the no-drive label and refresh button are added only when the list is
            // empty.
            foreach (Canvas i in stkDVDUnits.Children)
            {
                i.IsEnabled = false;
                i.Opacity = 0.5;
            }

            ((Canvas)((Button)sender).Parent).IsEnabled = true;
            ((Canvas)((Button)sender).Parent).Opacity = 1;
            ((Canvas)((Button)sender).Parent).Effect = og;

            // The quality controls and start button appear only after a drive is chosen, and the
            // chosen drive's tag moves to the start button for btnStartDVDEncode_Click.
            lblQuality.Visibility = Visibility.Visible;
            cbbDVDQuality.Visibility = Visibility.Visible;
            btnStartDVDEncode.Visibility = Visibility.Visible;
            btnStartDVDEncode.Tag = ((Button)sender).Tag.ToString();
        }

        /// <summary>
        /// Runs on the UI thread. It picks an unused output name, collects the disc's title VOBs
        /// into one cmd type command and starts DVDEncoding with it on a new thread. It shows an
        /// error if VIDEO_TS is missing or holds no matching VOBs.
        /// </summary>
        private void CopyVOBsFromDVD(string tag)
        {
            GoogleAnalyticsHelper.LogEvent("DVDImport", MainWindow.userID, MultiLanguage.isChinese());

            string[] tagParts = tag.Split(';');
            string dvdPath = tagParts[0];
            totalVOBSize = 0;
            m_VideoName = tagParts[1];
            // Every character other than a letter, digit, underscore or hyphen becomes an
            // underscore, e.g. "My Movie!" becomes "My_Movie_".
            string fileLabel = Regex.Replace(tagParts[1], @"[^\w\-]", "_");
            int returnVal = 0;
            // Tries the suffixes 01, 02 and so on until no file of that name exists in the library
            // folder; "My_Movie_" first yields DVD_My_Movie__01 plus the format suffix. Only the
            // library folder is checked, not temp.
            do
            {
                returnVal = returnVal + 1;
            } while (File.Exists(MainWindow.libraryPath + "DVD_" + fileLabel + '_' + returnVal.ToString("D2")  + VideoSettings.videoConversionFormat));

            m_VideoFileName = "DVD_" + fileLabel + '_' + returnVal.ToString("D2") + VideoSettings.videoConversionFormat;

            // Encoding DVD, aspect ratioed content
            if (Directory.Exists(dvdPath + "VIDEO_TS"))
            {
                DirectoryInfo dvdDirectory = new DirectoryInfo(dvdPath + "VIDEO_TS");
                FileInfo[] dvdVOBs = dvdDirectory.GetFiles("*.VOB");

                string cmd = "type ";
                foreach (FileInfo i in dvdVOBs)
                {
                    // Keeps title-set VOBs and skips the _0 files, which in the DVD-Video layout
                    // hold title-set menus. Names must contain only word characters, hyphens and
                    // dots, because they go unquoted into the cmd line.
                    if (i.Name.Contains("VTS") && !i.Name.Contains("_0.VOB") && Regex.IsMatch(i.Name, @"^[\w\-\.]+$"))
                    {
                        // type writes the listed files back to back to stdout, in the order
                        // GetFiles returned them, and DVDEncoding pipes that stream into ffmpeg's
                        // stdin.
                        cmd += dvdPath + @"VIDEO_TS\" + i.Name + ' ';
                        totalVOBSize += i.Length;
                    }
                }

                if (totalVOBSize > 0)
                {
                    // Encoding runs off the UI thread so progress updates can be dispatched back
                    // while ffmpeg works.
                    Thread dvdEncodeThread = new Thread(DVDEncoding);
                    dvdEncodeThread.Start(cmd);
                    stkConversionStatus.Visibility = Visibility.Visible;
                }
                else
                {
                    MessageBox.Show(MultiLanguage.getInstance().getText(51) + dvdPath);
                }
            }
            else
            {
                MessageBox.Show(MultiLanguage.getInstance().getText(51) + dvdPath);
                // Rebuilding the list also clears isEncodingDVD, so another drive can be chosen.
                ListOpticalDrives();
            }
        }

        /// <summary>
        /// Worker-thread body. It transcodes the piped VOB stream into temp, retries without
        /// deinterlacing on failure, copies only the video stream into the library and then
        /// extracts the audio to mp3. Afterwards it deletes the temp file and reports the outcome
        /// on the UI thread.
        /// </summary>
        private void DVDEncoding(object cmd)
        {
            string command = (string)cmd;

            int ffmpegReturn = -1;

            // Defaults to the application's base directory, so ffmpeg.exe is looked up next to the
            // executable. Paths are joined by plain concatenation, so the directory has to end
            // with a separator.
            if (MainWindow.FFMPEGDir == null)
            {
                MainWindow.FFMPEGDir = System.AppDomain.CurrentDomain.BaseDirectory;
            }
            ProcessStartInfo psi = new ProcessStartInfo("cmd.exe");
            // The combo box belongs to the UI thread, so its index is read synchronously through
            // the dispatcher.
            int selectedItemIndex = (int)this.Dispatcher.Invoke(new getSelectedIndexDelegate(getcbbDVDQuality));
            // -1 means the combo box does not hold exactly three presets (see getcbbDVDQuality),
            // so built-in ffmpeg options are used instead of a stored preset.
            if (selectedItemIndex == -1)
            {
                // cmd /c runs type followed by a pipe into ffmpeg -i -, so ffmpeg reads the joined
                // VOBs from stdin and writes into the temp folder; -y overwrites a leftover temp
                // file.
                psi.Arguments = "/c " + '"' + command + "| " + '"' + MainWindow.FFMPEGDir + @"ffmpeg.exe"" -i - -deinterlace -vcodec msmpeg4v2 -g 6 -qmin 3 -qmax 8 -acodec ac3 -ac 2 -ab 128k -ar 44100 -y " + '"' + MainWindow.libraryPath + @"\temp\" + m_VideoFileName + '"';
            }
            else
            {
                // The preset string is inserted with no separator, so it has to supply its own
                // spacing and output flags.
                psi.Arguments = "/c " + '"' + command + "| " + '"' + MainWindow.FFMPEGDir + @"ffmpeg.exe"" -i - -deinterlace" + VideoSettings.stDVDQuality[selectedItemIndex] + '"' + MainWindow.libraryPath + @"\temp\" + m_VideoFileName + '"' + '"';
            }

            // Phase 0 turns on Duration parsing and the first progress mapping in
            // setErrorConsoleText.
            step = 0;

            deinterlacingfailed = false;
            ffmpegReturn = FFMPEGCall(psi);

            // turn off deinterlace if embedded VOBs in DVD are not supported
            if (!userCanceled && (ffmpegReturn > 0 || deinterlacingfailed))
            {
                if (selectedItemIndex == -1)
                {
                    psi.Arguments = "/c " + '"' + command + "| " + '"' + MainWindow.FFMPEGDir + @"ffmpeg.exe"" -i - -vcodec msmpeg4v2 -g 6 -qmin 3 -qmax 8 -acodec ac3 -ac 2 -ab 128k -ar 44100 -y " + '"' + MainWindow.libraryPath + @"\temp\" + m_VideoFileName + '"';
                }
                else
                {
                    psi.Arguments = "/c " + '"' + command + "| " + '"' + MainWindow.FFMPEGDir + @"ffmpeg.exe"" -i -" + VideoSettings.stDVDQuality[selectedItemIndex] + '"' + MainWindow.libraryPath + @"\temp\" + m_VideoFileName + '"' + '"';
                }

                ffmpegReturn = FFMPEGCall(psi);
            }
            // Phase 1 is set before the video-copy pass so its progress lines map onto the upper
            // part of the bar.
            step = 1;
            if (!userCanceled && ffmpegReturn == 0)
            {
                // Later passes start ffmpeg directly instead of through cmd, so
                // ffmpegProcessHandler is ffmpeg itself and Kill stops it.
                psi = new ProcessStartInfo('"' + @MainWindow.FFMPEGDir + @"ffmpeg.exe""");
                // -vcodec copy -an copies the video stream without re-encoding and drops the
                // audio, writing the final video into the library folder.
                psi.Arguments = "-i " + '"' + MainWindow.libraryPath + @"\temp\" + m_VideoFileName + '"' + @" -vcodec copy -an -y " + '"' + MainWindow.libraryPath + m_VideoFileName + '"';
                
                ffmpegReturn = FFMPEGCall(psi);

                if (!userCanceled && ffmpegReturn == 0)
                {
                    step = 2;

                    // Reuses psi with new arguments. The mp3 takes the output name up to its last
                    // dot followed by .mp3, so DVD_X_01 with any suffix gives DVD_X_01.mp3.
                    psi.Arguments = "-i " + '"' + MainWindow.libraryPath + @"\temp\" + m_VideoFileName + '"' + VideoSettings.stFileAudioQuality[selectedItemIndex] + '"' + MainWindow.libraryPath + m_VideoFileName.Substring(0, m_VideoFileName.LastIndexOf('.')) + ".mp3" + '"';
                    ffmpegReturn = FFMPEGCall(psi);
                }

                // When the copy or audio pass fails, only the partial mp3 is removed here.
                if (ffmpegReturn != 0)
                {
                    try
                    {
                        if (File.Exists(MainWindow.libraryPath + m_VideoFileName.Substring(0, m_VideoFileName.LastIndexOf('.')) + ".mp3"))
                        {
                            File.Delete(MainWindow.libraryPath + m_VideoFileName.Substring(0, m_VideoFileName.LastIndexOf('.')) + ".mp3");
                        }
                    }
                    catch { }
                }
                // The temp transcode is removed whatever the result, once the follow-up passes
                // have run.
                try
                {
                    if (File.Exists(MainWindow.libraryPath + @"\temp\" + m_VideoFileName))
                    {
                        File.Delete(MainWindow.libraryPath + @"\temp\" + m_VideoFileName);
                    }
                }
                catch { }

                // UI objects and Close must be used on the dispatcher thread. On success
                // AfterEncoding adds the file to the library; otherwise a warning is shown unless
                // the user cancelled.
                this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, (System.Windows.Threading.DispatcherOperationCallback)delegate
                {
                    if (!userCanceled && ffmpegReturn == 0)
                    {
                        AfterEncoding();
                    }
                    else
                    {
                        if (!userCanceled)
                        {
                            MessageBox.Show(MultiLanguage.getInstance().getText(75), "SolneVan", MessageBoxButton.OK, MessageBoxImage.Warning);
                        }
                        Close();
                    }
                    return null;
                }, null);

            }
            else if (userCanceled)
            {
                // Reached when the transcode was cancelled or ffmpeg could not start. The window
                // is closed first, then this worker thread removes the temp file.
                this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, (System.Windows.Threading.DispatcherOperationCallback)delegate
                {
                    Close();
                    return null;
                }, null);

                try
                {
                    if (File.Exists(MainWindow.libraryPath + @"\temp\" + m_VideoFileName))
                    {
                        File.Delete(MainWindow.libraryPath + @"\temp\" + m_VideoFileName);
                    }
                }
                catch { }
            }
            else
            {
                // The transcode failed without a cancel: the worker warns, removes the temp file
                // and closes the window.
                this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, (System.Windows.Threading.DispatcherOperationCallback)delegate
                {
                    MessageBox.Show(MultiLanguage.getInstance().getText(75), "SolneVan", MessageBoxButton.OK, MessageBoxImage.Warning);
                    try
                    {
                        if (File.Exists(MainWindow.libraryPath + @"\temp\" + m_VideoFileName))
                        {
                            File.Delete(MainWindow.libraryPath + @"\temp\" + m_VideoFileName);
                        }
                    }
                    catch { }
                    Close();
                    return null;
                }, null);
            }

            // Runs on every outcome, including a cancel, so the chosen preset index (or -1)
            // becomes the default next time.
            VideoSettings.stDVDQualityIndex = selectedItemIndex;
            VideoSettings.saveSettings();
        }

        /// <summary>
        /// Starts one process with stderr redirected and read asynchronously into
        /// p_ErrorDataReceived, then blocks the calling worker thread until it exits and returns
        /// its exit code. If the process cannot start, it closes the window and returns -1.
        /// </summary>
        private int FFMPEGCall(ProcessStartInfo psi)
        {

            psi.CreateNoWindow = true;
            psi.UseShellExecute = false;
            // ffmpeg writes its banner, Duration line and progress to stderr, which is the output
            // the parser below consumes.
            psi.RedirectStandardError = true;

            ffmpegProcessHandler = new Process();
            ffmpegProcessHandler.StartInfo = psi;

            ffmpegProcessHandler.ErrorDataReceived += new DataReceivedEventHandler(p_ErrorDataReceived);

            try
            {
                ffmpegProcessHandler.Start();
            }
            catch (Exception e)
            {
                MessageBox.Show("FFMPEG not found: " + e.Message);
                // Marking the run as cancelled stops DVDEncoding from retrying or running further
                // passes.
                userCanceled = true;
                this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, (System.Windows.Threading.DispatcherOperationCallback)delegate
                {
                    Close();
                    return null;
                }, null);
                return -1;
            }

            // Reading begins before the wait, so output lines arrive on another thread while
            // WaitForExit blocks here.
            ffmpegProcessHandler.BeginErrorReadLine();
            ffmpegProcessHandler.WaitForExit();
            return ffmpegProcessHandler.ExitCode;
        }


        /// <summary>
        /// Public so the worker can call it through getSelectedIndexDelegate. Any item count other
        /// than three yields -1; otherwise it returns the selected index, which is itself -1 when
        /// nothing is selected.
        /// </summary>
        public int getcbbDVDQuality()
        {
            if (cbbDVDQuality.Items.Count != 3)
            {
                return -1;
            }
            else
                return cbbDVDQuality.SelectedIndex;
        }

        /// <summary>
        /// Runs on the UI thread for each stderr line. Progress lines update the bar and the
        /// remaining-time label; in phase 0 the Duration line sets the bar maximum; a deinterlacing
        /// failure kills ffmpeg. Each line is then appended to the console, with repeated progress
        /// lines trimmed.
        /// </summary>
        private void setErrorConsoleText(string text)
        {
            if (text.Contains("time="))
            {
                try
                {
                    // Takes the text between "time=" and "bitrate=", expected as HH:MM:SS.xx at
                    // fixed positions; "00:01:23.45 " gives 1*60+23 = 83 seconds, and the fraction
                    // is dropped.
                    int pFrom = text.IndexOf("time=") + "time=".Length;
                    int pTo = text.IndexOf("bitrate=");

                    int pLength = pTo - pFrom;
                    String timeinFFMPEG = text.Substring(pFrom, pLength);

                    timeinFFMPEG.Replace('.', System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator[0]);
                    int h = int.Parse(timeinFFMPEG.Substring(0, 2));
                    int m = int.Parse(timeinFFMPEG.Substring(3, 2));
                    int s = int.Parse(timeinFFMPEG.Substring(6, 2));
                    int mili = int.Parse(timeinFFMPEG.Substring(9, 2));

                    double time = h * 3600 + m * 60 + s;

                    // With the maximum at 2.2 times the duration, phase 0 fills the bar up to the
                    // duration, about 45 percent.
                    if (step == 0)
                    {

                        FFMPEGprocessStartTime = ffmpegProcessHandler.StartTime;

                        pgConversion.Value = time;
                    }
                    else if (step == 1)
                    {
                        // Phase 1 starts at Maximum/1.1, which is twice the duration, and adds a
                        // tenth of its time. For a 3600 s video (maximum 7920), time 1800 gives
                        // 7200+180 = 7380, and the end of the pass gives 7560.
                        pgConversion.Value = time / 10 + pgConversion.Maximum / 1.1;
                    }

                    if (ffmpegProcessHandler != null && !(ffmpegProcessHandler.StartTime == null))
                    {

                        double timeUsed = DateTime.Now.Subtract(FFMPEGprocessStartTime).TotalSeconds;
                        // Remaining work over work done, multiplied by the elapsed seconds:
                        // maximum 7920, value 1980 and 600 s elapsed give 3*600 = 1800 s, shown as
                        // 0h 30m 0s.
                        double percentageBased = (pgConversion.Maximum - pgConversion.Value) / pgConversion.Value;

                        if (percentageBased > 0)
                        {
                            // The seconds are turned into ticks, 10^7 per second, so DateTime can
                            // split them into hours, minutes and seconds.
                            DateTime remainingTime = new DateTime((long)(percentageBased * timeUsed * Math.Pow(10, 7)));

                            lblRemainingTime.Content = remainingTime.Hour + "h " + remainingTime.Minute + "m " + remainingTime.Second + "s";
                            
                        }
                    }
                }
                catch
                {
                }
            }
            else if (step == 0 && text.Contains("Duration"))
            {
                try
                {
                    // Expects "Duration: 01:30:00.00, start: ..." and parses from two characters
                    // after the first colon up to ", start". The maximum becomes 2.2 times that
                    // duration, leaving room for both phase mappings.
                    videoDuration = TimeSpan.Parse(text.Substring(text.IndexOf(':') + 2, text.IndexOf(", start") - (text.IndexOf(':') + 2))).TotalSeconds;

                    pgConversion.Maximum = videoDuration * 2.2;
                }
                catch
                {
                    try
                    {
                        // Fallback when the duration text does not parse: reads the kb/s figure
                        // after "bitrate: ".
                        long sourceBitrate = long.Parse(text.Substring(text.IndexOf("bitrate: ") + 9, text.IndexOf(" kb/s") - (text.IndexOf("bitrate: ") + 9)).Replace('.', System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator[0]));
                        // Bytes converted to kilobits and divided by kb/s give seconds in integer
                        // arithmetic: 1,000,000,000 bytes is 8,000,000 kb, which at 5000 kb/s is
                        // 1600 s, giving a maximum of 3520.
                        pgConversion.Maximum = totalVOBSize * 8 / 1000 / sourceBitrate * 2.2;
                    }
                    catch { }
                }
            }
            else if (text.Contains("Deinterlacing failed"))
            {
                // The flag set here makes DVDEncoding retry without -deinterlace once FFMPEGCall
                // returns.
                if (!ffmpegProcessHandler.HasExited)
                {
                    ffmpegProcessHandler.Kill();
                    deinterlacingfailed = true;
                }
            }

            if (step == 0 || step == 1)
            {
                // Cuts the console back to its last "frame=" line, so each progress line replaces
                // the one before it instead of piling up.
                int prelude = ffmpegErrorConsole.Text.LastIndexOf("frame=");
                if (prelude != -1)
                {
                    ffmpegErrorConsole.Text = ffmpegErrorConsole.Text.Substring(0, prelude);
                }
            }
            else if (step == 2)
            {
                if (text.StartsWith("size="))
                {
                    int prelude = ffmpegErrorConsole.Text.LastIndexOf("size=");
                    // In the audio phase, a new "size=" line replaces the previous one only if
                    // that line lies in the last fifth of the text, so earlier output is not cut
                    // away.
                    if (prelude != -1 && prelude > 0.8 * ffmpegErrorConsole.Text.Length)
                    {
                        ffmpegErrorConsole.Text = ffmpegErrorConsole.Text.Substring(0, prelude);
                    }
                }
            }
            ffmpegErrorConsole.Text += text + '\n';
            
        }

        // To capture FFMPEG output error
        private void p_ErrorDataReceived(object sender, DataReceivedEventArgs e)
        {
            // A null line marks the end of the stream and an empty line carries nothing. Invoke
            // waits until the UI thread has handled the line, which keeps lines in order.
            if (!String.IsNullOrEmpty(e.Data))
            {
                this.Dispatcher.Invoke(new setErrorConsoleTextDelegate(setErrorConsoleText), e.Data);
            }
        }

        /// <summary>
        /// Runs on the UI thread while the worker is blocked in FFMPEGCall. It sets the flag, kills
        /// the running process and its child cmd shells, waits, deletes the library outputs and
        /// closes the window; the temp file is left to the worker's cancel path.
        /// </summary>
        private void btnCancelFFMPEGConversion_Click(object sender, RoutedEventArgs e)
        {
            userCanceled = true;
            if (ffmpegProcessHandler != null)
            {
                if (!ffmpegProcessHandler.HasExited)
                {
                    // kill the cmd.exe of ffmpeg
                    Process[] allCMD = Process.GetProcessesByName("cmd");
                    foreach (Process processCMD in allCMD)
                    {
                        // Kills the cmd processes started by this handle's process, because the
                        // "type" pipeline's children are not tracked directly. Processes that
                        // cannot be queried are skipped.
                        try
                        {
                            // A shell is killed only if it is another process whose parent id is
                            // the tracked process and which started after it. The start-time check
                            // leaves out processes that only look like children because the parent
                            // id was reused.
                            if (processCMD.Id != ffmpegProcessHandler.Id && ExportVideo.getParentProcessId(processCMD) == ffmpegProcessHandler.Id && processCMD.StartTime.CompareTo(ffmpegProcessHandler.StartTime) > 0)
                            {
                                processCMD.Kill();
                            }
                        }
                        catch (Exception) { }
                    }
                    // kill ffmpeg process
                    ffmpegProcessHandler.Kill();
                }
                // wait for cmd and ffmpeg to release file lock
                Thread.Sleep(3000);
                // After the three-second sleep, which blocks the UI thread, partial outputs in the
                // library are removed, and failures are logged rather than shown.
                try
                {
                    if (File.Exists(MainWindow.libraryPath + m_VideoFileName))
                    {
                        File.Delete(MainWindow.libraryPath + m_VideoFileName);
                    }
                }
                catch (Exception error)
                {
                    MainWindow.Log("User canceled conversion and file " + MainWindow.libraryPath + m_VideoFileName + " could not be deleted: " + error.Message);
                }
                try
                {
                    if (File.Exists(MainWindow.libraryPath + m_VideoFileName.Substring(0, m_VideoFileName.LastIndexOf('.')) + ".mp3"))
                    {
                        File.Delete(MainWindow.libraryPath + m_VideoFileName.Substring(0, m_VideoFileName.LastIndexOf('.')) + ".mp3");
                    }
                }
                catch (Exception error)
                {
                    MainWindow.Log("User canceled conversion and file " + MainWindow.libraryPath + m_VideoFileName.Substring(0, m_VideoFileName.LastIndexOf('.')) + " could not be deleted: " + error.Message);
                }
            }

            Close();
        }

        /// <summary>
        /// Runs on the UI thread after a successful encode. It disables the library's open buttons
        /// and adds the video on a new STA thread registered in MainWindow.videoAnalysisThreads. It
        /// passes a ';'-joined string of name, library path, file name, date and duration in
        /// seconds.
        /// </summary>
        private void AfterEncoding()
        {
            string createDate = DateTime.Now.ToShortDateString();
            // Disable buttons
            Library.getInstance().btnOpenNew.IsEnabled = false;
            Library.getInstance().btnOpenNew.Opacity = 0.5;

            Library.getInstance().btnOpenDVD.IsEnabled = false;
            Library.getInstance().btnOpenDVD.Opacity = 0.5;

            // Add video to library
            Thread LibraryAddThread = new Thread(new ParameterizedThreadStart(ProjectLibrary.getInstance().addVideoToLibraryThread));
            MainWindow.videoAnalysisThreads.Add(LibraryAddThread);
            LibraryAddThread.SetApartmentState(ApartmentState.STA);
            // The name is cut to 30 characters, so a 40-character label keeps only its first 30.
            if (m_VideoName.Length > 30)
            {
                m_VideoName = m_VideoName.Remove(30);
            }
            // Convert.ToInt16 rounds the duration to whole seconds.
            LibraryAddThread.Start(m_VideoName + ';' + MainWindow.libraryPath + ';' + m_VideoFileName + ';' + createDate + ';' + Convert.ToInt16(videoDuration));
            Close();
        }
        #endregion

        #region Some Button Effects

        private void btnStartEncode_MouseEnter(object sender, MouseEventArgs e)
        {
            ((Button)sender).Effect = og;
        }

        private void btnStartEncode_MouseLeave(object sender, MouseEventArgs e)
        {
            ((Button)sender).Effect = null;
        }

        #endregion

        private void btnStartDVDEncode_Click(object sender, RoutedEventArgs e)
        {
            // Ignores repeated clicks while an import is under way.
            if (!isEncodingDVD)
            {
                // Collapsed-console size; the expander handlers switch between this and the
                // expanded 583/550.
                wdFFMPEGDVDConverter.Height = 333;
                cvDVDImportingInfo.Height = 300;

                btnStartDVDEncode.IsEnabled = false;
                cbbDVDQuality.IsEnabled = false;
                isEncodingDVD = true;
                // The tag is the drive's name;label pair, copied here by btnOpticalDrive_Click.
                CopyVOBsFromDVD(((Button)sender).Tag.ToString());
            }
        }

        private void expFFMPEGConsole_Expanded(object sender, RoutedEventArgs e)
        {
            wdFFMPEGDVDConverter.Height = 583;
            cvDVDImportingInfo.Height = 550;
        }

        private void expFFMPEGConsole_Collapsed(object sender, RoutedEventArgs e)
        {
            wdFFMPEGDVDConverter.Height = 333;
            cvDVDImportingInfo.Height = 300;
        }

        private void Grid_Loaded(object sender, RoutedEventArgs e)
        {
            // Windown top
            wdFFMPEGDVDConverter.Top = Math.Max(0, (SystemParameters.PrimaryScreenHeight - 583) / 2);

            lblTitle.Content = MultiLanguage.getInstance().getText(151);
        }

        private void cvImportFromDVDInfoTitle_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Lets the title area drag the window.
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                DragMove();
            }
        }

    }
}
