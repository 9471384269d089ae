/*
 * Holds the application-wide state for one analysis window: static project, library and ffmpeg
 * paths, the chosen window resolution, and a single live MainWindow reached through getInstance.
 * The static setters must fill projectPath, libraryPath and projectFile before construction,
 * because init builds the UI and loads the video library and project library only when all three
 * are set. After Loaded, and whenever setWindowResolution is called, newResolution sizes and
 * centres the window in device-independent units and asks each toolbar, stage, seek bar and panel
 * singleton to lay itself out again. On closing, or through saveProject, the open video's
 * bookmarks are stored and the library and project are written as XML with base64 thumbnails and
 * ink. Closed then deletes temp thumbnails, clears the static paths and aborts registered threads,
 * while a preview key handler maps keys to playback, bookmark and panel toggles.
 */
using System;
using System.IO;
using System.Xml;
using Microsoft.Win32;
using System.Windows;
using System.Threading;
using System.Windows.Controls;
using System.Windows.Input;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using BottomToolbarNS;
using TopToolbarNS;
using BottomControlsNS;
using BottomBookmarksNS;
using BottomPenToolsNS;
using videoStageNS;
using SeekBarNS;
using projectLibraryNS;
using videoThumbnailNS;
using SidebarPlaylistNS;
using System.Windows.Forms;
using System.Windows.Ink;

namespace videoAnalysis
{
    public partial class MainWindow : Window
    {
        public delegate void addVideoDelegate(string SafeFileName, string FileName, string videoFolder);
        /// <summary>
        /// Project folder, set through setProjectPath. Together with libraryPath and projectFile it
        /// must be non-null before a window is constructed, and the Closed handler resets all of
        /// them to null.
        /// </summary>
        public static string projectPath = null;
        /// <summary>
        /// Library folder. Code here appends "temp\\" and "videos.xml" to it with no separator, so
        /// the stored value is expected to end with one.
        /// </summary>
        public static string libraryPath = null;
        public static string projectName = null;
        /// <summary>
        /// File name only, derived in setProjectName, and read relative to projectPath.
        /// </summary>
        public static string projectFile = null;
        /// <summary>
        /// Written by init only when a non-null id is passed, so the parameterless constructor
        /// keeps whatever value is already there; Closed sets it back to null.
        /// </summary>
        public static string userID = null;
        public static bool useSecondDisplay = false;
        public static bool showChapterTitleOSD = true;
        /// <summary>
        /// Requested height in physical pixels. newResolution converts it to WPF units and compares
        /// it with the primary screen bounds to decide full-screen mode.
        /// </summary>
        public static int mainWindowHeight
        {
            get
            {
                // if height and width are -1, we have not used the multi-resolution app yet.
                if (_height == -1)
                    return (int)System.Windows.SystemParameters.PrimaryScreenHeight;
                else
                    return _height;
            }

            set
            {
                _height = value;
            }
        }

        /// <summary>
        /// Requested width in physical pixels. Its current value is also written as the resolution
        /// attribute of every saved inkAnnotation element.
        /// </summary>
        public static int mainWindowWidth
        {
            get
            {
                // Example: with _width still -1 on a primary screen 1920 pixels wide, the getter
                // returns 1920.
                if (_width == -1)
                    return (int)System.Windows.SystemParameters.PrimaryScreenWidth;
                else
                    return _width;
            }

            set
            {
                _width = value;
            }
        }
        /// <summary>
        /// Recomputed only in newResolution. It is true when both requested dimensions equal the
        /// primary screen bounds, and it decides whether the window is centred against the full
        /// screen or the working area.
        /// </summary>
        public static bool isFullScreen = false;
        /// <summary>
        /// While true, Escape only moves focus out of the title box and every other shortcut is
        /// ignored. Within this class it is only ever cleared, by that Escape branch.
        /// </summary>
        public static bool isEditingText = false;
        private static int _width = -1;
        private static int _height = -1;
        public static int defaultWidthScale = 1280;
        /// <summary>
        /// Each init call overwrites this field, so a later construction replaces the window that
        /// every static method here works on.
        /// </summary>
        private static MainWindow singletonInstance = null;
        public static string FFMPEGDir = null;
        /// <summary>
        /// Threads registered elsewhere. The Closed handler aborts each one and then empties the
        /// list.
        /// </summary>
        public static List<Thread> videoAnalysisThreads = new List<Thread>();

        /// <summary>
        /// Stores the size and re-lays out the window at once. newResolution reads getInstance, so
        /// this expects a window to have been constructed first.
        /// </summary>
        public static void setWindowResolution(int width, int height)
        {
            mainWindowWidth = width;
            mainWindowHeight = height;
            newResolution();
        }

        /// <summary>
        /// Only the slash direction changes, and no trailing separator is added. For example,
        /// "C:/data/proj/" becomes "C:\data\proj\".
        /// </summary>
        public static void setProjectPath(string fullPath)
        {
            projectPath = fullPath.Replace('/', '\\');
        }

        public static void setLibraryPath(string fullPath)
        {
            libraryPath = fullPath;
        }

        /// <summary>
        /// For example, the name "match1" gives projectFile "match1_videos.xml".
        /// </summary>
        public static void setProjectName(string name)
        {
            projectName = name;
            projectFile = name + "_videos.xml";
        }

        /// <summary>
        /// Unlike saveInfoToXML, this inserts a backslash between folder and file name. For
        /// example, ("C:\p", "m") gives "C:\p\m_videos.xml".
        /// </summary>
        public static string GetVideoProjectFile(string a_projectPath, string a_projectName)
        {
            return a_projectPath + @"\" + a_projectName + "_videos.xml";
        }

        public static void setUseSecondDisplay(bool wantToUse)
        {
            useSecondDisplay = wantToUse;
        }

        public static void setLanguage(string language)
        {
            MultiLanguage.getInstance().changeLanguage(language);
        }

        public static void setFFMPEGDir(string path)
        {
            FFMPEGDir = path;
        }

        /// <summary>
        /// Both constructors go through init; this one passes null, so userID is left as it is.
        /// </summary>
        public MainWindow()
        {
            init(null);
        }

        public MainWindow(String userId)
        {
            init(userId);
        }

        /// <summary>
        /// Stores this window as the singleton before the path check, so getInstance returns it
        /// even when a path is missing and no components were created. With all three paths set,
        /// init builds the XAML tree, makes sure the project, library and library temp folders
        /// exist, and loads both libraries. newResolution is deferred to Loaded, because before
        /// that PresentationSource.FromVisual yields null and the sizing block would be skipped.
        /// </summary>
        public void init(string userId)
        {
            if (userId != null)
            {
                userID = userId;
            }

            // Manual placement leaves Left and Top to newResolution, which centres the window
            // itself.
            WindowStartupLocation = WindowStartupLocation.Manual;
            singletonInstance = this;
            if (projectPath != null && libraryPath != null && projectFile != null)
            {
                InitializeComponent();

                videoAnalysisMainWindow.Title = MultiLanguage.getInstance().getText(59);

                if (!Directory.Exists(projectPath))
                {
                    Directory.CreateDirectory(projectPath);
                }

                if (!Directory.Exists(libraryPath))
                {
                    Directory.CreateDirectory(libraryPath);
                }

                if (!Directory.Exists(libraryPath + "temp//"))
                {
                    Directory.CreateDirectory(libraryPath + "temp//");
                }

                // The shared video library is loaded through a static call on Library, then the
                // project's own video list through the ProjectLibrary singleton, using projectPath
                // and projectFile.
                Library.loadLibrary(libraryPath);
                ProjectLibrary.getInstance().loadLibrary(projectPath, projectFile);

                this.Loaded += delegate(Object b, RoutedEventArgs e)
                {
                    newResolution();
                };
            }
        }

        /// <summary>
        /// Converts the requested pixel size into WPF units with the window's device transform,
        /// scales the main grid by the same factors, and centres the window on the primary screen.
        /// It then makes each panel recompute its layout, but only once all seven panel singletons
        /// exist.
        /// </summary>
        public static void newResolution()
        {
            // Example: 1920x1080 requested on a 1920x1080 primary screen sets full screen;
            // 1280x720 on the same screen does not.
            if (mainWindowHeight != System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height
                || mainWindowWidth != System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width)
                isFullScreen = false;
            else
                isFullScreen = true;

            MainWindow w = getInstance();
            var source = PresentationSource.FromVisual(w);
            double workingScreenWidth;
            double workingScreenHeight;

            if (source != null)
            {
                // TransformFromDevice maps physical pixels to WPF units. Example: 1280 pixels at
                // 125% scaling (M11 = 0.8) gives a Width of 1024.
                getInstance().Width = mainWindowWidth * source.CompositionTarget.TransformFromDevice.M11;
                getInstance().Height = mainWindowHeight * source.CompositionTarget.TransformFromDevice.M22;

                // Full-screen mode centres against the whole screen bounds. Otherwise the working
                // area is used, which excludes the taskbar.
                if (isFullScreen == true)
                {
                    workingScreenWidth = Screen.PrimaryScreen.Bounds.Width * source.CompositionTarget.TransformFromDevice.M11;
                    workingScreenHeight = Screen.PrimaryScreen.Bounds.Height * source.CompositionTarget.TransformFromDevice.M22;
                }
                else
                {
                    workingScreenWidth = Screen.PrimaryScreen.WorkingArea.Width * source.CompositionTarget.TransformFromDevice.M11;
                    workingScreenHeight = Screen.PrimaryScreen.WorkingArea.Height * source.CompositionTarget.TransformFromDevice.M22;
                }

                // The grid's content is scaled by the same device-to-WPF factors that were applied
                // to the window size.
                w.mainWindowGrid.LayoutTransform = new ScaleTransform(source.CompositionTarget.TransformFromDevice.M11, source.CompositionTarget.TransformFromDevice.M22);
                // Centring example: a working width of 1536 units and a Width of 1024 give Left =
                // Bounds.X + 256.
                getInstance().Left = Screen.PrimaryScreen.Bounds.X + (workingScreenWidth - w.Width) / 2;
                getInstance().Top = Screen.PrimaryScreen.Bounds.Y + (workingScreenHeight - w.Height) / 2;
            }

            //update Positions
            if (TopToolbar.getInstance() != null
                && BottomToolbar.getInstance() != null
                && videoStage.getInstance() != null
                && SeekBar.getInstance() != null
                && BottomBookmarks.getInstance() != null
                && ProjectLibrary.getInstance() != null
                && SidebarPlaylist.getInstance() != null)
            {
                // When this layout block runs, the toolbars are resized first, then the stage,
                // seek bar, bookmarks and side panels.
                TopToolbar.getInstance().updateTopToolbarWidth();
                BottomToolbar.getInstance().updateBottomToolbarWidth();

                // The second-monitor button is unchecked while the stage, seek bar and panels are
                // resized, and it is checked again only after all of them, so its checked state is
                // applied again on top of the new layout.
                bool secondWasCheck = false;
                if (TopToolbar.getInstance().btnSecondMonitor.IsChecked == true)
                {
                    secondWasCheck = true;
                    TopToolbar.getInstance().btnSecondMonitor.IsChecked = false;
                }
                videoStage.getInstance().updateVideoStageWidth();
                SeekBar.getInstance().updateSeekbarWidth();
                // The stage position is treated as ticks and divided by
                // TimeSpan.TicksPerMillisecond (10,000). For example, 50,000,000 ticks puts the
                // seek bar at 5000 ms.
                SeekBar.getInstance().updateVideoSeekbar(videoStage.getInstance().getVideoPosition() / TimeSpan.TicksPerMillisecond);
                // Seek bar flags are removed before BottomBookmarks.updateBookmarks runs.
                SeekBar.getInstance().removeAllFlags();
                BottomBookmarks.getInstance().updateBookmarks();
                videoStage.getInstance().bestFit();
                ProjectLibrary.getInstance().updateProjectLibraryWidth();
                SidebarPlaylist.getInstance().updateSidebarPlaylistWidth();
                SidebarPlaylist.getInstance().updateSidebarPlaylistHeight();

                // The Library dialog is not part of the null guard above, so it is repositioned
                // only when an instance exists.
                if (Library.getInstance() != null)
                    Library.getInstance().updateLibraryDialogPosition();

                if (secondWasCheck)
                {
                    TopToolbar.getInstance().btnSecondMonitor.IsChecked = true;
                }

            }
        }

        /// <summary>
        /// Returns the most recently constructed window, or null before any has been constructed.
        /// </summary>
        public static MainWindow getInstance()
        {
            return singletonInstance;
        }

        /// <summary>
        /// Appends a line to temp\log.txt under libraryPath, prefixed with day/month/year (no zero
        /// padding) and the time of day, then echoes the message to the console. If libraryPath is
        /// null, string concatenation gives the relative path temp\log.txt. Any exception is
        /// swallowed, so Log never throws to its caller, and the console write is skipped when the
        /// file write fails.
        /// </summary>
        public static void Log(string message)
        {
            try
            {
                File.AppendAllText(libraryPath + "temp\\log.txt", DateTime.Now.Day
                    + "/" + DateTime.Now.Month + "/" + DateTime.Now.Year + " " + DateTime.Now.TimeOfDay
                    + ": " + message + "\r\n");

                Console.WriteLine(message);
            }
            catch
            {
                return;
            }
        }

        /// <summary>
        /// Closed follows Closing in WPF, so everything has already been saved by the time this
        /// runs. Each thumb_*.png file in the library temp folder is deleted separately, and a
        /// failed deletion is logged without stopping the loop.
        /// </summary>
        private void videoAnalysisMainWindow_Closed(object sender, EventArgs e)
        {
            userID = null;

            if (libraryPath != null)
            {
                // The pattern matches only files starting with "thumb_" and ending in ".png";
                // other temp files, including log.txt, are kept.
                string[] thumb_files = Directory.GetFiles(libraryPath + "temp\\", "thumb_*.png");
                foreach (string file in thumb_files)
                {
                    try
                    {
                        File.Delete(file);
                    }
                    catch (Exception ee)
                    {
                        Log("Failed to delete file on close: " + file + "\n" + ee.Message);
                    }
                }
            }

            // With these cleared, a later MainWindow constructed without calling the setters again
            // skips the loading block in init.
            libraryPath = null;
            projectFile = null;
            projectPath = null;
            projectName = null;

            // Each registered thread is aborted, and the list is then emptied so the next window
            // starts with none.
            foreach (Thread t in videoAnalysisThreads)
            {
                t.Abort();
            }
            videoAnalysisThreads.Clear();
        }

        /// <summary>
        /// Playback is shut down before any saving: the seek-bar timer stops, the stage is flagged
        /// to exit and its stroke thread is aborted, and the extended monitor window is emptied,
        /// closed and forgotten. The bookmarks are stored next, and the library and project XML
        /// files are written last.
        /// </summary>
        private void videoAnalysisMainWindow_Closing(object sender, CancelEventArgs e)
        {   
            SeekBar.getInstance().timer_updateVideoSeekBar.Stop();
            videoStage.getInstance().exit = true;
            videoStage.getInstance().m_drawStrokesThread.Abort();
            if (videoStage.getInstance().extendedMonitorWindow != null)
            {
                videoStage.getInstance().extendedMonitorWindow.Content = null;
                videoStage.getInstance().extendedMonitorWindow.Close();
                videoStage.getInstance().extendedMonitorWindow = null;
            }
            // A currentVideoID of -1 means no video is open. Otherwise that video's bookmarks are
            // saved before the XML writers run.
            if (ProjectLibrary.getInstance().currentVideoID != -1)
                BottomBookmarks.getInstance().saveBookmarks(ProjectLibrary.getInstance().currentVideoID);

            //save videos in library
            if (libraryPath != null)
            {
                saveProjectLibraryInfoToXML();
                // lstLibraryVideos is static, so it is emptied after writing to keep its entries
                // from carrying over into a later window.
                Library.lstLibraryVideos.Clear();
            }


            if (projectPath != null && projectFile != null)
            {
                saveInfoToXML();
            }
        }

        /// <summary>
        /// Runs the same saving steps as Closing, but leaves playback running and the library list
        /// filled, so it can be called while the user is still working.
        /// </summary>
        public void saveProject()
        {
            if (ProjectLibrary.getInstance().currentVideoID != -1)
                BottomBookmarks.getInstance().saveBookmarks(ProjectLibrary.getInstance().currentVideoID);

            //save videos in library
            if (libraryPath != null)
            {
                saveProjectLibraryInfoToXML();
            }

            if (projectPath != null && projectFile != null)
            {
                saveInfoToXML();
            }
        }

        //---------------Methods used for Saving an existing project-------------------------//

        private void saveInfoToXML()
        {
            // Writes the project file as a videos root with a count attribute and one videoIndex
            // per child of the project panel, in panel order, whose id is the loop index i. A
            // Playlist element of videoID and bookmarkNumber pairs follows inside the same root.
            // If projectPath cannot be created, the error is logged and nothing is written.
            if (!Directory.Exists(projectPath))
            {
                try
                {
                    Directory.CreateDirectory(projectPath);
                }
                catch
                {
                    Log("Erro ao tentar criar o diretório " + projectPath + " favor verificar permissões de escrita. (saveVideoInfo@VideoControl.xml.cs)");
                    return;
                }
            }
            try
            {
                // Every child of stkpanelProjectLibrary is cast to videoThumbnail below, so the
                // panel is expected to hold only those.
                int count = ProjectLibrary.getInstance().stkpanelProjectLibrary.Children.Count;
                // projectPath is concatenated directly with projectFile, so it must already end in
                // a separator; setProjectPath does not add one. Any exception below is logged,
                // and the writer is not closed.
                XmlTextWriter writer = new XmlTextWriter(projectPath + projectFile, null);
                writer.Formatting = Formatting.Indented;
                writer.Indentation = 2;

                writer.WriteStartDocument();
                writer.WriteStartElement("videos");
                writer.WriteAttributeString("count", count.ToString());
                writer.WriteWhitespace("\r\n");
                // Each videoIndex holds, in order: videoName, videoFile, audioFile, bookmarkList,
                // thumbnail, inkAnnotation, textList and videoDimensions.
                for (int i = 0; i < count; i++)
                {
                    videoThumbnail thumb = (videoThumbnail)ProjectLibrary.getInstance().stkpanelProjectLibrary.Children[i];
                    writer.WriteStartElement("videoIndex");
                    writer.WriteAttributeString("id", i.ToString());
                    writer.WriteAttributeString("videoCreationDate", thumb.creationDate);
                    // The invariant culture keeps the decimal point a dot on every locale. For
                    // example, 12.5 is written as "12.5", never "12,5".
                    writer.WriteAttributeString("videoLength", thumb.videoLength.ToString(System.Globalization.CultureInfo.InvariantCulture));
                    writer.WriteWhitespace("\r\n");
                    // An empty name is replaced by a single space in the thumbnail object itself,
                    // not only in the file, so the open thumbnail keeps the space afterwards.
                    if (thumb.videoName.Length == 0) thumb.videoName = " ";
                    writer.WriteElementString("videoName", thumb.videoName);
                    writer.WriteWhitespace("\r\n");
                    writer.WriteElementString("videoFile", thumb.videoFile);
                    writer.WriteWhitespace("\r\n");
                    writer.WriteElementString("audioFile", thumb.audioFile);
                    writer.WriteWhitespace("\r\n");
                    writer.WriteStartElement("bookmarkList");
                    // A one-space text node goes before any children, so an empty list is still
                    // written with an opening and closing tag instead of a self-closing element.
                    writer.WriteString(" ");
                    writer.WriteWhitespace("\r\n");
                    for (int j = 0; j < thumb.videoBookmarkList.Count; j++)
                    {
                        writer.WriteStartElement("bookmark");
                        // Each bookmark stores its start and end times and relative displacements
                        // as invariant-culture attributes, plus its comment.
                        writer.WriteAttributeString("startTime", thumb.videoBookmarkList[j].startTime.ToString(System.Globalization.CultureInfo.InvariantCulture));
                        writer.WriteAttributeString("startRelativePos", thumb.videoBookmarkList[j].startRelativeDisplacement.ToString(System.Globalization.CultureInfo.InvariantCulture));
                        writer.WriteAttributeString("endTime", thumb.videoBookmarkList[j].endTime.ToString(System.Globalization.CultureInfo.InvariantCulture));
                        writer.WriteAttributeString("endRelativePos", thumb.videoBookmarkList[j].endRelativeDisplacement.ToString(System.Globalization.CultureInfo.InvariantCulture));
                        writer.WriteAttributeString("comment", thumb.videoBookmarkList[j].comment.ToString(System.Globalization.CultureInfo.InvariantCulture));
                        writer.WriteEndElement();
                        writer.WriteWhitespace("\r\n");
                    }
                    writer.WriteEndElement();
                    writer.WriteWhitespace("\r\n");

                    #region saveThumb
                    /*Saving video Thumb Image*/
                    //Needed to save the image
                    ImageSource m_source = thumb.videoThumbnailImage.Source;
                    // The thumbnail is redrawn at its own size into a 96-dpi Pbgra32 bitmap,
                    // PNG-encoded in memory, and stored as base64 with its byte count in the
                    // Length attribute. At 96 dpi one WPF unit is one pixel, so a 160x90 source
                    // gives a 160x90 PNG.
                    DrawingVisual drawingVisual = new DrawingVisual();
                    DrawingContext drawingContext = drawingVisual.RenderOpen();
                    drawingContext.DrawImage(m_source, new Rect(0, 0, m_source.Width, m_source.Height));
                    drawingContext.Close();
                    // The casts to int truncate fractional sizes. For example, a source 159.7
                    // units wide renders into a bitmap 159 pixels wide.
                    RenderTargetBitmap m_bitmap = new RenderTargetBitmap((int)m_source.Width, (int)m_source.Height, 96, 96, PixelFormats.Pbgra32);
                    m_bitmap.Render(drawingVisual);
                    // Create a Png encoder
                    PngBitmapEncoder m_encoder = new PngBitmapEncoder();
                    m_encoder.Frames.Add(BitmapFrame.Create(m_bitmap));
                    //Save it and wait
                    System.IO.MemoryStream m_memoryStream = new System.IO.MemoryStream();
                    m_encoder.Save(m_memoryStream);
                    writer.WriteStartElement("thumbnail");
                    writer.WriteAttributeString("Length", m_memoryStream.ToArray().Length.ToString());
                    writer.WriteWhitespace("\r\n");
                    writer.WriteBase64(m_memoryStream.ToArray(), 0, m_memoryStream.ToArray().Length);
                    m_memoryStream.Close();
                    writer.WriteWhitespace("\r\n");
                    writer.WriteEndElement();
                    writer.WriteWhitespace("\r\n");
                    #endregion

                    // With ink history turned off in VideoSettings, the in-memory stroke list is
                    // emptied before writing, so both the saved file and the open thumbnail lose
                    // their strokes.
                    if (!VideoSettings.inkHistory) thumb.m_strokeList.Clear();

                    WriteInkAnnotation(writer, thumb.m_strokeList);
                    WriteTextList(writer, thumb.m_textBoxList);
                    #region saveVideoDimensions
                    /*Saving Video MediaElement dimension */
                    writer.WriteStartElement("videoDimensions");
                    // The stored width and height are the video dimensions held by the thumbnail,
                    // written with the invariant culture.
                    writer.WriteAttributeString("width", thumb.videoWidth.ToString(System.Globalization.CultureInfo.InvariantCulture));
                    writer.WriteAttributeString("height", thumb.videoHeight.ToString(System.Globalization.CultureInfo.InvariantCulture));
                    writer.WriteEndElement();
                    writer.WriteWhitespace("\r\n");
                    #endregion

                    writer.WriteEndElement();
                    writer.WriteWhitespace("\r\n");
                }



                // Playlist is a sibling of the videoIndex elements inside the same videos root,
                // written after all of them; the root's count attribute covers only the videos.
                writer.WriteStartElement("Playlist");
                writer.WriteString(" ");
                writer.WriteWhitespace("\r\n");
                for (int i = 0; i < SidebarPlaylist.getInstance().playlist.playlistItems.Count; i++)
                {
                    writer.WriteStartElement("PlaylistItem");
                    // Each playlist item refers to a video by its videoID and to a bookmark by
                    // bookmarkNumber. It does not embed either one.
                    writer.WriteAttributeString("videoID", SidebarPlaylist.getInstance().playlist.playlistItems[i].videoID.ToString());
                    writer.WriteAttributeString("bookmarkNumber", SidebarPlaylist.getInstance().playlist.playlistItems[i].bookmarkNumber.ToString());
                    writer.WriteEndElement();
                    writer.WriteWhitespace("\r\n");
                }
                writer.WriteEndElement();
                writer.WriteWhitespace("\r\n");

                writer.WriteEndElement();
                writer.WriteWhitespace("\r\n");
                writer.WriteEndDocument();

                writer.Close();
            }
            catch (Exception ex)
            {
                Log("Failed to save project file: " + projectPath + projectFile + "\n" + ex.Message);
                return;
            }
        }

        /// <summary>
        /// Copies the strokes into a StrokeCollection and saves it to memory in Ink Serialized
        /// Format, then writes those bytes as base64 with their length. An empty list still
        /// produces an inkAnnotation element. The resolution attribute records mainWindowWidth at
        /// save time.
        /// </summary>
        private void WriteInkAnnotation(XmlTextWriter writer, List<Stroke> strokeList)
        {
            /*Essa rotina gerencia o stroke. Na pratica o stroke eh serializado em memorystream.*/
            writer.WriteStartElement("inkAnnotation");
            writer.WriteAttributeString("resolution", mainWindowWidth.ToString());
            System.IO.MemoryStream m_memoryStream = new System.IO.MemoryStream();
            StrokeCollection tempCollection = new StrokeCollection();
            // The copy is needed because Save is defined on StrokeCollection, not on List<Stroke>.
            foreach (Stroke strk in strokeList) tempCollection.Add(strk);
            tempCollection.Save(m_memoryStream);
            writer.WriteAttributeString("Length", m_memoryStream.ToArray().Length.ToString());
            writer.WriteBase64(m_memoryStream.ToArray(), 0, m_memoryStream.ToArray().Length);
            m_memoryStream.Close();
            writer.WriteEndElement();
            writer.WriteWhitespace("\r\n");
        }

        /// <summary>
        /// Writes one textElement per text box, holding all of its state as attributes of a single
        /// element. An empty list gives an empty textList element.
        /// </summary>
        private void WriteTextList(XmlTextWriter writer, List<VATextBox> tbList)
        {
            writer.WriteStartElement("textList");
            foreach (VATextBox tb in tbList)
            {
                writer.WriteStartElement("textElement");
                // Font size, start time and positions use the invariant culture. The booleans and
                // the resolution are written with plain ToString, so booleans appear as "True" or
                // "False".
                writer.WriteAttributeString("fontSize", tb.m_model.fontSize.ToString(System.Globalization.CultureInfo.InvariantCulture));
                writer.WriteAttributeString("bgColor", tb.m_model.bgColor);
                writer.WriteAttributeString("textColor", tb.m_model.textColor);
                writer.WriteAttributeString("transparentBGColor", tb.m_model.transparentBGButton.ToString());
                writer.WriteAttributeString("startTime", tb.m_startTime.ToString(System.Globalization.CultureInfo.InvariantCulture));
                writer.WriteAttributeString("isPause", tb.m_isPause.ToString());
                // The text goes into an attribute, which XmlTextWriter escapes, so quotes,
                // ampersands and angle brackets in it are stored safely.
                writer.WriteAttributeString("text", tb.m_model.text);
                writer.WriteAttributeString("x", tb.m_Position.X.ToString(System.Globalization.CultureInfo.InvariantCulture));
                writer.WriteAttributeString("y", tb.m_Position.Y.ToString(System.Globalization.CultureInfo.InvariantCulture));
                // relaviteBoxPoint is written under the names relativeBoxX and relativeBoxY.
                writer.WriteAttributeString("relativeBoxX", tb.relaviteBoxPoint.X.ToString(System.Globalization.CultureInfo.InvariantCulture));
                writer.WriteAttributeString("relativeBoxY", tb.relaviteBoxPoint.Y.ToString(System.Globalization.CultureInfo.InvariantCulture));
                writer.WriteAttributeString("resolution", tb.m_Resolution.ToString());
                writer.WriteEndElement();
                writer.WriteWhitespace("\r\n");
            }
            writer.WriteEndElement();
            writer.WriteWhitespace("\r\n");
        }

        /// <summary>
        /// Writes libraryPath plus "videos.xml" from the static Library.lstLibraryVideos list. Each
        /// entry holds the same name, file, audio and thumbnail fields as a project entry, but no
        /// bookmarks, ink, text, dimensions or playlist. A folder that cannot be created is logged
        /// and the method returns.
        /// </summary>
        private void saveProjectLibraryInfoToXML()
        {
            if (!Directory.Exists(libraryPath))
            {
                try
                {
                    Directory.CreateDirectory(libraryPath);
                }
                catch
                {
                    Log("Erro ao tentar criar o diretório " + libraryPath + " favor verificar permissões de escrita. (saveProjectLibraryInfo@VideoControl.xml.cs)");
                    return;
                }
            }
            try
            {
                int count = Library.lstLibraryVideos.Count;
                XmlTextWriter writer = new XmlTextWriter(libraryPath + "videos.xml", null);
                writer.Formatting = Formatting.Indented;
                writer.Indentation = 2;

                writer.WriteStartDocument();
                writer.WriteStartElement("videos");
                writer.WriteAttributeString("count", count.ToString());
                writer.WriteWhitespace("\r\n");
                for (int i = 0; i < count; i++)
                {
                    // The id attribute written below is the position in lstLibraryVideos, so it
                    // changes whenever entries are reordered or removed.
                    LibraryVideoThumbnailNS.LibraryVideoThumbnail thumb = Library.lstLibraryVideos.ElementAt(i);
                    writer.WriteStartElement("videoIndex");
                    writer.WriteAttributeString("id", i.ToString());
                    writer.WriteAttributeString("videoCreationDate", thumb.creationDate);

                    writer.WriteAttributeString("videoLength", thumb.videoLength.ToString(System.Globalization.CultureInfo.InvariantCulture));
                    writer.WriteWhitespace("\r\n");
                    writer.WriteWhitespace("\r\n");
                    // The same empty-name rule as the project file applies: the library thumbnail
                    // itself is given a single space.
                    if (thumb.videoName.Length == 0) thumb.videoName = " ";
                    writer.WriteElementString("videoName", thumb.videoName);
                    writer.WriteWhitespace("\r\n");
                    writer.WriteElementString("videoFile", thumb.videoFile);
                    writer.WriteWhitespace("\r\n");
                    writer.WriteElementString("audioFile", thumb.audioFile);
                    writer.WriteWhitespace("\r\n");

                    #region saveThumb
                    /*Saving video Thumb Image*/
                    //Needed to save the image
                    ImageSource m_source = thumb.videoThumbnailImage.Source;
                    DrawingVisual drawingVisual = new DrawingVisual();
                    DrawingContext drawingContext = drawingVisual.RenderOpen();
                    drawingContext.DrawImage(m_source, new Rect(0, 0, m_source.Width, m_source.Height));
                    drawingContext.Close();
                    RenderTargetBitmap m_bitmap = new RenderTargetBitmap((int)m_source.Width, (int)m_source.Height, 96, 96, PixelFormats.Pbgra32);
                    m_bitmap.Render(drawingVisual);
                    // Create a Png encoder
                    PngBitmapEncoder m_encoder = new PngBitmapEncoder();
                    m_encoder.Frames.Add(BitmapFrame.Create(m_bitmap));
                    //Save it and wait
                    System.IO.MemoryStream m_memoryStream = new System.IO.MemoryStream();
                    m_encoder.Save(m_memoryStream);
                    writer.WriteStartElement("thumbnail");
                    writer.WriteAttributeString("Length", m_memoryStream.ToArray().Length.ToString());
                    writer.WriteWhitespace("\r\n");
                    writer.WriteBase64(m_memoryStream.ToArray(), 0, m_memoryStream.ToArray().Length);
                    m_memoryStream.Close();
                    writer.WriteWhitespace("\r\n");
                    writer.WriteEndElement();
                    writer.WriteWhitespace("\r\n");
                    #endregion

                    writer.WriteEndElement();
                    writer.WriteWhitespace("\r\n");
                }

                writer.WriteEndElement();
                writer.WriteWhitespace("\r\n");
                writer.WriteEndDocument();

                writer.Close();
            }
            catch (Exception ex)
            {
                Log("Failed to save library file: " + libraryPath + "videos.xml\n" + ex.Message);
                return;
            }
        }

        /// <summary>
        /// Close is requested when no project file is set. After that, resizing is limited to
        /// minimise only, and VideoSettings are loaded and then applied, in that order.
        /// </summary>
        private void videoAnalysisMainWindow_Loaded(object sender, RoutedEventArgs e)
        {
            if (projectFile == null)
            {
                Close();
            }

            // With CanMinimize, the user cannot drag-resize or maximise the window, so its size
            // comes only from newResolution.
            ResizeMode = ResizeMode.CanMinimize;

            //carrega configurações.
            VideoSettings.loadSettings();
            VideoSettings.applySettings();
        }

        /// <summary>
        /// A mouse press on this element unchecks the project library and playlist buttons and
        /// closes the bookmark comment box.
        /// </summary>
        private void hideProjectLibrary_MouseDown(object sender, MouseButtonEventArgs e)
        {
            TopToolbar.getInstance().btnProjectLibrary_Uncheck();
            TopToolbar.getInstance().btnPlaylist_Uncheck(true);
            BottomBookmarks.getInstance().btnInfoBookmark_Uncheck();
        }

        /// <summary>
        /// Nothing here runs while BottomPenTools.textMode is on, so every key passes through
        /// untouched. Each branch sets Handled only when it acts; an unhandled key keeps routing to
        /// the focused control.
        /// </summary>
        private void videoAnalysisMainWindow_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            /*Aqui fica todos os atalhos*/
            if (!BottomPenToolsNS.BottomPenTools.textMode)
            {
                // Escape closes one thing per press, in this priority: title editing, then the
                // bookmark comment box, then the project library, then the playlist. Each branch
                // returns after acting.
                if (e.Key.Equals(Key.Escape))
                {
                    if (isEditingText)
                    {
                        TopToolbar.getInstance().txtVideoTitle.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next)); //kind of lose-focus
                        isEditingText = false;
                        e.Handled = true;
                        return;
                    }
                    if (BottomBookmarks.getInstance().IsEnabled
                        && BottomBookmarks.getInstance().txtBookmark.Visibility == System.Windows.Visibility.Visible)
                    {
                        BottomBookmarks.getInstance().btnInfoBookmark_Uncheck();
                        e.Handled = true;
                        return;
                    }
                    if (TopToolbar.getInstance().btnProjectLibrary_IsChecked)
                    {
                        TopToolbar.getInstance().btnProjectLibrary_Uncheck();
                        e.Handled = true;
                        return;
                    }
                    if (TopToolbar.getInstance().btnPlaylist_IsChecked)
                    {
                        TopToolbar.getInstance().btnPlaylist_Uncheck(true);
                        e.Handled = true;
                        return;
                    }
                }

                // After the Escape checks, isEditingText blocks every remaining shortcut, so
                // letters typed into the title are not taken as commands.
                if (isEditingText)
                {
                    return;
                }
                // V toggles the project library in every language, unlike the letter shortcuts
                // further down.
                if (e.Key.Equals(Key.V))
                {
                    if (TopToolbar.getInstance().btnProjectLibrary_IsChecked)
                    {
                        TopToolbar.getInstance().btnProjectLibrary_Uncheck();
                    }
                    else
                    {
                        TopToolbar.getInstance().btnProjectLibrary_Check();
                    }
                    e.Handled = true;
                }
                else if (e.Key.Equals(Key.Space))
                {
                    // Space toggles play and pause only while the bottom controls are enabled;
                    // otherwise the key stays unhandled.
                    if (BottomControls.getInstance().IsEnabled)
                    {
                        if (BottomControls.getInstance().btnPlay_isChecked)
                        {
                            BottomControls.getInstance().btnPlay_Uncheck(true);
                        }
                        else
                        {
                            BottomControls.getInstance().btnPlay_Check();
                        }
                        e.Handled = true;
                    }
                }
                else if (e.Key.Equals(Key.Left)
                    && Keyboard.Modifiers != ModifierKeys.Control)
                {
                    // Only an exact Control modifier is excluded, so Shift+Left, Alt+Left and
                    // Ctrl+Shift+Left still seek by -5 through MediaSeekDelta.
                    if (BottomControls.getInstance().IsEnabled)
                    {
                        if (videoStage.getInstance() != null)
                        {
                            videoStage.getInstance().MediaSeekDelta(-5);
                        }
                        e.Handled = true;
                    }
                }
                else if (e.Key.Equals(Key.Right)
                    && Keyboard.Modifiers != ModifierKeys.Control)
                {
                    // Right seeks by +5 and is gated on BottomBookmarks being enabled; as with
                    // Left, only an exact Control modifier sends it to the bookmark branch
                    // instead.
                    if (BottomBookmarks.getInstance().IsEnabled)
                    {
                        if (videoStage.getInstance() != null)
                        {
                            videoStage.getInstance().MediaSeekDelta(5);
                        }
                        e.Handled = true;
                    }
                }
                else if (Keyboard.Modifiers == ModifierKeys.Control
                    && e.Key.Equals(Key.Left))
                {
                    // Ctrl+Left moves to the previous bookmark only while that button is enabled.
                    // When the button is disabled, the key is left unhandled.
                    if (BottomBookmarks.getInstance().IsEnabled
                        && BottomBookmarks.getInstance().btnPrevBookmark.IsEnabled)
                    {
                        BottomBookmarks.getInstance().changeToPrevBookmark();
                        e.Handled = true;
                    }
                }
                else if (Keyboard.Modifiers == ModifierKeys.Control
                    && e.Key.Equals(Key.Right))
                {
                    // Ctrl+Right is the mirror of Ctrl+Left and depends on the next-bookmark
                    // button being enabled.
                    if (BottomBookmarks.getInstance().IsEnabled
                        && BottomBookmarks.getInstance().btnNextBookmark.IsEnabled)
                    {
                        BottomBookmarks.getInstance().changeToNextBookmark();
                        e.Handled = true;
                    }
                }
                else if (e.Key.Equals(Key.Add) || e.Key.Equals(Key.OemPlus))
                {
                    // Both the keypad plus and the main-keyboard plus add a bookmark.
                    if (BottomBookmarks.getInstance().IsEnabled)
                    {
                        BottomBookmarks.getInstance().addBookmark();
                        e.Handled = true;
                    }
                }
                else if (e.Key.Equals(Key.C))
                {
                    // C toggles the comment box only when a bookmark is selected, opening the box
                    // if it is hidden and closing it if it is visible.
                    if (BottomBookmarks.getInstance().IsEnabled
                        && BottomBookmarks.getInstance().currentBookmark != null)
                    {
                        if (BottomBookmarks.getInstance().txtBookmark.Visibility == System.Windows.Visibility.Visible)
                        {
                            BottomBookmarks.getInstance().btnInfoBookmark_Uncheck();
                        }
                        else
                        {
                            BottomBookmarks.getInstance().btnInfoBookmark_Check();
                        }
                        e.Handled = true;
                    }
                }
                else
                {
                    // The letter shortcuts depend on the current language, compared
                    // case-insensitively: in Portuguese, B is the library and L the playlist; in
                    // English, L is the library and P the playlist. Any other language gets
                    // neither.
                    if (MultiLanguage.getInstance().getLanguage().Equals("Portuguese", StringComparison.InvariantCultureIgnoreCase))
                    {
                        if (e.Key.Equals(Key.B))
                        {
                            // Opening the library first checks the project library through the
                            // toolbar and then checks btnLibrary. Closing it only unchecks
                            // btnLibrary and leaves the project library open.
                            if (ProjectLibrary.getInstance().btnLibrary.IsChecked == true)
                            {
                                ProjectLibrary.getInstance().btnLibrary.IsChecked = false;
                            }
                            else
                            {
                                TopToolbar.getInstance().btnProjectLibrary_Check();
                                ProjectLibrary.getInstance().btnLibrary.IsChecked = true;
                            }
                            e.Handled = true;
                        }
                        else if (e.Key.Equals(Key.L))
                        {
                            if (TopToolbar.getInstance().btnPlaylist_IsChecked)
                            {
                                TopToolbar.getInstance().btnPlaylist_Uncheck(true);
                            }
                            else
                            {
                                TopToolbar.getInstance().btnPlaylist_Check();
                            }
                            e.Handled = true;
                        }
                    }
                    else if (MultiLanguage.getInstance().getLanguage().Equals("English", StringComparison.InvariantCultureIgnoreCase))
                    {
                        // Same toggles as the Portuguese branch, mapped to L for the library and P
                        // for the playlist.
                        if (e.Key.Equals(Key.L))
                        {
                            if (ProjectLibrary.getInstance().btnLibrary.IsChecked == true)
                            {
                                ProjectLibrary.getInstance().btnLibrary.IsChecked = false;
                            }
                            else
                            {
                                TopToolbar.getInstance().btnProjectLibrary_Check();
                                ProjectLibrary.getInstance().btnLibrary.IsChecked = true;
                            }
                            e.Handled = true;
                        }
                        else if (e.Key.Equals(Key.P))
                        {
                            if (TopToolbar.getInstance().btnPlaylist_IsChecked)
                            {
                                TopToolbar.getInstance().btnPlaylist_Uncheck(true);
                            }
                            else
                            {
                                TopToolbar.getInstance().btnPlaylist_Check();
                            }
                            e.Handled = true;
                        }
                    }
                }
            }
        }
    }


    
}
