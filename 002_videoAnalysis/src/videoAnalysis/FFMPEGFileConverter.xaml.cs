using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using Microsoft.Win32;
using projectLibraryNS;

namespace videoAnalysis
{
    /// <summary>
    /// Imports the file chosen in the library into the library folder as videoFile. A file already
    /// in the conversion format is copied by Library.CopyFile; any other is converted by ffmpeg
    /// into a silent video and, beside it, an mp3 of its sound, which the player opens together.
    /// </summary>
    public partial class FFMPEGFileConverter : Window
    {
        private string m_SourceFile;
        private string m_VideoFileName;
        private double videoDuration = 0;
        private Process ffmpegProcessHandler;
        private bool userCanceled = false;
        private bool imported = false;

        public FFMPEGFileConverter(OpenFileDialog file, string videoFile)
        {
            InitializeComponent();
            m_SourceFile = file.FileName;
            m_VideoFileName = videoFile;
            Title = MultiLanguage.getInstance().getText(78);
            lblTitle.Content = Title;
            lblConversionStatus.Content = MultiLanguage.getInstance().getText(57) + " " + file.SafeFileName;
            lblConsole.Content = MultiLanguage.getInstance().getText(48);
            btnCancelFFMPEGConversion.Content = MultiLanguage.getInstance().getText(47);
        }

        /// <summary>
        /// Hides Window.ShowDialog: true once the video has been added to the library.
        /// </summary>
        public bool ShowDialog()
        {
            base.ShowDialog();
            return imported;
        }

        private string AudioFile()
        {
            return MainWindow.libraryPath + Path.GetFileNameWithoutExtension(m_VideoFileName) + ".mp3";
        }

        private void wdFFMPEGFileConverter_Loaded(object sender, RoutedEventArgs e)
        {
            if (Path.GetExtension(m_SourceFile).Equals(VideoSettings.videoConversionFormat, StringComparison.InvariantCultureIgnoreCase))
            {
                new Thread(Library.getInstance().CopyFile).Start(m_SourceFile + ";" + MainWindow.libraryPath + m_VideoFileName);
            }
            else
            {
                new Thread(FileEncoding).Start();
            }
        }

        /// <summary>
        /// Runs on a worker thread. The video pass drops the sound (-an) and, should the current
        /// encoder options fail, is tried again with the older ones; a source without sound gets no
        /// mp3.
        /// </summary>
        private void FileEncoding()
        {
            if (MainWindow.FFMPEGDir == null)
            {
                MainWindow.FFMPEGDir = AppDomain.CurrentDomain.BaseDirectory;
            }
            int quality = VideoSettings.stFileQualityIndex;
            string input = "-i \"" + m_SourceFile + "\" ";
            string video = "\"" + MainWindow.libraryPath + m_VideoFileName + "\"";
            int ffmpegReturn = FFMPEGCall(input + "-an" + VideoSettings.stNewFileVideoQuality[quality] + video);
            if (!userCanceled && ffmpegReturn != 0)
            {
                ffmpegReturn = FFMPEGCall(input + "-an" + VideoSettings.stFileVideoQuality[quality] + video);
            }
            if (!userCanceled && ffmpegReturn == 0 && FFMPEGCall(input + VideoSettings.stFileAudioQuality[quality] + "\"" + AudioFile() + "\"") != 0)
            {
                File.Delete(AudioFile());
            }
            this.Dispatcher.Invoke(new Action(delegate
            {
                if (ffmpegReturn != 0 && !userCanceled)
                {
                    MessageBox.Show(MultiLanguage.getInstance().getText(75), "SolneVan", MessageBoxButton.OK, MessageBoxImage.Warning);
                    userCanceled = true;
                }
                AfterEncoding();
            }));
        }

        private int FFMPEGCall(string arguments)
        {
            ProcessStartInfo psi = new ProcessStartInfo(MainWindow.FFMPEGDir + "ffmpeg.exe", arguments);
            psi.CreateNoWindow = true;
            psi.UseShellExecute = false;
            psi.RedirectStandardError = true;
            ffmpegProcessHandler = new Process();
            ffmpegProcessHandler.StartInfo = psi;
            ffmpegProcessHandler.ErrorDataReceived += p_ErrorDataReceived;
            try
            {
                ffmpegProcessHandler.Start();
            }
            catch (Exception e)
            {
                MainWindow.Log("FFMPEG not found: " + e.Message);
                return -1;
            }
            ffmpegProcessHandler.BeginErrorReadLine();
            ffmpegProcessHandler.WaitForExit();
            return ffmpegProcessHandler.ExitCode;
        }

        private void p_ErrorDataReceived(object sender, DataReceivedEventArgs e)
        {
            if (!String.IsNullOrEmpty(e.Data))
            {
                this.Dispatcher.BeginInvoke(new Action<string>(setErrorConsoleText), e.Data);
            }
        }

        /// <summary>
        /// Shows each ffmpeg line and moves the bar from its "time=" against the source's
        /// "Duration: ", e.g. "Duration: 00:01:40.00, start" and "time=00:00:25.00 bitrate" give 0.25.
        /// </summary>
        private void setErrorConsoleText(string text)
        {
            TimeSpan time;
            if (text.Contains("Duration: ") && TimeSpan.TryParse(Between(text, "Duration: ", ','), CultureInfo.InvariantCulture, out time))
            {
                videoDuration = time.TotalSeconds;
            }
            else if (text.Contains("time=") && videoDuration > 0 && TimeSpan.TryParse(Between(text, "time=", ' '), CultureInfo.InvariantCulture, out time))
            {
                pgConversion.Value = time.TotalSeconds / videoDuration;
            }
            ffmpegErrorConsole.AppendText(text + "\n");
            ffmpegErrorConsole.ScrollToEnd();
        }

        private static string Between(string text, string from, char to)
        {
            int start = text.IndexOf(from) + from.Length;
            int end = text.IndexOf(to, start);
            return end < 0 ? text.Substring(start) : text.Substring(start, end - start);
        }

        private void btnCancelFFMPEGConversion_Click(object sender, RoutedEventArgs e)
        {
            userCanceled = true;
            btnCancelFFMPEGConversion.IsEnabled = false;
            if (ffmpegProcessHandler != null && !ffmpegProcessHandler.HasExited)
            {
                ffmpegProcessHandler.Kill();
            }
        }

        /// <summary>
        /// Runs on the UI thread once the copy or the conversion has ended. A cancelled or failed
        /// import leaves no file behind; a finished one goes to the library, as the DVD converter
        /// adds its video: "name;folder;file;date;seconds" on an STA thread.
        /// </summary>
        public void AfterEncoding()
        {
            if (userCanceled || !File.Exists(MainWindow.libraryPath + m_VideoFileName))
            {
                File.Delete(MainWindow.libraryPath + m_VideoFileName);
                File.Delete(AudioFile());
                Close();
                return;
            }
            imported = true;
            Library.getInstance().btnOpenNew.IsEnabled = false;
            Library.getInstance().btnOpenNew.Opacity = 0.5;
            Library.getInstance().btnOpenDVD.IsEnabled = false;
            Library.getInstance().btnOpenDVD.Opacity = 0.5;
            string videoName = Path.GetFileNameWithoutExtension(m_VideoFileName);
            Thread libraryAddThread = new Thread(new ParameterizedThreadStart(ProjectLibrary.getInstance().addVideoToLibraryThread));
            libraryAddThread.SetApartmentState(ApartmentState.STA);
            MainWindow.videoAnalysisThreads.Add(libraryAddThread);
            libraryAddThread.Start((videoName.Length > 30 ? videoName.Remove(30) : videoName) + ';' + MainWindow.libraryPath + ';' + m_VideoFileName + ';' + DateTime.Now.ToShortDateString() + ';' + Convert.ToInt16(videoDuration));
            Close();
        }

        private void lblTitle_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                DragMove();
            }
        }
    }
}
