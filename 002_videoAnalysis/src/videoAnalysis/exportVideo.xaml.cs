/*
 * Exports the current playlist to one video file by running the external ffmpeg executable from a
 * background STA thread that starts when the window loads. For each playlist item the worker cuts
 * and scales the source segment, can prepend a rendered chapter-title clip, and can overlay ink
 * and text images and insert still frames at pause points. The pieces go into a fresh
 * temp\Export_NN folder and are then joined into destFullPath. The running process is kept in a
 * shared field so the cancel paths can kill it, and its stderr drives the progress bars and
 * console.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Windows.Ink;
using videoThumbnailNS;
using System.Diagnostics;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using TopToolbarNS;
using videoStageNS;
using SidebarPlaylistNS;
using Microsoft.Win32;
using projectLibraryNS;
using System.Windows.Threading;
using System.Runtime.InteropServices;

namespace videoAnalysis
{
    public partial class ExportVideo : Window
    {
        #region VariableDecl
        /// <summary>
        /// The ffmpeg (or cmd) process currently being run. FFMPEGCall and the two probe steps
        /// replace it, and the callers dispose it and set it back to null after each run. The
        /// cancel handlers and the end of ExportAVI read it to find a process that is still running
        /// and kill it.
        /// </summary>
        Process ffmpegProcessHandler;

        /// <summary>
        /// Nothing in this class assigns resW and resH, so they must hold the target frame size
        /// before the window loads. calculateVideoBounds, addTransition, getScaleParameters and
        /// exportTextListImages all read them.
        /// </summary>
        public int resW, resH;// Resolution of result video
       /// <summary>
       /// calculateVideoBounds overwrites these with the source size scaled to fit inside
       /// resW×resH. So after the first item they hold the scaled size, which getScaleParameters
       /// passes to ffmpeg's scale filter and exportInkImages uses to size the ink PNGs.
       /// </summary>
       public int videoWidth, videoHeight;// Resolution of source video
        /// <summary>
        /// padTop and padLeft centre the scaled video inside the output frame and go to ffmpeg's
        /// pad filter. A nonzero value also tells the ink and text exporters to pad their PNGs the
        /// same way.
        /// </summary>
        private int padTop, padBottom, padLeft, padRight;
        private System.Windows.Media.Effects.DropShadowEffect og = new System.Windows.Media.Effects.DropShadowEffect();
        /// <summary>
        /// Set by the cancel button, by cancelAction, and when ffmpeg cannot be started. ShowDialog
        /// returns its negation, the conversion methods report failure while it is set, and
        /// ExportAVI skips the final join when it is true.
        /// </summary>
        private bool userCanceled = false;
        /// <summary>
        /// Step counter for the overall bar. Each playlist item adds two steps, and the join and
        /// the finish add one each, so the maximum is items×2+2. pgConversion_ValueChanged adds the
        /// per-step fraction to currentStep-1.
        /// </summary>
        private int currentStep = 0;
        /// <summary>
        /// 0 while the playlist items are converted and 1 during the final join.
        /// setErrorConsoleText reads it to choose between adding each item's duration to
        /// resultLength and using that sum as the progress maximum.
        /// </summary>
        private int stage = 0;
        /// <summary>
        /// Running sum of the per-item progress maxima in seconds. It becomes the pgConversion
        /// maximum once stage is 1, so the join's time= values are measured against the whole
        /// output length.
        /// </summary>
        private double resultLength = 0;
        /// <summary>
        /// Length of the current bookmark segment in whole seconds, or -1 when the whole video is
        /// exported. setErrorConsoleText uses it when the progress maximum is still the 0.1
        /// placeholder.
        /// </summary>
        private int itemDuration = 0;
        /// <summary>
        /// Full path of the output file. The header shows the part after the last backslash, and
        /// both cancel paths delete the file.
        /// </summary>
        public string destFullPath = "";
        /// <summary>
        /// When true, mergeImagesIntoVideo splits each ink-merged segment and inserts a still clip
        /// at every pause stroke or text.
        /// </summary>
        public bool pauseVideo;
        /// <summary>
        /// When true, items whose thumbnail has strokes or text boxes are exported with those
        /// drawings overlaid.
        /// </summary>
        public bool inkHistory;
        /// <summary>
        /// Selects the MP4 pipeline (AAC audio, concat demuxer through files.txt) instead of the
        /// MPEG-2/AC-3 pipeline, whose parts are joined by piping them through cmd's type.
        /// </summary>
        public bool useNewExport;

        #endregion

        #region Init

        /// <summary>
        /// Used to run getThumbnail on the UI thread from the export thread, because the thumbnails
        /// are children of a WPF panel.
        /// </summary>
        public delegate videoThumbnail getThumbnailDelegate(int ID);
        /// <summary>
        /// Builds the window's look and localised texts only. No export work starts here; that
        /// waits for gdExportVideo_Loaded.
        /// </summary>
        public ExportVideo()
        {
            InitializeComponent();

            System.Windows.Media.LinearGradientBrush bgBrush = new System.Windows.Media.LinearGradientBrush();
            bgBrush.StartPoint = new Point(0, 0);
            bgBrush.EndPoint = new Point(0, 1);
            bgBrush.GradientStops.Add(new GradientStop(Color.FromRgb(255, 255, 255), 0.0));
            bgBrush.GradientStops.Add(new GradientStop(Color.FromRgb(239, 239, 239), 0.5));
            // A gap of 0.0001 between two different colours gives a hard edge halfway down instead
            // of a smooth blend.
            bgBrush.GradientStops.Add(new GradientStop(Color.FromRgb(227, 227, 227), 0.5001));
            bgBrush.GradientStops.Add(new GradientStop(Color.FromRgb(236, 236, 236), 1.0));
            this.Background = bgBrush;

            this.Title = MultiLanguage.getInstance().getText(137);
            lblConversionStatus.Content = MultiLanguage.getInstance().getText(57);
            lblEstimatedEndTime.Content = MultiLanguage.getInstance().getText(58);

            og.ShadowDepth = 0;
            og.Color = Color.FromRgb(156, 188, 3);
            og.BlurRadius = 10;

            this.wdExportVideo.BorderBrush = new SolidColorBrush(Color.FromArgb(221, 156, 188, 3));
            this.wdExportVideo.BorderThickness = new Thickness(2);

            lblTitle.Content = MultiLanguage.getInstance().getText(134);

            btnCancelDVDExport.Content = MultiLanguage.getInstance().getText(47);
            expFFMPEGConsole.Header = MultiLanguage.getInstance().getText(48);
        }

        /// <summary>
        /// Blocks until the window closes, either from the worker's final Close or from a cancel.
        /// It returns true unless userCanceled was set by a cancel or by ffmpeg failing to start.
        /// </summary>
        public bool ShowDialog()
        {
            base.ShowDialog();
            return !userCanceled;
        }

        #endregion

        #region FFMPEG_ExportVideo



        /// <summary>
        /// ID is a child index in the project library panel, cast straight to videoThumbnail. This
        /// must run on the UI thread, so the worker calls it through Dispatcher.Invoke.
        /// </summary>
        private videoThumbnail getThumbnail(int ID)
        {
            return (videoThumbnail)ProjectLibrary.getInstance().stkpanelProjectLibrary.Children[ID];
        }

        /// <summary>
        /// Worker-thread body of the export. It creates a new temp folder, converts every playlist
        /// item into one or more part files, and records each part both in typeCommand (MPEG mode)
        /// and in concatfiles (MP4 mode). It then runs the join into destFullPath, retries once
        /// without deinterlacing on failure, saves the project, kills any leftover process, waits,
        /// deletes the temp folder and closes the window. All UI access goes through
        /// Dispatcher.Invoke.
        /// </summary>
        private void ExportAVI()
        {
            string concatfiles = "";
            currentStep = 0;
            int err = -1;

            // Finds the first unused two-digit index. For example, with Export_00 and Export_01
            // present, i ends at 2 and Export_02 is created. Past 99 the D2 format just prints
            // more digits.
            int i = -1;
            do
            {
                i++;
            }
            while (Directory.Exists(MainWindow.libraryPath + "temp\\Export_" + i.ToString("D2")));

            Directory.CreateDirectory(MainWindow.libraryPath + "temp\\Export_" + (i).ToString("D2"));
            string tempFolder = MainWindow.libraryPath + "temp\\Export_" + (i).ToString("D2") + "\\";

            Playlist playlist = SidebarPlaylist.getInstance().playlist;

            // The worker thread cannot touch the labels directly, so every UI update is posted
            // synchronously to the dispatcher. With 3 items the step label shows a total of 3×2+2
            // = 8.
            this.Dispatcher.Invoke(DispatcherPriority.Normal,
                new DispatcherOperationCallback(delegate
                {
                    this.lblStepsStatus.Content = MultiLanguage.getInstance().getText(133) + currentStep.ToString() + " de " + (playlist.playlistItems.Count * 2 + 2).ToString();
                    this.pgbSteps.Maximum = (playlist.playlistItems.Count * 2 + 2);
                    return null;
                }), null
            );

            // In MPEG mode this grows into "type a b c …", whose concatenated output is piped into
            // ffmpeg's stdin for the join. Program-stream parts can be joined that way.
            string typeCommand = "type ";
            // Reuses i, which still holds the temp folder index. From here on it is the playlist
            // position, and it is also captured by the dispatcher delegates.
            for (i = 0; i < playlist.playlistItems.Count; i++)
            {               

                string text = "";

                string strBookmarkComment = "";
                Playlist.playlistItem playlistItem = playlist.playlistItems.ElementAt(i);

                //If the next lines are removed, a concurrency expection happens
                this.Dispatcher.Invoke(DispatcherPriority.Normal,
                    new DispatcherOperationCallback(delegate
                    {
                        this.lblConversionStatus.Content = MultiLanguage.getInstance().getText(142) + (i + 1) + MultiLanguage.getInstance().getText(143) + playlist.playlistItems.Count;
                        return null;
                    }), null
                );

                // Dispatcher.Invoke returns the delegate's result as object, so it is cast back.
                videoThumbnail thumbnail = (videoThumbnail)this.Dispatcher.Invoke(
                    new getThumbnailDelegate(getThumbnail),playlistItem.videoID);
                string sourceFullPath = MainWindow.libraryPath + thumbnail.videoFile;

                string retlocation;
                retlocation = System.IO.Path.GetFileNameWithoutExtension(sourceFullPath);
                if (useNewExport)
                    retlocation += ".mp4";
                else
                    retlocation += ".mpg";

                // The two-digit playlist position keeps part names unique even when two items
                // share one source. For example, item 3 of clip.avi in MP4 mode becomes
                // "03-clip.mp4" in the temp folder.
                string newfilename = i.ToString("D2") + "-" + retlocation;
                string retAVI = tempFolder + newfilename;

                //Video Thumbnail Title
                text = thumbnail.videoName;

                //Video Bookmark
                string videoBookmarkStart, videoBookmarkEnd;

                // bookmarkNumber -1 means the whole video. Empty strings add no -ss or -t to the
                // ffmpeg command, and itemDuration -1 makes the progress code take the length from
                // ffmpeg's Duration line.
                if (playlistItem.bookmarkNumber == -1)
                {
                    videoBookmarkStart = "";
                    videoBookmarkEnd = "";
                    itemDuration = -1;
                }
                else
                {
                    double time;
                    // Bookmark times are in milliseconds. Example: 3725450 ms gives
                    // 3725450/3600000 = 1 h, 62 % 60 = 2 min, 3725 % 60 = 5 s and 450 ms, so the
                    // string is " -ss 1:2:5.450".
                    time = thumbnail.videoBookmarkList[playlistItem.bookmarkNumber].startTime;

                    //Ex: hh:mm:ss.xxx
                    videoBookmarkStart = " -ss " + ((int)(time / 3600000)).ToString() + ":" + ((int)(time / 60000) % 60).ToString() + ":" + ((int)(time / 1000) % 60) + "." +
                        ((int)(time % 1000)).ToString().PadLeft(3,'0');
            
                     time = thumbnail.videoBookmarkList[playlistItem.bookmarkNumber].endTime
                    - thumbnail.videoBookmarkList[playlistItem.bookmarkNumber].startTime;
                    // The seconds are truncated, so a 90500 ms segment gives itemDuration 90 and
                    // the -t string " -t 0:1:30.500".
                    itemDuration =(int) (time / 1000);

                    //Ex: hh:mm:ss.xxx
                    videoBookmarkEnd = " -t " + ((int)(time / 3600000)).ToString() + ":" + ((int)(time/60000)%60).ToString() + ":" + ((int)(time/1000)%60) + "." +
                       ((int)(time % 1000)).ToString().PadLeft(3,'0');


                    // The bookmark comment becomes the body text of the chapter-title card.
                    // Without a bookmark it stays empty and no card is made.
                    strBookmarkComment = thumbnail.videoBookmarkList.ElementAt(playlistItem.bookmarkNumber).comment;
                }

                this.Dispatcher.Invoke(DispatcherPriority.Normal,
                    new DispatcherOperationCallback(delegate
                    {
                        // The pre-increment both advances and shows the step. This is the first of
                        // the item's two steps.
                        this.lblStepsStatus.Content = MultiLanguage.getInstance().getText(133) + (++currentStep) +" / "+(playlist.playlistItems.Count * 2 + 2);
                        return null;
                    }), null
                );
                //Add caption transition 

                if (VideoSettings.stChapterTitleDuration > 0 && !string.IsNullOrEmpty(strBookmarkComment))
                {
                    // A title card is made only when a positive card duration is set and the
                    // bookmark has a comment. The returned name is relative to the temp folder,
                    // which is the working directory of the join, and the card goes before the
                    // item's own part.
                    string capTransName = addTransition(text, strBookmarkComment, tempFolder,i,useNewExport);
                    typeCommand += " \"" + capTransName + "\" ";
                    concatfiles += "file '" + capTransName + "'\n";
                } 

                this.Dispatcher.Invoke(DispatcherPriority.Normal,
                    new DispatcherOperationCallback(delegate
                    {
                        this.lblStepsStatus.Content = MultiLanguage.getInstance().getText(133) + (++currentStep) + " / " + (playlist.playlistItems.Count * 2 + 2);
                        return null;
                    }), null
                );

                // Must run before the conversion because getScaleParameters reads the bounds it
                // sets. The probe inside the conversion methods may compute them again from the
                // size ffmpeg reports.
                calculateVideoBounds(thumbnail.videoWidth, thumbnail.videoHeight);

                bool convResult;
                if (useNewExport)
                    convResult = FFMPEGCreateVideoPart(sourceFullPath, retAVI, videoBookmarkStart, videoBookmarkEnd);
                else
                    convResult = FFMPEGaviToMpeg(sourceFullPath, retAVI, videoBookmarkStart, videoBookmarkEnd);

                // A failed or canceled segment ends the playlist loop. The join below still runs
                // only if userCanceled is false.
                if (!convResult)
                    break;

                // Without inkHistory, or with no drawings on the thumbnail, the plain part is used
                // as it is.
                if ((thumbnail.m_strokeList.Count > 0 || thumbnail.m_textBoxList.Count > 0) && inkHistory)
                {
                    // The window that exportInk uses to pick strokes and texts, in milliseconds of
                    // the source video. It is the bookmark range, or 0 to the stored video length.
                    double playListStart = playlistItem.bookmarkNumber == -1 ? 0 : thumbnail.videoBookmarkList[playlistItem.bookmarkNumber].startTime;
                    double playListEnd = playlistItem.bookmarkNumber == -1 ? thumbnail.videoLength : thumbnail.videoBookmarkList[playlistItem.bookmarkNumber].endTime;

                    // When the stored length or size is zero, the media is opened with MediaPlayer
                    // to read its natural size and length. It is polled up to 12 times at 100 ms
                    // each, about 1.2 s.
                    if (playlistItem.bookmarkNumber == -1 && playListEnd == 0 || thumbnail.videoWidth == 0 || thumbnail.videoHeight == 0)
                    {
                        try
                        {
                            MediaPlayer mp = new MediaPlayer();
                            mp.Open(new Uri(MainWindow.libraryPath + thumbnail.videoFile));

                            int i2 = 0;
                            if (thumbnail.videoWidth == 0 || thumbnail.videoHeight == 0)
                            {
                                i2 = 0;
                                while ((thumbnail.videoWidth == 0 || thumbnail.videoWidth == 0) && i2 < 12)
                                {
                                    thumbnail.videoWidth = mp.NaturalVideoWidth;
                                    thumbnail.videoHeight = mp.NaturalVideoHeight;
                                    i2++;
                                    Thread.Sleep(100);
                                }
                                if ((thumbnail.videoWidth == 0 || thumbnail.videoWidth == 0) && i2 == 12)
                                {
                                    //Process was canceled
                                    cancelAction("Error: Is not possible open the media.");
                                    // This break leaves the playlist loop, not the polling loop,
                                    // which has already ended.
                                    break;
                                }
                            }

                            if (playlistItem.bookmarkNumber == -1 && playListEnd == 0)
                            {
                                i2 = 0;
                                while (!mp.NaturalDuration.HasTimeSpan && i2 < 12)
                                {
                                    i2++;
                                    Thread.Sleep(100);
                                }
                                // If the duration is still unknown after about 1.2 s, playListEnd
                                // stays 0 and no stroke or text can fall inside the window.
                                if (mp.NaturalDuration.HasTimeSpan)
                                    playListEnd = mp.NaturalDuration.TimeSpan.TotalMilliseconds;
                            }

                        }
                        catch (Exception exp)
                        {
                            if(ffmpegProcessHandler != null)
                            {
                                ffmpegProcessHandler.Dispose();
                                ffmpegProcessHandler = null;
                            }

                            //Process was canceled
                            cancelAction("Error: Is not possible open the media.");
                        }
                    }//endif


                    try
                    {
                        // exportInk returns the part name in double quotes with a trailing space.
                        // With pause clips it returns several quoted names separated by spaces.
                        // That string is appended to typeCommand as it is, and is turned into
                        // concat lines below.
                        retAVI = exportInk(tempFolder,newfilename, playListStart, playListEnd, thumbnail.m_strokeList, thumbnail.videoWidth, thumbnail.videoHeight, thumbnail.m_textBoxList,useNewExport);
                        typeCommand += " " + retAVI + " ";
                        retAVI = retAVI.Trim();
                        // Splitting on quote-plus-space separates the names. For example,
                        // "x_0.mp4" "x_0_pause.mp4" "x_1.mp4" splits into "x_0.mp4, "x_0_pause.mp4
                        // and "x_1.mp4". The loop then swaps double quotes for single ones and
                        // adds the missing closing quote, giving file 'x_0.mp4' and so on.
                        string[] files = retAVI.Split(new[] { "\" " }, StringSplitOptions.None);

                        foreach (var file in files)
                        {
                            var newfile = file.Replace("\"", "'");

                            if (!newfile.EndsWith("'"))
                            {
                                newfile = newfile = newfile + "'";
                            }

                            if (!newfile.StartsWith("'"))
                                newfile = "'" + newfile;
                            concatfiles += "file " + newfile + "\n";
                        }
                    }
                    catch (Exception exp)
                    {
                        cancelAction(exp.Message);
                        break;
                    }
                }
                else
                {
                    // The part has no drawings, so its temp-folder name goes to both lists, quoted
                    // for cmd and single-quoted for the concat file.
                    typeCommand += " \"" + System.IO.Path.GetFileName(retAVI) + "\" ";
                    concatfiles += "file '" + System.IO.Path.GetFileName(retAVI) + "'\n";
                }
                
            }//end for

            this.Dispatcher.Invoke(DispatcherPriority.Normal,
                new DispatcherOperationCallback(delegate
                {
                    this.lblStepsStatus.Content = MultiLanguage.getInstance().getText(133) + (++currentStep) + " de " + (playlist.playlistItems.Count * 2 + 2);
                    this.lblConversionStatus.Content = MultiLanguage.getInstance().getText(144);
                    return null;
                }), null
            );

            // From here on Duration lines no longer add to resultLength; the progress maximum
            // becomes that total.
            stage = 1;
            ProcessStartInfo myPSI2 = new ProcessStartInfo("cmd.exe");
            // When no ffmpeg folder is set, ffmpeg.exe is expected in the application's base
            // directory.
            if (MainWindow.FFMPEGDir == null) MainWindow.FFMPEGDir = AppDomain.CurrentDomain.BaseDirectory;
            myPSI2.WorkingDirectory = tempFolder;

            if(!userCanceled)
            {
                if (useNewExport)
                {
                    // The concat demuxer reads the list from the working directory, so the entries
                    // can be bare file names. -safe 0 lets it accept names it would otherwise
                    // reject.
                    File.WriteAllText(tempFolder + "\\files.txt", concatfiles);
                    // In MP4 mode the cmd.exe passed to the constructor is replaced, so ffmpeg
                    // runs directly with no shell or pipe.
                    myPSI2.FileName = '"' + MainWindow.FFMPEGDir + "ffmpeg.exe\"";
                    myPSI2.Arguments = "-f concat -safe 0 -i files.txt -deinterlace -y \"" + destFullPath + "\"";
                }
                else
                {
                    /** Slow option (one stage with pipe) **/
                    myPSI2.Arguments = "/c \"" + typeCommand + "| \"" + MainWindow.FFMPEGDir + "ffmpeg.exe\" -i - -deinterlace -vcodec msmpeg4v2 -qscale 4" +
                        " -acodec ac3 -ac 2 -ab 128k -ar 44100 -async 1 -y \"" +
                        destFullPath + "\"\"";

                }

                err = FFMPEGCall(myPSI2);
                // FFMPEGCall leaves the finished process in the field. Every caller disposes it
                // and clears the field so the cancel paths do not act on a stale handle.
                ffmpegProcessHandler.Dispose();
                ffmpegProcessHandler = null;
            }

            // A failed join is tried once more. MPEG mode drops -deinterlace, and MP4 mode calls
            // "ffmpeg" by bare name with neither -deinterlace nor -safe 0.
            if (!userCanceled && err != 0)
            {
                if (useNewExport)
                {
                    myPSI2.FileName = "ffmpeg";
                    myPSI2.Arguments = "-f concat -i files.txt  -y \"" +
                     destFullPath + "\"";
                }
                else
                {
                    myPSI2.Arguments = "/c \"" + typeCommand + "| \"" + MainWindow.FFMPEGDir + "ffmpeg.exe\" -i - -vcodec msmpeg4v2 -qscale 4" +
                        " -acodec ac3 -ac 2 -ab 128k -ar 44100 -async 1 -y \"" +
                        destFullPath + "\"\"";
                }

                err = FFMPEGCall(myPSI2);
                ffmpegProcessHandler.Dispose();
                ffmpegProcessHandler = null;
            }

            //Finished Converting to DVD
            this.Dispatcher.Invoke(DispatcherPriority.Normal,
            new DispatcherOperationCallback(delegate
            {
                // Saving touches the main window, so it runs on the UI thread.
                MainWindow.getInstance().saveProject();
                return null;
            }), null
            );

            this.Dispatcher.Invoke(DispatcherPriority.Normal,
                new DispatcherOperationCallback(delegate
                {
                    this.lblStepsStatus.Content = MultiLanguage.getInstance().getText(133) + (++currentStep) + " de " + (playlist.playlistItems.Count * 2 + 2);
                    this.pgbSteps.Value = currentStep;

                    this.lblConversionStatus.Content = MultiLanguage.getInstance().getText(145);
                    return null;
                }), null
            );

            // After a successful join the handle is only released; the kill below is reserved for
            // a process that is still alive.
            if (ffmpegProcessHandler != null && !userCanceled && err == 0)
            {
                ffmpegProcessHandler.Dispose();
                ffmpegProcessHandler = null;
            }

            // If the process is still running here, the cmd processes it started are killed
            // first, then the process itself. Killing only the parent cmd would leave the piped
            // FFmpeg running.
            if(ffmpegProcessHandler != null)
            {
                if (!ffmpegProcessHandler.HasExited)
                {
// kill ffmpeg
                    Process[] cmdProcesses = Process.GetProcessesByName("cmd");
                    foreach(Process procHandler in cmdProcesses)
                    {
                        // The handle's own entry is skipped, so only cmd processes whose parent is
                        // the tracked process are killed.
                        if (procHandler.Id == ffmpegProcessHandler.Id) continue;
                        if (getParentProcessId(procHandler) == ffmpegProcessHandler.Id) procHandler.Kill();
                    }
                    ffmpegProcessHandler.Kill();
                }
            }

            // Waits so that processes that just ended or were killed release their files before
            // the folder is deleted.
            Thread.Sleep(3000);

            try
            {
                // A deletion failure is only logged; the export itself still counts as finished.
                if (Directory.Exists(tempFolder))
                        Directory.Delete(tempFolder, true);
            }
            catch (Exception exp)
            {
                this.Dispatcher.Invoke(DispatcherPriority.Normal,
                    new DispatcherOperationCallback(
                    delegate
                    {
                        MainWindow.Log("Finished video export, but temporary directory " + tempFolder + " could not be delete: " + exp.Message);
                        return null;
                    }), null
                );
            }

            // Closing from the worker via the dispatcher ends the modal ShowDialog on the UI
            // thread.
            this.Dispatcher.Invoke(DispatcherPriority.Normal,
                    new DispatcherOperationCallback(
                    delegate
                    {
                        this.Close();
                        return null;
                    }), null
                );
        }

        #endregion

        #region InkExport

        /// <summary>
        /// Returns the largest uniform scale that fits the source inside the result frame: if the
        /// frame is wider than the source it fits the height, otherwise the width. Example: frame
        /// 720×576 (ratio 1.25) and source 1280×720 (1.778) give 720/1280 = 0.5625, so the video
        /// becomes 720×405.
        /// </summary>
        public static float GetBestScale(int resultWidth, int resultHeight, int initialWidth, int initialHeight)
        {
            int resultHe = resultHeight;
            int resultWi = resultWidth;

            float resultRatio = (float)resultWi / (float)resultHe;
            float initialRatio = (float)initialWidth / (float)initialHeight;

            if (resultRatio > initialRatio)
                return (float)resultHe / (float)initialHeight;
            else
                return (float)resultWi / (float)initialWidth;
        }

        /// <summary>
        /// Stores the scaled size and the centring offsets. In the 720×576 example the scaled video
        /// is 720×405, padTop = (576-405)/2 = 85 (85.5 truncated) and padLeft = 0.
        /// </summary>
        private void calculateVideoBounds(int videoW, int videoH)
        {
            float scale = GetBestScale(resW, resH, videoW, videoH);
            padTop = padLeft = 0;
            videoHeight = (int)(scale * videoH);
            videoWidth = (int)(scale * videoW);
            padTop = (int)(((float)resH - (float)videoHeight) / 2);
            padLeft = (int)(((float)resW - (float)videoWidth) / 2);
        }

        /// <summary>
        /// Picks the stroke groups and text groups that start inside the segment window and renders
        /// each to a PNG in the temp folder. Text images continue the numbering after the stroke
        /// images, so their names differ. All PNGs are then overlaid on the part in one ffmpeg run.
        /// With no group in the window, the part name is returned quoted and unchanged.
        /// </summary>
        public string exportInk(string tempFolder, string videoName, double videoStartTime, double videoEndTime, List<Stroke> strokeList, int videoWidth, int videoHeight, List<VATextBox> tbList, bool asMp4)
        {
            List<List<Stroke>> strokeListMatrix = getStrokesToExport(videoStartTime, videoEndTime, strokeList);
            List<List<VATextBox>> tbListMatrix = getTextListToExport(videoStartTime, videoEndTime, tbList);

            if (strokeListMatrix.Count > 0 || tbListMatrix.Count > 0)
            {
                // px starts empty rather than null, so text-only exports still have a list for
                // exportTextListImages to append to.
                List<string> px = new List<string>();
                if (strokeListMatrix.Count > 0)
                    px = exportInkImages(strokeListMatrix, tempFolder, videoWidth, videoHeight);

                if (tbListMatrix.Count > 0)
                    exportTextListImages(tbListMatrix, tempFolder, videoWidth, videoHeight, px, strokeListMatrix.Count);

                return mergeImagesIntoVideo(px, videoName, videoStartTime, videoEndTime, tempFolder,asMp4);
            }
            else
            {
                return " \"" + videoName + "\"";
            }
        }
        
        /// <summary>
        /// Groups text boxes by their exact start time (in ticks) and keeps a group when its start,
        /// truncated to whole milliseconds, is at least the window start and below the window end.
        /// Example: 123456789 ticks / 10000 gives 12345.6789 ms, truncated to 12345, which is kept
        /// for a 10000–20000 ms window.
        /// </summary>
        private List<List<VATextBox>> getTextListToExport(double videoStartTime, double videoEndTime, List<VATextBox> tbList)
        {
            List<List<VATextBox>> tbMatrix = new List<List<VATextBox>>(); ;
            var tbDictionary = tbList
                .GroupBy(x => x.m_startTime)
                .ToDictionary(g => g.Key, g => g.ToList());

            foreach (var item in tbDictionary)
            {
                if ((Math.Truncate(Convert.ToDouble(item.Value[0].m_startTime) / TimeSpan.TicksPerMillisecond) >= Math.Truncate(videoStartTime)) && (Math.Truncate(Convert.ToDouble(item.Value[0].m_startTime) / TimeSpan.TicksPerMillisecond) < Math.Truncate(videoEndTime)))
                {
                    tbMatrix.Add(item.Value);
                }
            }

            return tbMatrix;
        }

        /// <summary>
        /// Same selection as for text, but strokes are grouped by their GUID_sameLine property, and
        /// the start time comes from the first stroke's GUID_startTime in ticks. Each group becomes
        /// one image.
        /// </summary>
        private List<List<Stroke>> getStrokesToExport(double videoStartTime, double videoEndTime, List<Stroke> strokeList)
        {
            List<List<Stroke>> strokeMatrix = new List<List<Stroke>>(); ;
            var strokeDictionary = strokeList
                .GroupBy(x => x.GetPropertyData(inkList.GUID_sameLine))
                .ToDictionary(g => g.Key, g => g.ToList());

            foreach (var item in strokeDictionary)
            {
                if ((Math.Truncate(Convert.ToDouble(item.Value[0].GetPropertyData(inkList.GUID_startTime)) / TimeSpan.TicksPerMillisecond)  >= Math.Truncate(videoStartTime)) && (Math.Truncate(Convert.ToDouble(item.Value[0].GetPropertyData(inkList.GUID_startTime)) / TimeSpan.TicksPerMillisecond) < Math.Truncate(videoEndTime)))
                {
                    strokeMatrix.Add(item.Value);
                }
            }

            return strokeMatrix;
        }

        /// <summary>
        /// Renders each stroke group at the overlay's current on-screen size, resizes the image to
        /// the scaled video size, and pads it to the full frame when needed. The returned file
        /// names carry each group's timing. Any failure is turned into one generic exception for
        /// ExportAVI to report.
        /// </summary>
        private List<string> exportInkImages(List<List<Stroke>> matrixStrokes, string tempFolder, int videoWidth, int videoHeight)
        {
            int resultHeight = MainWindow.mainWindowHeight - 72;
            int resultWidth = MainWindow.mainWindowWidth;
            float resultRatio = (float)resultWidth / (float)resultHeight;
            float initialRatio;
            int count = 10;
            do
            {
                Thread.Sleep(100);
                initialRatio = (float)videoWidth / (float)videoHeight;
                count--;
            } while (float.IsNaN(initialRatio) && count>0);

            if (resultRatio > initialRatio)
                resultWidth = (int)(resultHeight * initialRatio);
            else
                resultHeight = (int)(resultWidth / initialRatio);

            List<string> pathList = new List<string>();
            int i = 0;

            try
            {

                foreach (List<Stroke> strokeList in matrixStrokes)
                {

                    // The overlay size is read from the UI thread for each group, and the render
                    // bitmap uses it so stroke coordinates map one to one onto pixels.
                    int originalInkWidth = 0;
                    int originalInkHeight = 0;
                    this.Dispatcher.Invoke(DispatcherPriority.Normal,
                    new DispatcherOperationCallback(
                    delegate
                    {
                        //Get window original size
                        originalInkWidth = (int)videoStage.getInstance().inkCanvasOverlay.Width;
                        originalInkHeight = (int)videoStage.getInstance().inkCanvasOverlay.Height;
                        return null;
                    }), null);

                    // At 96 dpi, device-independent units equal pixels, so the bitmap is exactly
                    // originalInkWidth×originalInkHeight pixels.
                    RenderTargetBitmap renderBitmap = new RenderTargetBitmap(originalInkWidth, originalInkHeight,
                                    96.0, 96.0, PixelFormats.Default);


                    InkCanvas inkCanvasToPrint = new InkCanvas();

                    inkCanvasToPrint.Width = originalInkWidth;
                    inkCanvasToPrint.Height = originalInkHeight;
                    inkCanvasToPrint.Background = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));

                    var matrixStrokesEdited = new List<Stroke>();

                    foreach (Stroke stroke in strokeList)
                    {
                        double vWidth = 0;
                        this.Dispatcher.Invoke(DispatcherPriority.Normal,
                        new DispatcherOperationCallback(
                        delegate
                        {
                            //Get window original size
                            vWidth = videoStage.getInstance().inkCanvasOverlay.Width;
                            return null;
                        }), null);

                        Stroke strokeEdited = null;
                        // Strokes that record the overlay width they were drawn at are scaled to
                        // the current width. Example: drawn at 800, now 1000, so scale 1.25 and
                        // point (100,40) becomes (125,50). Strokes without the property, or drawn
                        // at the current width, are added unchanged.
                        if (stroke.ContainsPropertyData(inkList.GUID_resolution))
                        {
                            int windowWidth = Convert.ToInt32(stroke.GetPropertyData(inkList.GUID_resolution));
                            if (windowWidth != vWidth)
                            {
                                float scale = (float)vWidth / windowWidth;
                                StylusPointCollection spc = new StylusPointCollection();
                                foreach (StylusPoint sp in stroke.StylusPoints)
                                {
                                    spc.Add(new StylusPoint(sp.X * scale, sp.Y * scale));
                                }

                                strokeEdited = new Stroke(spc);
                                // Drawing attributes are cloned and the custom properties copied,
                                // so the rescaled stroke keeps its look and timing data.
                                strokeEdited.DrawingAttributes = stroke.DrawingAttributes.Clone();

                                inkList.CopyStrokeAttributes(strokeEdited, stroke);
                                matrixStrokesEdited.Add(strokeEdited);
                            }
                        }

                        if (strokeEdited != null)
                        {
                            inkCanvasToPrint.Strokes.Add(strokeEdited);
                        }
                        else
                        {
                            inkCanvasToPrint.Strokes.Add(stroke);
                        }
                    }//end foreach

                    // The InkCanvas is never placed in a window. Painting it through a VisualBrush
                    // on a Rectangle that is measured and arranged at the canvas size gives
                    // RenderTargetBitmap a laid-out element to draw.
                    Rectangle rectangle = new Rectangle();
                    VisualBrush vb = new VisualBrush(inkCanvasToPrint);
                    vb.ViewboxUnits = BrushMappingMode.Absolute;
                    vb.Viewbox = new Rect(0, 0, inkCanvasToPrint.Width, inkCanvasToPrint.Height);
                    rectangle.Fill = vb;
                    Size size = new Size(inkCanvasToPrint.Width, inkCanvasToPrint.Height);
                    rectangle.Measure(size);
                    Rect rect = new Rect(0, 0, inkCanvasToPrint.Width, inkCanvasToPrint.Height);
                    rectangle.Arrange(rect);
                    rectangle.UpdateLayout();


                    renderBitmap.Render(rectangle);


                    PngBitmapEncoder pngImage = new PngBitmapEncoder();
                    pngImage.Frames.Add(BitmapFrame.Create(renderBitmap));

                    // "this." selects the fields set by calculateVideoBounds, not the parameters
                    // of the same name, so the image matches the scaled video rather than the
                    // source size.
                    int width = this.videoWidth;
                    int height = this.videoHeight;

                    //Resize image
                    System.Drawing.Bitmap bitmapToResize;
                    // The WPF bitmap goes through an in-memory PNG into a System.Drawing.Bitmap so
                    // that GDI+ can resize it.
                    using (MemoryStream outStream = new MemoryStream())
                    {
                        pngImage.Save(outStream);
                        bitmapToResize = new System.Drawing.Bitmap(outStream);
                    }
                    bitmapToResize = ResizeImage(bitmapToResize, new Size(width, height));

                    bool stPause;
                    // The pause flag and all times are taken from the group's first stroke only.
                    if (strokeList[0].ContainsPropertyData(inkList.GUID_isPause))
                    {
                        stPause = (bool)strokeList[0].GetPropertyData(inkList.GUID_isPause);
                    }
                    else
                    {
                        stPause = false;
                    }


                    string endTimestr;

                    if (stPause)
                    {
                        // A pause image lasts the laser fade-out time from its start. Times are in
                        // ticks, so a 2 s fade adds 2×10,000,000 ticks.
                        endTimestr = ((VideoSettings.stLaserFadeOutDuration * TimeSpan.TicksPerSecond) + (long)strokeList[0].GetPropertyData(inkList.GUID_startTime)).ToString(CultureInfo.InvariantCulture);
                    }
                    else
                        endTimestr = ((long)strokeList[0].GetPropertyData(inkList.GUID_endTime)).ToString(CultureInfo.InvariantCulture);

                    // The name encodes index_start_end_pause, for example
                    // "0_123456789_143456789_True.png". mergeImagesIntoVideo and
                    // addPauseTransition read fields 1, 2 and 3 by splitting on '_', so only the
                    // bare name goes into pathList; an underscore in the folder path would shift
                    // the fields.
                    string fileName = i +"_" + ((long)strokeList[0].GetPropertyData(inkList.GUID_startTime)).ToString(CultureInfo.InvariantCulture) + "_" + endTimestr + "_" + stPause.ToString() + ".png";
                    string fn = tempFolder + fileName;

                    pathList.Add(fileName);
                    bitmapToResize.Save(fn);

                    //Check if the video and filters need to be adjusted
                    //Add pad to the video if needed
                    if (padLeft!=0 || padTop!=0)
                    {
                        // The same scale-and-pad filter used for the video is applied to the PNG,
                        // written over the same file, so the overlay lines up with the padded
                        // frame.
                        String pad = getScaleParameters();
                        string arguments =" -i " + fn + pad + " -y " + fn;
                        ProcessStartInfo myPSI = new ProcessStartInfo('"' + MainWindow.FFMPEGDir + "ffmpeg.exe\"");
                        myPSI.Arguments = arguments;
                        myPSI.WorkingDirectory = tempFolder;

                            int err = FFMPEGCall(myPSI);
                            ffmpegProcessHandler.Dispose();
                            ffmpegProcessHandler = null;

                            if (err != 0)
                            {
                                throw new Exception("Error: Is Not possible merge ink with video.");
                            }
                        
                    }
                    i++;
                }
            }
            catch (Exception)
            {
                // The specific exception is replaced; ExportAVI shows only this message through
                // cancelAction.
                throw new Exception("Error: Is Not possible generate Ink for video.");
            }
            return pathList;
        }

        /// <summary>
        /// Draws the image with high-quality bicubic sampling into a new bitmap of the given size.
        /// If anything throws, the original bitmap is returned at its old size.
        /// </summary>
        private System.Drawing.Bitmap ResizeImage(System.Drawing.Bitmap imgToResize, Size size)
        {
            try
            {
                System.Drawing.Bitmap b = new System.Drawing.Bitmap(Convert.ToInt32(size.Width), Convert.ToInt32(size.Height));
                using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(b))
                {
                    g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                    g.DrawImage(imgToResize, 0, 0, (float)size.Width, (float)size.Height);
                }

                return b;
            }
            catch
            {
                Console.WriteLine("Bitmap could not be resized");
                return imgToResize;
            }            
        }

        /// <summary>
        /// Runs one ffmpeg command with the part as input 0 and each PNG as a further input.
        /// Overlay filters are chained, each shown only within its time window measured from the
        /// segment start. The result gets "_2" before the extension, and pause clips are inserted
        /// if pauseVideo is set. The returned name is double-quoted and has a trailing space.
        /// </summary>
        private string mergeImagesIntoVideo(List<string> images, string outputVideo, double videoStartTime, double videoEndTime, string tempFolder, bool asMp4 )
        {
            string suffix = "_2";
            string inputList = "";
            string overlayFilter = "";
            int i = 1;
            List<double> startTimes = new List<double>();
            foreach (string image in images)
            {                
                double videoText_Start_Time =0, videoText_End_Time = 0;
                double avi_start_Time = 0, avi_end_Time = 0;

                // Ticks are divided by 10000 to get milliseconds. Example:
                // "0_123450000_143450000_False.png" with a segment start of 10000 ms gives 12345
                // ms, so the overlay starts 2.345 s into the part, lasts 2.0 s and ends at 4.345
                // s.
                videoText_Start_Time = Convert.ToDouble(image.Split('_')[1])/TimeSpan.TicksPerMillisecond; // in ms
                videoText_End_Time = Convert.ToDouble(image.Split('_')[2])/TimeSpan.TicksPerMillisecond; // in ms

                /* The overlaid video starts after the vide selected has started (useful when a video select does not start at the first frame)*/

                avi_start_Time = (videoText_Start_Time - videoStartTime)/1000; //in s
                startTimes.Add(avi_start_Time);
                double avi_duration = (videoText_End_Time - videoText_Start_Time)/1000;  //in s
                // Equal start and end would give an empty enable window, so the image is shown for
                // 0.1 s instead.
                if (avi_duration == 0)
                {
                    avi_duration = 0.1;
                }

                /* The overlaid video does not exceeds the vide selected duration (useful when a video select does not end at the end)*/
                if ((avi_start_Time + avi_duration) > (videoEndTime - videoStartTime))
                {
                    avi_end_Time = videoEndTime - videoStartTime;
                }
                else
                {
                    avi_end_Time = avi_start_Time + avi_duration;
                }
                
                int x_overlayFile =0, y_overlayFile =0; 
                inputList += " -i " + image;

                string inputLabels = "", filterStr = "", delim = "";
                // The first overlay combines the video with input 1. Each later one takes the
                // previous result [tmp] and input i, and only the last one leaves its output
                // unlabelled. Two images give: [0:v][1:v]
                // overlay=0:0:enable='between(t,2.345,4.345)'[tmp];[tmp][2:v]overlay=…'
                if (i == 1)
                    inputLabels = " [0:v][1:v] ";
                else
                    inputLabels = "[tmp][" + i + ":v]";

                {
                    // Times are cut to milliseconds and printed with the invariant culture, so the
                    // filter always uses '.' as the decimal point.
                    avi_start_Time = Math.Truncate(avi_start_Time * 1000) / 1000;    //Truncated to three decimal places
                    avi_end_Time = Math.Truncate(avi_end_Time * 1000) / 1000;    //Truncated to three decimal places

                    // Position 0:0 works because each PNG was already sized, and padded where
                    // needed, to cover the output frame.
                    filterStr = "overlay=" + x_overlayFile + ":" + y_overlayFile + ":enable='between(t," + avi_start_Time.ToString(CultureInfo.InvariantCulture) + "," + (avi_end_Time).ToString(CultureInfo.InvariantCulture) + ")";
                    if ((images.Count > 1) && (i != images.Count))
                    {
                        delim = "'[tmp];";
                    }
                    else if (i == images.Count)
                    {
                        delim = "'";
                    }
                     
                    
                }
                overlayFilter += inputLabels + filterStr + delim;
                i++;
            }

            // The suffix is inserted before the file's extension.
            string outputDVDName = "\"" + System.IO.Path.GetFileNameWithoutExtension(outputVideo) + suffix + System.IO.Path.GetExtension(outputVideo) + "\"";
                                    
            // MPEG-2 DVD-style video and AC-3 audio settings for the MPEG pipeline. The MP4 branch
            // uses the AAC parameters instead.
            string codecAudio = " -c:v mpeg2video -c:a ac3 -f dvd -r 25 -pix_fmt yuv420p -g 15 -b:v 6000000 -maxrate:v 9000000 -minrate:v 0 -bufsize:v 1835008 -packetsize 2048 -muxrate 10080000 -b:a 448000 -ar 48000 ";
            string filterString;
            if (asMp4)
            {
                filterString = " -y -i \"" + outputVideo + "\"" + inputList + GetMP4AudioParams() + "-filter_complex \"" + overlayFilter + "\" " + outputDVDName;
            }
            else
            {
                filterString = " -y -i \"" + outputVideo + "\"" + inputList + codecAudio + " -acodec ac3 -ac 2 -ab 128k -async 1  -filter_complex \"" + overlayFilter + "\" " + outputDVDName;
            }

            ProcessStartInfo myPSI = new ProcessStartInfo('"' + MainWindow.FFMPEGDir + "ffmpeg.exe\"");
            myPSI.Arguments = filterString;
            myPSI.WorkingDirectory = tempFolder;


            int err = FFMPEGCall(myPSI);
            ffmpegProcessHandler.Dispose();
            ffmpegProcessHandler = null;

            if (err != 0)
            {
                throw new Exception("Error: Is Not possible merge ink with video.");
            }

            if (pauseVideo)
                outputDVDName = addPauseTransition(images, outputDVDName, tempFolder, (videoEndTime - videoStartTime) / 1000,
                        videoStartTime,asMp4);
            return outputDVDName + " ";
        }

        /// <summary>
        /// Collects the distinct pause times as seconds from the segment start and splits the
        /// merged part at those times. For each time it grabs one frame, loops it into a still clip
        /// of stLaserDuration seconds, and puts the clip in the {t} placeholder that splitVideo
        /// left at that cut. The result is the space-separated list of pieces in play order.
        /// </summary>
        private string addPauseTransition(List<string> images, string videoName, string tempFolder, double videoDuration,
            double videoStartTime,bool asMp4 )
        {
            ProcessStartInfo myPSI = new ProcessStartInfo('"' + MainWindow.FFMPEGDir + "ffmpeg.exe\"");
            myPSI.WorkingDirectory = tempFolder;

            List<double> pauseTimeList = new List<double>();

            foreach (string image in images)
            {                
                // Field 3 of the name is "True.png" or "False.png". Cutting at the dot leaves the
                // text that bool.ToString produced.
                if (Convert.ToBoolean(image.Split('_')[3].Split('.')[0]))
                {
                    double startTime = Convert.ToDouble(image.Split('_')[1]) / TimeSpan.TicksPerMillisecond;
                    startTime = (startTime - videoStartTime) / 1000;
                    if (!pauseTimeList.Contains(startTime))
                        pauseTimeList.Add(startTime);
                }
            }

            // splitVideo sorts this same list in place, so the loop below works through the pause
            // times in ascending order and i1 numbers the stills in that order.
            string concatList = splitVideo(pauseTimeList, videoName, videoDuration, tempFolder, asMp4);

            string arguments = "";
            int i1= 0;

            foreach (double startTime in pauseTimeList)
            {
                // The time must be truncated and formatted exactly as splitVideo did, so that the
                // "{2.345}" built here matches the placeholder text.
                double timeTruncated = Math.Truncate(startTime * 1000) / 1000;

                string imageName = "temp_image" + i1 + ".png";
                
                // In MP4 mode -ss comes before -i and seeks the input; in MPEG mode it comes after
                // -i and ffmpeg decodes up to that point. Either way one frame is written to
                // temp_image<n>.png.
                if(asMp4)
                    arguments = (" -ss " + (Math.Truncate(timeTruncated * 1000) / 1000).ToString(CultureInfo.InvariantCulture) + " -i " + videoName + " -vframes 1 -y " + imageName);
                else
                    arguments = (" -i " + videoName + " -ss " + (Math.Truncate(timeTruncated * 1000) / 1000).ToString(CultureInfo.InvariantCulture) + " -vframes 1 -y " + imageName);
                myPSI.Arguments = arguments;
                int err = FFMPEGCall(myPSI);
                ffmpegProcessHandler.Dispose();
                ffmpegProcessHandler = null;

                if (err != 0)
                {
                    throw new Exception("Error: Is Not possible generate pause image.");
                }


                // videoName is still quoted, so "00-clip_2.mpg" becomes "00-clip_2_0_pause.mpg"
                // with its quotes kept, which the list parsing in ExportAVI relies on.
                string outputPauseName = 
                    videoName.Substring(0, videoName.LastIndexOf('.')) + "_"+i1+"_pause" +
                    videoName.Substring(videoName.LastIndexOf('.'));

                string codecAudio = " -c:v mpeg2video -c:a ac3 -f dvd -r 25 -pix_fmt yuv420p -g 15 -b:v 6000000 -maxrate:v 9000000 -minrate:v 0 -bufsize:v 1835008 -packetsize 2048 -muxrate 10080000 -b:a 448000 -ar 48000 ";

                string stillAVIName;

                if (asMp4)
                {
                    myPSI.Arguments = stillAVIName =
                    " -loop 1 -f image2 -i " + imageName + this.GetSilentAudioInputNew() + this.GetMP4AudioParams() + " -qscale 1 -t " +
                    VideoSettings.stLaserDuration.ToString(CultureInfo.InvariantCulture) + " -shortest -y " +
                    outputPauseName;
                }
                else
                {
                    myPSI.Arguments = stillAVIName =
                    " -loop 1 -f image2 -i " + imageName + " -i \"" + MainWindow.FFMPEGDir + "\\silent.mp3\"" +
                    codecAudio + " -bufsize 9175040 -muxrate 50400000 -intra -qscale 1 " +
                    " -acodec ac3 -ac 2 -ab 128k -ar 44100 -t " +
                    VideoSettings.stLaserDuration.ToString(CultureInfo.InvariantCulture) + " -shortest -y " +
                    outputPauseName;
                }

                err = FFMPEGCall(myPSI);
                ffmpegProcessHandler.Dispose();
                ffmpegProcessHandler = null;

                if (err != 0)
                {
                    throw new Exception("Error: Is Not possible create ink image for video.");
                }

                // The still clip's name replaces its placeholder, so it sits right after the piece
                // that ends at the pause time.
                string placeholder = "{" + timeTruncated.ToString(CultureInfo.InvariantCulture) + "}";
                concatList = concatList.Replace(placeholder, outputPauseName);
                i1++;
            }

            return concatList;
        }

        /// <summary>
        /// Cuts the part at each sorted time. Each piece runs from the previous cut to this one,
        /// followed by a {time} placeholder; the tail from the last cut to the end is added if the
        /// last cut is before videoDuration. Example: duration 10 s and cuts 2.5 and 6 give "x_0"
        /// {2.5} "x_1" {6} "x_2", covering 0–2.5, 2.5–6 and 6–10 s.
        /// </summary>
        private string splitVideo(List<double> startTimes, string videoName, double videoDuration, string tempFolder,bool asMp4)
        {
            string endStr = "";
            ProcessStartInfo myPSI = new ProcessStartInfo('"' + MainWindow.FFMPEGDir + "ffmpeg.exe\"");
            myPSI.WorkingDirectory = tempFolder;

            double endTime = 0;

            startTimes.Sort();
            string tempFileName = "";
            int c = 0;

            string codecAudio = " -c:v mpeg2video -c:a ac3 -f dvd -r 25 -pix_fmt yuv420p -g 15 -b:v 6000000 -maxrate:v 9000000 -minrate:v 0 -bufsize:v 1835008 -packetsize 2048 -muxrate 10080000 -b:a 448000 -ar 48000 ";

            foreach (double startTime2 in startTimes)
            {
                double startTime = startTime2;

                endTime =Math.Truncate(endTime * 1000) / 1000;
                double duration = Math.Truncate((startTime - endTime) * 1000) / 1000;
                double st = Math.Truncate(startTime * 1000) / 1000;
                tempFileName = "";
                // A cut at 0 s writes no piece; only its placeholder is added, so the still clip
                // comes first.
                if (st != 0)
                {
                    tempFileName = videoName.Substring(0, videoName.LastIndexOf('.')) + "_" + c + videoName.Substring(videoName.LastIndexOf('.'));

                    string arguments ="";
                    if (asMp4)
                    {
                        arguments = " -ss " + endTime.ToString(CultureInfo.InvariantCulture) + " -i " +
                                    videoName + GetMP4AudioParams() +
                                    " -t " + duration.ToString(CultureInfo.InvariantCulture) + " -async 1 " + tempFileName;
                    }
                    else
                    {
                        arguments = " -i " + videoName + codecAudio + " -acodec copy -ss " + endTime.ToString(CultureInfo.InvariantCulture) +
                                            " -t " + duration.ToString(CultureInfo.InvariantCulture) + " -async 1 " + tempFileName;
                    }
                    myPSI.Arguments = arguments;


                    int err = FFMPEGCall(myPSI);
                    ffmpegProcessHandler.Dispose();
                    ffmpegProcessHandler = null;

                    if (err != 0)
                    {
                        throw new Exception("Error: Is Not possible split video.");
                    }

                }

                endTime = st;
                // c grows on every cut, including a cut at 0, so piece numbers can skip _0 while
                // names stay unique.
                endStr = endStr + tempFileName + " {" + endTime.ToString(CultureInfo.InvariantCulture) + "} ";
                c++;
            }

            // The tail gets the next free number, so no earlier piece is overwritten.
            if (endTime < videoDuration)
            {
                double duration = Math.Abs(Math.Truncate( (videoDuration - endTime) * 1000) / 1000);

                tempFileName = videoName.Substring(0, videoName.LastIndexOf('.')) + "_" + c + videoName.Substring(videoName.LastIndexOf('.'));
                string arguments ="";
                if (asMp4)
                {
                    arguments =
                           " -ss " + endTime.ToString(CultureInfo.InvariantCulture) + " -i " + videoName +
                           " -acodec copy  -t " + duration.ToString(CultureInfo.InvariantCulture) +
                           " -async 1 " + tempFileName;
                }
                else
                {
                    arguments = " -i " + videoName + codecAudio + " -acodec copy -ss " + endTime.ToString(CultureInfo.InvariantCulture) +
                        " -t " +duration.ToString(CultureInfo.InvariantCulture) + " -async 1 " + tempFileName;
                }
                myPSI.Arguments = arguments;

                int err = FFMPEGCall(myPSI);
                ffmpegProcessHandler.Dispose();
                ffmpegProcessHandler = null;

                if (err != 0)
                {
                    throw new Exception("Error: Is Not possible split video.");
                }
                endStr += tempFileName;
            }

            return " " + endStr + " ";
        }

        /// <summary>
        /// Draws a black resW×resH card with the title near the top and the bookmark comment from
        /// 37.5 % down. The card is saved as &lt;n&gt;.jpg and looped into a clip that lasts
        /// stChapterTitleDuration seconds with silent audio. The return value is the clip's name
        /// relative to the temp folder.
        /// </summary>
        private string addTransition(string strTitle, string strBookmarkComment, string tempFolder, int transitionNumber,bool asMp4)
        {
            Canvas canvas = new Canvas();
            canvas.Width = resW;
            canvas.Height = resH;
            canvas.Background = Brushes.Black;

            TextBlock tbT = new TextBlock();
            tbT.TextWrapping = TextWrapping.Wrap;
            tbT.Text = strTitle;
            tbT.Foreground = Brushes.White;
            tbT.Background = Brushes.Black;
            // The toolbar's font is read on the UI thread, so the card uses the same font as the
            // video title.
            tbT.FontFamily = (System.Windows.Media.FontFamily)this.Dispatcher.Invoke(DispatcherPriority.Normal,
                new DispatcherOperationCallback(delegate
                {
                    return TopToolbar.getInstance().txtVideoTitle.FontFamily;
                }), null);


            TextBlock tbC = new TextBlock();
            tbC.TextWrapping = TextWrapping.Wrap;
            tbC.Text = strBookmarkComment;
            tbC.Foreground = Brushes.White;
            tbC.Background = Brushes.Black;
            tbC.FontFamily = (System.Windows.Media.FontFamily)this.Dispatcher.Invoke(DispatcherPriority.Normal,
                new DispatcherOperationCallback(delegate
                {
                    return TopToolbar.getInstance().txtVideoTitle.FontFamily;
                }), null);

            tbT.Width = resW * 0.8;
            Canvas.SetLeft(tbT, resW * 0.1);
            Canvas.SetLeft(tbC, resW * 0.05);

            tbC.Width = resW * 0.9;

            Canvas.SetTop(tbT, resH * 0.02);
            Canvas.SetTop(tbC, resH * 0.375);

            // Font size follows the frame width: at resW 720 the comment is 24 and the title is
            // 40.
            int fontSizeC = resW / 30;

            tbT.FontSize = fontSizeC + 16;
            tbC.FontSize = fontSizeC;

            canvas.Children.Add(tbT);
            canvas.Children.Add(tbC);

            Rectangle rectangle = new Rectangle();
            VisualBrush vb = new VisualBrush(canvas);
            vb.ViewboxUnits = BrushMappingMode.Absolute;
            vb.Viewbox = new Rect(0, 0, canvas.Width, canvas.Height);
            rectangle.Fill = vb;
            Size size = new Size(canvas.Width, canvas.Height);
            rectangle.Measure(size);
            Rect rect = new Rect(0, 0, canvas.Width, canvas.Height);
            rectangle.Arrange(rect);
            rectangle.UpdateLayout();


            RenderTargetBitmap renderBitmap = new RenderTargetBitmap((int)canvas.Width, (int)canvas.Height,
                96.0, 96.0, PixelFormats.Default);
            renderBitmap.Render(rectangle);

            JpegBitmapEncoder image = new JpegBitmapEncoder();
            image.QualityLevel = 99;
            image.Frames.Add(BitmapFrame.Create(renderBitmap));
            // The file is named after the playlist position, so each item's card has its own name
            // in the temp folder.
            FileStream fs = File.Create(tempFolder + transitionNumber.ToString() + ".jpg");
            image.Save(fs);
            fs.Close();


            string outputVideo;

            ProcessStartInfo myPSI = new ProcessStartInfo('"' + MainWindow.FFMPEGDir + "ffmpeg.exe\"");
            if (asMp4)
            {
                outputVideo = transitionNumber.ToString() + ".mp4";
                myPSI.Arguments =
                    " -loop 1 -f image2 -i \"" + tempFolder + transitionNumber.ToString() + ".jpg\"" +          
                    this.GetSilentAudioInputNew() +
                    " -intra -qscale 1 -s " + resW + "x" + resH +
                    " -vframes " + (int)(VideoSettings.stChapterTitleDuration * 30) + " -shortest -movflags faststart -r 30 -y \"" + tempFolder +  outputVideo;
            }else
            {
                outputVideo = transitionNumber.ToString() + ".mpg";
                myPSI.Arguments =
                    " -loop 1 -f image2 -i \"" + tempFolder + transitionNumber.ToString() + ".jpg\" -i \"" +
                    MainWindow.FFMPEGDir + "\\silent.mp3\" -target pal-dvd -bufsize 9175040 -muxrate 50400000 -intra -qscale 1 -s " + resW + "x" + resH +
                    " -acodec ac3 -ac 2 -ab 128k -ar 44100 -vframes " + (int)(VideoSettings.stChapterTitleDuration * 25) + " -shortest -y \"" + tempFolder +  outputVideo;
            }                        
            FFMPEGCall(myPSI);
            ffmpegProcessHandler.Dispose();
            ffmpegProcessHandler = null;
   
            return outputVideo;
        }
    
        /// <summary>
        /// Draws all text boxes that share one start time onto one transparent image. The image is
        /// sized to the window's video area (window height minus 72, fitted to the video ratio),
        /// then resized to the output frame minus padding and padded like the ink images. Names use
        /// the same index_start_end_pause scheme, starting at startIndex.
        /// </summary>
        private void exportTextListImages(List<List<VATextBox>> matrix, string tempFolder, int videoWidth, int videoHeight, List<string> pathList, int startIndex)
        {
            int resultHeight = MainWindow.mainWindowHeight - 72;
            int resultWidth = MainWindow.mainWindowWidth;
            float resultRatio = (float)resultWidth / (float)resultHeight;
            float initialRatio;
            int count = 10;
            do
            {
                Thread.Sleep(100);
                initialRatio = (float)videoWidth / (float)videoHeight;
                count--;
            } while (float.IsNaN(initialRatio) && count > 0);

            if (resultRatio > initialRatio)
                resultWidth = (int)(resultHeight * initialRatio);
            else
                resultHeight = (int)(resultWidth / initialRatio);
         
            int j = startIndex;
                                
            foreach (List<VATextBox> tbList in matrix)
            {//iterate by text list with similar start time

                #region draw    

                DrawingVisual vis = new DrawingVisual();
                DrawingContext dc = vis.RenderOpen();
                RenderOptions.SetEdgeMode(vis, EdgeMode.Aliased);

                foreach (VATextBox tb in tbList)
                {//iterate by text in this text list

                    if (!string.IsNullOrEmpty(tb.m_model.text))
                    {//text cannot be empty

                        Typeface typeface = new Typeface(tb.m_model.fontFamily, FontStyles.Normal, FontWeights.Bold, FontStretches.Normal);
                        FormattedText ft = new FormattedText(tb.m_model.text, System.Globalization.CultureInfo.CurrentUICulture, FlowDirection.LeftToRight,
                           typeface, tb.m_model.fontSize, new BrushConverter().ConvertFromString(tb.m_model.textColor) as SolidColorBrush);

                        double padding = 0;
                        this.Dispatcher.Invoke(DispatcherPriority.Normal,
                        new DispatcherOperationCallback(
                        delegate
                        {
                            padding = tb.box.Padding.Left;
                            return null;
                        }), null);
                        // The box padding is doubled here and doubled again for the background
                        // width. For example, Padding.Left 4 gives a background w+16 wide, with
                        // the text starting 8 px in.
                        padding = padding * 2;

                        double w = ft.Width - ft.OverhangLeading;
                        double h = ft.Height;
                        
                        // The box position plus its offset gives the box's top-left corner in
                        // window-area coordinates.
                        Point p = new Point(tb.m_Position.X + tb.relaviteBoxPoint.X, tb.m_Position.Y + tb.relaviteBoxPoint.Y);

                        dc.DrawRectangle(new BrushConverter().ConvertFromString("Transparent") as SolidColorBrush, new Pen(new BrushConverter().ConvertFromString("Transparent") as SolidColorBrush, 0), new Rect(0, 0, resultWidth, resultHeight));
                        dc.DrawRectangle(new BrushConverter().ConvertFromString(tb.m_model.bgColor) as SolidColorBrush, new Pen(new BrushConverter().ConvertFromString("Transparent") as SolidColorBrush, 0), new Rect(p.X, p.Y , w + 2 * padding, h));
                        p.X = p.X + padding;
                        dc.DrawText(ft, p);
                    }
                }//end foreach


                dc.Close();

                #endregion             

                #region Save

                RenderTargetBitmap renderBitmap = new RenderTargetBitmap(resultWidth, resultHeight,
                                    96.0, 96.0, PixelFormats.Default);
                
                RenderOptions.SetEdgeMode(renderBitmap, EdgeMode.Aliased);

                renderBitmap.Render(vis);

                PngBitmapEncoder pngImage = new PngBitmapEncoder();
                pngImage.Frames.Add(BitmapFrame.Create(renderBitmap));


                //Resize image
                int width = this.resW - this.padLeft - this.padRight;
                int height = this.resH - this.padTop - this.padBottom;

                System.Drawing.Bitmap bitmapToResize;

                using (MemoryStream outStream = new MemoryStream())
                {
                    pngImage.Save(outStream);
                    bitmapToResize = new System.Drawing.Bitmap(outStream);
                }

                bool stPause;
                if (tbList[0].m_isPause)
                {
                    stPause = true;
                }
                else
                {
                    stPause = false;
                }             

                string endTimestr;

                if (stPause)
                {
                    // Pause texts, like pause strokes, end after the laser fade-out time counted
                    // from their start; otherwise the box's own end time is used.
                    endTimestr = ((VideoSettings.stLaserFadeOutDuration * TimeSpan.TicksPerSecond) + (long)tbList[0].m_startTime).ToString(CultureInfo.InvariantCulture);
                }
                else
                    endTimestr = tbList[0].endTime.ToString(CultureInfo.InvariantCulture);


                string fileName = j + "_" + tbList[0].m_startTime.ToString(CultureInfo.InvariantCulture) +"_"+ endTimestr+"_"+stPause.ToString() + ".png";
                String fileWholeName = tempFolder + fileName;
                pathList.Add(fileName);
                // The Bitmap(image, width, height) constructor gives a resized copy, which is what
                // gets saved.
                bitmapToResize = new System.Drawing.Bitmap(bitmapToResize, width, height);
                bitmapToResize.Save(fileWholeName);

                //Check if the video and filters need to be adjusted
                //Add pad to the video if needed
                if (padLeft!=0 || padTop!=0)
                {
                    String pad = getScaleParameters();
                    string arguments =" -i " + fileWholeName + pad + " -y " + fileWholeName;
                    ProcessStartInfo myPSI = new ProcessStartInfo('"' + MainWindow.FFMPEGDir + "ffmpeg.exe\"");
                    myPSI.Arguments = arguments;
                    myPSI.WorkingDirectory = tempFolder;

                    int err = FFMPEGCall(myPSI);
                    ffmpegProcessHandler.Dispose();
                    ffmpegProcessHandler = null;

                    if (err != 0)
                    {
                        throw new Exception("Error: Is Not possible merge ink with video.");
                    }                  
                }                           
                #endregion
                j++;
            }//end foreach
        }
        #endregion

        #region FFMPEGUtils
        /// <summary>
        /// Starts ffmpeg hidden, without the shell and with stderr redirected. Each stderr line
        /// goes to setErrorConsoleText, the call blocks until the process exits, and the exit code
        /// is returned. If the start fails it shows a message, sets userCanceled, closes the window
        /// and returns -1. The process stays in ffmpegProcessHandler for the caller to dispose.
        /// </summary>
        private int FFMPEGCall(ProcessStartInfo psi)
        {
            psi.CreateNoWindow = true;
            psi.UseShellExecute = false;
            psi.RedirectStandardError = true;

            ffmpegProcessHandler = new Process();
            ffmpegProcessHandler.StartInfo = psi;
            ffmpegProcessHandler.ErrorDataReceived += new DataReceivedEventHandler(p_ErrorDataReceived);


            try
            {
                ffmpegProcessHandler.Start();
            }
            catch (Exception exp)
            {
                MessageBox.Show("FFMPEG not found " + exp.Message);
                userCanceled = true;
                this.Dispatcher.Invoke(DispatcherPriority.Normal,
                new DispatcherOperationCallback(
                delegate
                {
                    this.Close();
                    return null;
                }), null
                );

                return -1;
            }
            ffmpegProcessHandler.BeginErrorReadLine();
            ffmpegProcessHandler.WaitForExit();
            
            return ffmpegProcessHandler.ExitCode;
        }

        
        /// <summary>
        /// MPEG-pipeline part conversion. A first ffmpeg run with only -i makes ffmpeg print the
        /// stream information; ffmpegAR_ErrorDataReceived reads the frame size from it and
        /// recomputes the bounds. The second run cuts, scales and pads the segment, encodes it as
        /// MPEG-2 with AC-3 audio, and returns true only if it exits with 0 and the export was not
        /// canceled.
        /// </summary>
        public bool FFMPEGaviToMpeg(string a_InputFile, string a_OutputFile, string a_Start, string a_End)
        {
            int l_Status = -1;            
            // Audio is taken from an .mp3 next to the video with the same base name, for example
            // clip.avi uses clip.mp3.
            string audioPath = a_InputFile.Substring(0, a_InputFile.LastIndexOf('.')) + ".mp3";
            if (MainWindow.FFMPEGDir == null) MainWindow.FFMPEGDir = AppDomain.CurrentDomain.BaseDirectory;         
            ProcessStartInfo myPSI = new ProcessStartInfo('"' + MainWindow.FFMPEGDir + "ffmpeg.exe\"");
            
            /**Just to get the metadata from the container*/
            myPSI = new ProcessStartInfo('"' + MainWindow.FFMPEGDir + "ffmpeg.exe\"");
            myPSI.Arguments = "-i \"" + a_InputFile + '"';
            myPSI.CreateNoWindow = true;
            myPSI.UseShellExecute = false;
            myPSI.RedirectStandardError = true;


            ffmpegProcessHandler = new Process();
            ffmpegProcessHandler.StartInfo = myPSI;
            ffmpegProcessHandler.ErrorDataReceived += new DataReceivedEventHandler(ffmpegAR_ErrorDataReceived);

            try
            {
                ffmpegProcessHandler.Start();
            }
            catch (Exception exp)
            {
                MessageBox.Show("FFMPEG not found " + exp.Message);
                userCanceled = true;

                return false;
            }
            ffmpegProcessHandler.BeginErrorReadLine();
            ffmpegProcessHandler.WaitForExit();
            
            string codecAudio = " -c:v mpeg2video -c:a ac3 -f dvd -r 25 -pix_fmt yuv420p -g 15 -b:v 6000000 -maxrate:v 9000000 -minrate:v 0 -bufsize:v 1835008 -packetsize 2048 -muxrate 10080000 -b:a 448000 -ar 48000 ";
            String scale = getScaleParameters();
            if (File.Exists(audioPath))
            {
                // a_Start is placed before each -i, so the video and the separate audio file are
                // both seeked to the bookmark start and stay in step.
                myPSI.Arguments = a_Start + " -i \"" + a_InputFile + '"' + a_Start + " -i \"" + audioPath + "\"" + codecAudio+ scale +
                                    " -acodec ac3 -ac 2 -ab 128k " + a_End + " -y \"" +  a_OutputFile + '"';
            }
            else
            {
                // Without a sibling .mp3, the bundled silent.mp3 is added as the audio input and
                // -shortest ends the output with the shorter stream.
                myPSI.Arguments = a_Start + " -i \"" + a_InputFile + '"'  + a_Start + " -i \"" + MainWindow.FFMPEGDir + "\\silent.mp3\"" + codecAudio + scale + 
                                    " -acodec ac3 -ac 2 -ab 128k  " + a_End + " -shortest -y \"" +  a_OutputFile + '"';
            }
 
       
            //DO NOT USE A VALUE BETWEEN a_End.Length = 0 and a_End.Length = 4 (minimal valid exportSegment VALUE)..
            //It would lead to a bug in which the exportSegment value -t 0 .b debug the value was -t {}!!!.
            //The correct input was -t {00:00:00.x21}. 
            if (a_End.Length>4)
            { 
                this.Dispatcher.Invoke(DispatcherPriority.Normal,
                new DispatcherOperationCallback(
                delegate
                {
                    // Example: " -t 0:1:30.500" minus its four-character prefix parses to 90.5 s,
                    // which becomes the per-part progress maximum.
                    pgConversion.Maximum = TimeSpan.Parse(a_End.Substring(4)).TotalSeconds;
                    pgConversion.Value = 0;
                    return null;
                }), null
                );
            }
            else
            {
                this.Dispatcher.Invoke(DispatcherPriority.Normal,
                new DispatcherOperationCallback(
                delegate
                {
                    // 0.1 marks an unknown length. setErrorConsoleText checks for exactly this
                    // value and replaces it from the Duration line or from itemDuration.
                    pgConversion.Maximum = 0.1;
                    pgConversion.Value = 0;
                    return null;
                }), null
                );                
            }          

            l_Status = FFMPEGCall(myPSI);
            ffmpegProcessHandler.Dispose();
            ffmpegProcessHandler = null;
            
            if (!userCanceled && l_Status == 0)
            {                
                return true;
            }

            return false;
        }

        /// <summary>
        /// MP4-pipeline part conversion, in the same two steps as FFMPEGaviToMpeg: a probe to read
        /// the frame size, then a cut, scale and pad with AAC audio at 30 fps and faststart. It
        /// returns true only when ffmpeg exits with 0 and the export was not canceled.
        /// </summary>
        public bool FFMPEGCreateVideoPart(string a_InputFile, string a_OutputFile, string a_Start, string a_End)
        {
            int l_Status = -1;
            string audioPath = a_InputFile.Substring(0, a_InputFile.LastIndexOf('.')) + ".mp3";
            if (MainWindow.FFMPEGDir == null) MainWindow.FFMPEGDir = AppDomain.CurrentDomain.BaseDirectory;
            ProcessStartInfo myPSI = new ProcessStartInfo('"' + MainWindow.FFMPEGDir + "ffmpeg.exe\"");

            // This probe only reads the input's stream information, and its stderr passes
            // through ffmpegAR_ErrorDataReceived.
            myPSI = new ProcessStartInfo('"' + MainWindow.FFMPEGDir + "ffmpeg.exe\"");
            myPSI.Arguments = "-i \"" + a_InputFile + '"';
            myPSI.CreateNoWindow = true;
            myPSI.UseShellExecute = false;
            myPSI.RedirectStandardError = true;


            ffmpegProcessHandler = new Process();
            ffmpegProcessHandler.StartInfo = myPSI;
            ffmpegProcessHandler.ErrorDataReceived += new DataReceivedEventHandler(ffmpegAR_ErrorDataReceived);

            try
            {
                ffmpegProcessHandler.Start();
            }
            catch (Exception exp)
            {
                MessageBox.Show("FFMPEG not found " + exp.Message);
                userCanceled = true;

                return false;
            }

            ffmpegProcessHandler.BeginErrorReadLine();
            ffmpegProcessHandler.WaitForExit();

            String scale = getScaleParameters();
           
            if (audioPath != null && File.Exists(audioPath))
            {
                // With a sibling .mp3, both inputs are seeked and ffmpeg chooses the streams
                // itself.
                myPSI.Arguments = a_Start + " -i \"" + a_InputFile + '"' + a_Start + " -i \"" + audioPath + "\"" + scale +
                                    " " + a_End + GetMP4AudioParams()+"-movflags faststart -r 30 -y \"" + a_OutputFile + '"';
            }
            else
            {
                // Otherwise generated silence is input 1. The maps take the video from input 0,
                // its audio if it has any (the ? makes it optional), and the silent track, and
                // -shortest ends the file when the video ends.
                myPSI.Arguments = a_Start + " -i \"" + a_InputFile + '"' + GetSilentAudioInputNew() + scale + "  " + a_End + GetMP4AudioParams() + " -map 0:v  -map 0:a? -map 1:a  -shortest -movflags faststart -r 30 -y \"" + a_OutputFile + '"';
            }

            //DO NOT USE A VALUE BETWEEN a_End.Length = 0 and a_End.Length = 4 (minimal valid exportSegment VALUE)..
            //It would lead to a bug in which the exportSegment value -t 0 .b debug the value was -t {}!!!.
            //The correct input was -t {00:00:00.x21}. 
            if (a_End.Length > 4)
            {
                this.Dispatcher.Invoke(DispatcherPriority.Normal,
                new DispatcherOperationCallback(
                delegate
                {
                    // Same progress setup as in FFMPEGaviToMpeg: the -t time in seconds, or the
                    // 0.1 placeholder when the whole video is converted.
                    pgConversion.Maximum = TimeSpan.Parse(a_End.Substring(4)).TotalSeconds;
                    pgConversion.Value = 0;
                    return null;
                }), null
                );
            }
            else
            {
                this.Dispatcher.Invoke(DispatcherPriority.Normal,
                new DispatcherOperationCallback(
                delegate
                {
                    pgConversion.Maximum = 0.1;
                    pgConversion.Value = 0;
                    return null;
                }), null
                );
            }
                      

            l_Status = FFMPEGCall(myPSI);
            ffmpegProcessHandler.Dispose();
            ffmpegProcessHandler = null;

            if (!userCanceled && l_Status == 0)
            {               
                return true;
            }

            return false;
        }

        /// <summary>
        /// Example with the 720×576 frame: " -vf scale=720x405,pad=720:576:0:85:black ", which
        /// scales the video and centres it on a black frame.
        /// </summary>
        private String getScaleParameters()
        {
            return " -vf scale=" + videoWidth + "x" + videoHeight + ",pad=" + resW + ":" +
                    resH + ":" + padLeft + ":" + padTop + ":black ";
        }

        /// <summary>
        /// Runs on the process's output thread for the probe runs. Width is read between the second
        /// comma (+2) and the last 'x', and height between that 'x' and the third comma. Example:
        /// "…Video: h264 (High), yuv420p, 1280x720, 25 fps" gives 1280 and 720. Lines laid out
        /// differently throw and are ignored, which leaves the earlier bounds in place.
        /// </summary>
        private void ffmpegAR_ErrorDataReceived(object sender, DataReceivedEventArgs e)
        {
            if (!string.IsNullOrEmpty(e.Data))
            {
                if (e.Data.Contains(" Video: "))
                {
                    try
                    {
                        int width = int.Parse(e.Data.Substring(e.Data.IndexOf(',', e.Data.IndexOf(',') + 1) + 2,
                                                   e.Data.LastIndexOf('x') - e.Data.IndexOf(',', e.Data.IndexOf(',') + 1) - 2));
                        int height = int.Parse(e.Data.Substring(e.Data.LastIndexOf('x') + 1,
                                                    e.Data.IndexOf(',', e.Data.IndexOf(',', e.Data.IndexOf(',') + 1) + 1) -
                                                    e.Data.LastIndexOf('x') - 1));
                        calculateVideoBounds(width, height);                        
                    }
                    catch
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Lets p_ErrorDataReceived pass a stderr line to the UI thread.
        /// </summary>
        delegate void setErrorConsoleTextDelegate(string text);

        /// <summary>
        /// Runs on the UI thread for every stderr line of a FFMPEGCall run. It moves the per-part
        /// bar from time= values, sets or adds up maxima from Duration lines, and appends the line
        /// to the console, first trimming the repeated progress lines.
        /// </summary>
        private void setErrorConsoleText(string text)
        {
            if (text.Contains("time="))
            {
                    try
                    {
                        // Example: "… size= 1024kB time=00:01:05.20 bitrate=…" gives "00:01:05.20
                        // ", read as 0 h, 1 min, 5 s, so currentTime is 65 s. The hundredths are
                        // not added.
                        int startIndex = text.IndexOf("time=") + 5;
                        int endIndex = text.IndexOf("bitrate=");


                        int delta = endIndex - startIndex;

                        string textcurTime = text.Substring(startIndex, delta);

                        textcurTime = textcurTime.Replace('.', System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator[0]);

                        int hour = int.Parse(textcurTime.Substring(0, 2));
                        int min = int.Parse(textcurTime.Substring(3, 2));
                        int sec = int.Parse(textcurTime.Substring(6, 2));
                        int msec = int.Parse(textcurTime.Substring(9, 2));

                        double currentTime = hour * 3600 + min * 60 + sec;


                        if (currentTime <= pgConversion.Maximum)
                        {

                            pgConversion.Value = currentTime;

                            if (ffmpegProcessHandler != null && ffmpegProcessHandler.StartTime != null && currentTime > 0)
                            {
                                double elapsedTime = (DateTime.Now.Subtract(ffmpegProcessHandler.StartTime).TotalSeconds);

                                // Remaining time is elapsed time × (max − current) / current.
                                // Example: max 90 s, current 30 s and 20 s elapsed give 2 × 20 =
                                // 40 s, shown as "0h 0m 40s".
                                double remainingTimeInSec = ((pgConversion.Maximum - currentTime) / (currentTime));
                                if (remainingTimeInSec > 0)
                                {
                                    DateTime remainingTime = new DateTime((long)
                                    (remainingTimeInSec * elapsedTime * (double)TimeSpan.TicksPerSecond));
                                    lblRemainingTime.Content = remainingTime.Hour + "h " + remainingTime.Minute + "m " + remainingTime.Second + "s";
                                }
                            }
                        }
                    }
                    catch
                    {
                    }
            }
            else if (text.Contains("Duration"))
            {
                // While parts are converted, a placeholder maximum is replaced by the file's
                // Duration (or by itemDuration for a bookmark) and the maximum is added to
                // resultLength. During the join the maximum is set to that sum. Example:
                // "Duration: 00:02:10.50, start: …" parses to 130.5 s.
                if (stage != 1)
                {
                    
                    if (pgConversion.Maximum == 0.1)//If exportSegment is not defined, it is true
                    {
                        if (itemDuration == -1) // If duration is not defined, evaluate it from file
                        {
                            try
                            {
                                pgConversion.Maximum = TimeSpan.Parse(text.Substring(text.IndexOf(':') + 2, text.IndexOf(", start") - (text.IndexOf(':') + 2))).TotalSeconds;
                            }
                            catch{}
                        }
                        else
                        {
                            pgConversion.Maximum = (double)itemDuration;
                        }
                    }
                    resultLength += pgConversion.Maximum;
                }
                else 
                {
                    pgConversion.Maximum = resultLength;
                }
            }

            /** To Avoid filling the textBox with  frame= *, delete the previous text event **/
            if (text.StartsWith("frame="))
            {
                int frame = ffmpegErrorConsole.Text.LastIndexOf("frame=");
                if (frame != -1 && (frame) > 0.8 * ffmpegErrorConsole.Text.Length)
                {
                    ffmpegErrorConsole.Text = ffmpegErrorConsole.Text.Substring(0, frame);
                }
            }
            else if (text.StartsWith("size="))
            {
                int size = ffmpegErrorConsole.Text.LastIndexOf("size=");
                if (size != -1 && (size) > 0.8 * ffmpegErrorConsole.Text.Length)
                {
                    ffmpegErrorConsole.Text = ffmpegErrorConsole.Text.Substring(0, size);
                }
            }

            ffmpegErrorConsole.Text += text + '\n';
        }

        /// <summary>
        /// Called on the process's output-reading thread. Invoke blocks until the UI thread has
        /// handled the line, so lines are shown in order. Empty lines, including the null at end of
        /// stream, are dropped.
        /// </summary>
        private void p_ErrorDataReceived(object sender, DataReceivedEventArgs e)
        {
            if (!string.IsNullOrEmpty(e.Data))
            {
                this.Dispatcher.Invoke(new setErrorConsoleTextDelegate(setErrorConsoleText), e.Data);
            }
        }


        #endregion

        #region EventHandlers
        /// <summary>
        /// Sets userCanceled, so the join is skipped and ShowDialog returns false. Kills any running
        /// FFmpeg and the cmd processes started by it. Then it deletes the partial output and the
        /// newest Export_NN folder, and closes the window. The 3 s pauses let the killed processes
        /// release their file handles.
        /// </summary>
        void cancelAction(string message)
        {            
            userCanceled = true;
            if (ffmpegProcessHandler != null)
            {
                if (!ffmpegProcessHandler.HasExited)
                {
                    // kill ffmpeg
                    Process[] cmdProcesses = Process.GetProcessesByName("cmd");
                    // The cmd children of the tracked process are killed before the process
                    // itself, as in ExportAVI's cleanup.
                    foreach (Process procHandler in cmdProcesses)
                    {
                        if (procHandler.Id == ffmpegProcessHandler.Id) continue;
                        if (getParentProcessId(procHandler) == ffmpegProcessHandler.Id) procHandler.Kill();
                    }

                    ffmpegProcessHandler.Kill();
                }
                Thread.Sleep(3000);

                try
                {
                    // The file and folder cleanup sits inside the null check, so it runs only
                    // while a process handle is still held.
                    if (File.Exists(destFullPath))
                    {
                        File.Delete(destFullPath);
                    }
                }
                catch (Exception exp)
                {
                    MainWindow.Log("File " + destFullPath + " could not be deleted: " + exp.Message);
                }

                Thread.Sleep(3000);

                try
                {
                    int folderIndex = -1;
                    do
                    {
                        folderIndex++;
                    }
                    while (Directory.Exists(MainWindow.libraryPath + "temp\\Export_" + folderIndex.ToString("D2")));


                    // The loop stops at the first missing index, so folderIndex - 1 is the highest existing
                    // folder. This assumes it belongs to this export.
                    string tempFolder = MainWindow.libraryPath + "temp\\Export_" + (folderIndex - 1).ToString("D2") + "\\";
                    if (Directory.Exists(tempFolder))
                        Directory.Delete(tempFolder, true);
                }
                catch (Exception exp)
                {
                    MainWindow.Log("Temporary Directory could not be deletede: " + exp.Message);
                }
            }

            try
            { 

                this.Dispatcher.Invoke(DispatcherPriority.Normal,
                    new DispatcherOperationCallback(
                    delegate
                    {
                        this.Close();
                        return null;
                    }), null
                );
            }
            catch (Exception exp)
            {
                //This exception may occur if the main windows was alredy closed.
            }
        }
        /// <summary>
        /// Runs on the UI thread, so the two 3 s pauses block the window. Killing the running
        /// process makes the worker's FFMPEGCall return. With userCanceled set, the conversion
        /// methods return false and ExportAVI skips the join, while the ink steps throw and end in
        /// cancelAction.
        /// </summary>
        private void btnCancel(object sender, RoutedEventArgs e)
        {
            userCanceled = true;

            if (ffmpegProcessHandler != null)
            {
                if (!ffmpegProcessHandler.HasExited)
                {
                    // kill ffmpeg
                    Process[] cmdProcesses = Process.GetProcessesByName("cmd");
                    foreach (Process procHandler in cmdProcesses)
                    {
                        if (procHandler.Id == ffmpegProcessHandler.Id) continue;
                        // A cmd process whose parent cannot be read gives -1 and is left alone.
                        if (getParentProcessId(procHandler) == ffmpegProcessHandler.Id) procHandler.Kill();
                    }

                    ffmpegProcessHandler.Kill();
                }
                Thread.Sleep(3000);

                try
                {
                    if (File.Exists(destFullPath))
                    {
                        File.Delete(destFullPath);
                    }
                }
                catch (Exception exp)
                {
                    MainWindow.Log("User canceled export and file "+ destFullPath +" could not be deleted: " + exp.Message);
                }

                Thread.Sleep(3000);
                try
                {
                    int folderIndex = -1;
                    do
                    {
                        folderIndex++;
                    }
                    while (Directory.Exists(MainWindow.libraryPath + "temp\\Export_" + folderIndex.ToString("D2")));


                    // As in cancelAction, the highest existing Export_NN folder is taken to be
                    // this export's temp folder.
                    string tempFolder = MainWindow.libraryPath + "temp\\Export_" + (folderIndex - 1).ToString("D2") + "\\";
                    if (Directory.Exists(tempFolder))
                        Directory.Delete(tempFolder, true);
                }
                catch (Exception exp)
                {
                    MainWindow.Log("User canceled export and temporary Directory could not be deletede: " + exp.Message);
                }
            }//endif

            this.Close();
        }

        /// <summary>
        /// Sets the header to the output file name and starts ExportAVI on its own thread. The
        /// thread is marked STA because the export creates WPF objects such as InkCanvas, Canvas,
        /// RenderTargetBitmap and MediaPlayer. The window is then placed vertically for its
        /// expanded height of 603.
        /// </summary>
        private void gdExportVideo_Loaded(object sender, RoutedEventArgs e)
        {
            System.Windows.Controls.TextBlock headerLabel = new System.Windows.Controls.TextBlock();
            headerLabel.Text = MultiLanguage.getInstance().getText(132) + destFullPath.Substring(destFullPath.LastIndexOf("\\") + 1);
            headerLabel.FontFamily = TopToolbar.getInstance().txtVideoTitle.FontFamily;
            gbFileConversion.Header = headerLabel;

            Thread convertion = new Thread(ExportAVI);
            convertion.SetApartmentState(ApartmentState.STA);
            convertion.Start();

            this.Top = Math.Max(0, (SystemParameters.PrimaryScreenHeight - 603) / 2);

            lblTitle.Content = MultiLanguage.getInstance().getText(153);
            
        }

        private void expFFMPEGConsole_Expanded(object sender, RoutedEventArgs e)
        {
            // Expanded size that shows the ffmpeg console; the inner canvas stays 33 smaller than
            // the window.
            wdExportVideo.Height = 603;
            cvExportVideo.Height = 603 - 33;
            gbFileConversion.Height = 470;
        }

        private void expFFMPEGConsole_Collapsed(object sender, RoutedEventArgs e)
        {
            // Collapsed size with the console hidden; the same 33 difference is kept.
            wdExportVideo.Height = 293;
            cvExportVideo.Height = 293 - 33;
            gbFileConversion.Height = 160;
        }

        private void pgConversion_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Overall progress is the completed steps plus the current part's fraction. Example:
            // currentStep 3 with 45 of 90 s gives 2 + 0.5 = 2.5.
            pgbSteps.Value = currentStep - 1 + (e.NewValue / ((System.Windows.Controls.ProgressBar)sender).Maximum);
        }

        #endregion

        /// <summary>
        /// Lets the window be moved by dragging its title canvas with the left button.
        /// </summary>
        private void cvExportVideoTitle_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if(e.LeftButton == MouseButtonState.Pressed)
            {
                this.DragMove();
            }
        }

        /// <summary>
        /// AAC stereo audio at 160 kbit/s and 44.1 kHz, used for every MP4 output.
        /// </summary>
        private string GetMP4AudioParams()
        {
            return " -c:a aac -b:a 160k -ac 2 -ar 44100 ";
        }

        private string GetSilentAudioInputOld()
        {
            return " -i \"" + MainWindow.FFMPEGDir + "\\silent.mp3\"";
        }

        /// <summary>
        /// Adds an ffmpeg lavfi input that generates endless silent stereo audio at 44.1 kHz;
        /// outputs that use it rely on -shortest or -t to end.
        /// </summary>
        private string GetSilentAudioInputNew()
        {
            return "  -f lavfi -i anullsrc=channel_layout=stereo:sample_rate=44100 ";
        }

        /// <summary>
        /// Mirrors the native PROCESS_BASIC_INFORMATION layout. IntPtr fields keep the size right
        /// in both 32- and 64-bit processes, and InheritedFromUniqueProcessId holds the parent
        /// process ID.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct ProcessBasicInformation
        {
            public IntPtr ExitStatus;
            public IntPtr PebBaseAddress;
            public IntPtr AffinityMask;
            public IntPtr BasePriority;
            public IntPtr UniqueProcessId;
            public IntPtr InheritedFromUniqueProcessId;
        }

        /// <summary>
        /// Information class 0 asks for the basic information block, which includes the parent
        /// process ID.
        /// </summary>
        [DllImport("ntdll.dll")]
        private static extern int NtQueryInformationProcess(IntPtr processHandle, int processInformationClass, ref ProcessBasicInformation processInformation, int processInformationLength, out int returnLength);

        /// <summary>
        /// Returns the parent PID of a process, or -1 when the native call reports a nonzero status
        /// or anything throws, for example when the process handle cannot be opened. The cancel
        /// paths use it to find the cmd processes started by the tracked process.
        /// </summary>
        internal static int getParentProcessId(Process process)
        {
            try
            {
                ProcessBasicInformation pbi = new ProcessBasicInformation();
                int returnLength;
                if (NtQueryInformationProcess(process.Handle, 0, ref pbi, Marshal.SizeOf(pbi), out returnLength) != 0)
                    return -1;
                return pbi.InheritedFromUniqueProcessId.ToInt32();
            }
            catch
            {
                return -1;
            }
        }

    }
}
