/*
 * Keeps the project's row of video thumbnails in a horizontal scroll panel and tracks which one is
 * loaded through currentVideoID, an index into that panel's children. loadLibrary reads the
 * project XML element by element and builds one videoThumbnail when each videoIndex closes. It
 * then appends any .avi files in the library folder that are not yet known. Videos join the
 * project from a worker thread, which sends a placeholder and later its finished image through the
 * Dispatcher, sharing the addedItem field between those calls, or from the Library dialog opened
 * by btnLibrary. changeToVideo swaps the media and the other panels' state, and removeVideo
 * renumbers so each thumbnail's id matches its position.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Effects;
using System.Windows.Ink;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using System.Xml;
using System.IO;
using Microsoft.Win32;
using videoStageNS;
using System.Threading;
using BottomControlsNS;
using TopToolbarNS;
using BottomToolbarNS;
using SeekBarNS;
using BottomBookmarksNS;
using SidebarPlaylistNS;
using videoAnalysis;
using videoThumbnailNS;
using LibraryVideoThumbnailNS;

namespace projectLibraryNS {
    public partial class ProjectLibrary : UserControl {
        
        /// <summary>
        /// Index into stkpanelProjectLibrary.Children of the video now open, or -1 when none is
        /// open; removeVideo recomputes it after children shift.
        /// </summary>
        public int currentVideoID = -1;
        /// <summary>
        /// Repeats LineLeft/LineRight while the pointer rests on a scroll arrow; the interval
        /// starts at 700 ms and shrinks on each tick.
        /// </summary>
        private DispatcherTimer scrollTimer = new DispatcherTimer();
        /// <summary>
        /// Set by whichever arrow the pointer entered last; scrollTimer_Tick reads it to pick the
        /// scroll direction.
        /// </summary>
        private bool directionIsRight = false;
        /// <summary>
        /// Glow shown around btnLibrary while hovered; its zero depth, colour and blur are set in
        /// the constructor.
        /// </summary>
        DropShadowEffect og = new DropShadowEffect();

        //represents the thumbnail that is on process of being formated when a new Video is added to the Library
        private videoThumbnail addedItem = null;
                
        /// <summary>
        /// Other panels reach this control through getInstance; it stays null until the constructor
        /// has run once.
        /// </summary>
        private static ProjectLibrary singletonInstance = null;

        /// <summary>
        /// Returns the most recently constructed instance, or null if none has been built yet.
        /// </summary>
        public static ProjectLibrary getInstance() {
            return singletonInstance;
        }

        /// <summary>
        /// Configures the scroll timer and hover glow, registers this instance as the singleton and
        /// sets the button tooltip from the MultiLanguage text table.
        /// </summary>
        public ProjectLibrary() {
            this.InitializeComponent();
            scrollTimer.Interval = TimeSpan.FromMilliseconds(700);
            scrollTimer.Tick += new EventHandler(scrollTimer_Tick);

            og.ShadowDepth = 0;
            og.Color = Color.FromRgb(156, 188, 3);
            og.BlurRadius = 10;

            // Each new construction replaces the static reference, so getInstance always returns
            // the newest control.
            singletonInstance = this;

            btnLibrary.ToolTip = MultiLanguage.getInstance().getText(124);
        }
        /// <summary>
        /// Locals gather the fields of the videoIndex currently being read, and its end tag turns
        /// them into a thumbnail. That tag resets id, names, files, image and bookmarksList.
        /// strokeList, textList, the dimensions and videoLength keep their values until an element
        /// of the same name overwrites them.
        /// </summary>
        public void loadLibrary(string projectPath, string projectFile) {
            XmlTextReader reader;

            int id = -1;
            string name = null;
            string videoFile = null;
            string audioFile = null;
            double videoLength = 0;
            string thumbnailFullPath = null;
            Image image = null;
            List<Bookmark> bookmarksList = new List<Bookmark>();
            List<System.Windows.Ink.Stroke> strokeList = new List<System.Windows.Ink.Stroke>();
            List<VATextBox> textList = new List<VATextBox>();

            int originalVideoWidth = 0;
            int originalVideoHeight = 0;

            // A missing project file returns quietly and leaves the panel, playlist and directory
            // scan untouched.
            if (!File.Exists(projectPath + projectFile)) {
                return;
            }
            try {
                reader = new XmlTextReader(projectPath + projectFile);
                // With no resolver, the reader does not fetch external resources such as DTDs
                // referenced by the file.
                reader.XmlResolver = null;
                while (reader.Read()) {
                    switch (reader.NodeType) {
                        case XmlNodeType.Element:
                            switch (reader.Name) {
                                // Each textList element starts a fresh list, so the textElement
                                // entries that follow are collected for the current video only.
                                case "textList":
                                    textList = new List<VATextBox>();
                                    break;
                                case "textElement":
                                // Numbers are read with the invariant culture, so "12.5" means
                                // 12.5 on any system locale. bool.Parse throws on a missing
                                // attribute, and any throw here falls to the outer catch, which
                                // ends the whole load.
                                double fontSize = Convert.ToDouble(reader.GetAttribute("fontSize"), System.Globalization.CultureInfo.InvariantCulture); ;
                                string bgcolor = reader.GetAttribute("bgColor");
                                string textcolor = reader.GetAttribute("textColor");
                                bool transparent = bool.Parse(reader.GetAttribute("transparentBGColor"));
                                long startTime = long.Parse(reader.GetAttribute("startTime"));
                                bool isPause = bool.Parse(reader.GetAttribute("isPause"));
                                string textString = reader.GetAttribute("text");
                                double positionX = Convert.ToDouble(reader.GetAttribute("x"), System.Globalization.CultureInfo.InvariantCulture);
                                double positionY = Convert.ToDouble(reader.GetAttribute("y"), System.Globalization.CultureInfo.InvariantCulture);
                                double relativeBoxX = Convert.ToDouble(reader.GetAttribute("relativeBoxX"), System.Globalization.CultureInfo.InvariantCulture);
                                double relativeBoxY = Convert.ToDouble(reader.GetAttribute("relativeBoxY"), System.Globalization.CultureInfo.InvariantCulture);
                                // Convert.ToInt32 returns 0 for a missing attribute here instead
                                // of throwing.
                                int resolution = Convert.ToInt32(reader.GetAttribute("resolution"));
                                VATextBox vaTextBox = new VATextBox(videoStage.getInstance(), startTime, isPause, textString, transparent, textcolor, bgcolor, fontSize, positionX, positionY, resolution);
                                // The relative box position is stored after construction because
                                // the constructor takes only the absolute x and y.
                                vaTextBox.relaviteBoxPoint = new Point(relativeBoxX, relativeBoxY);

                                textList.Add(vaTextBox);
                                break;
                                case "videos": // attributes: count
                                    // The count attribute is shown in the toolbar label exactly as
                                    // written; later setVideoCount(null) calls recount the panel.
                                    setVideoCount(reader.GetAttribute("count"));
                                    break;
                                case "videoIndex":// attributes: id, videoLength
                                    // A missing id attribute yields 0, not -1, so the video is
                                    // still added. videoLength changes only when its attribute is
                                    // present.
                                    id = Convert.ToInt32(reader.GetAttribute("id"));
                                    if (null != reader.GetAttribute("videoLength")) {
                                        videoLength = Convert.ToDouble(reader.GetAttribute("videoLength"), System.Globalization.CultureInfo.InvariantCulture);
                                    }
                                    break;
                                case "videoName":
                                    // ReadString returns the element's text content, and the check
                                    // turns a null result into an empty name.
                                    name = reader.ReadString();
                                    if(name==null){
                                        name = "";
                                    }
                                    break;
                                case "videoFile":
                                    videoFile = reader.ReadString();
                                    break;
                                case "audioFile":
                                    audioFile = reader.ReadString();
                                    break;
                                case "inkAnnotation":
                                    // loadInkAnnotation consumes the element's base64 content and
                                    // hands back the decoded strokes.
                                    strokeList = loadInkAnnotation(reader);
                                    break;
                                case "videoDimensions":
                                    originalVideoWidth = Convert.ToInt32(reader.GetAttribute("width"));
                                    originalVideoHeight = Convert.ToInt32(reader.GetAttribute("height"));
                                    break;
                                case "bookmarkList":
                                    bookmarksList = new List<Bookmark>();
                                    break;
                                case "bookmark": // attributes :startTime endTime comment
                                    string startT = reader.GetAttribute("startTime").Replace(System.Globalization.CultureInfo.InvariantCulture.NumberFormat.NumberDecimalSeparator[0], System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator[0]);
                                    string startR = reader.GetAttribute("startRelativePos").Replace(System.Globalization.CultureInfo.InvariantCulture.NumberFormat.NumberDecimalSeparator[0], System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator[0]);
                                    string endT = reader.GetAttribute("endTime").Replace(System.Globalization.CultureInfo.InvariantCulture.NumberFormat.NumberDecimalSeparator[0], System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator[0]);
                                    string endR = reader.GetAttribute("endRelativePos").Replace(System.Globalization.CultureInfo.InvariantCulture.NumberFormat.NumberDecimalSeparator[0], System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator[0]);
                                    double startMS = Convert.ToDouble(startT);
                                    double startRelative = Convert.ToDouble(startR);
                                    double endMS = Convert.ToDouble(endT);
                                    double endRelative = Convert.ToDouble(endR);
                                    string comment = reader.GetAttribute("comment");
                                  
                                    // Constructor order is start time, comment, start relative
                                    // position, end time, end relative position.
                                    bookmarksList.Add(new Bookmark( startMS, comment,startRelative, endMS, endRelative));
                                    break;
                                case "loadedPlaylist":
                                    break;
                                case "Playlist":
                                    //load playlist videos
                                    SidebarPlaylist.getInstance().playlist = new Playlist();
                                    break;
                                case "PlaylistItem":
                                    // Each item is a (bookmarkNumber, videoID) pair added to
                                    // whichever playlist the sidebar holds at this moment.
                                    SidebarPlaylist.getInstance().playlist.addBookmark(Convert.ToInt32(reader.GetAttribute("bookmarkNumber")),Convert.ToInt32(reader.GetAttribute("videoID")));
                                    break;
                                case "thumbnail": // length
                                    // Length is the decoded byte count, so the buffer is sized
                                    // exactly and ReadBase64 decodes up to that many bytes.
                                    int length = Convert.ToInt32(reader.GetAttribute("Length"));
                                    byte[] bytebuffer = new byte[length];
                                    reader.ReadBase64(bytebuffer, 0, length);
                                    // A bad image is logged and skipped, leaving image as it was,
                                    // so the video is still added and reading continues.
                                    try {
                                        MemoryStream memorystream = new MemoryStream(bytebuffer);
                                        // Rewinding makes sure BitmapImage decodes from the first
                                        // byte of the buffer.
                                        memorystream.Seek(0, System.IO.SeekOrigin.Begin);

                                        BitmapImage bitmapImage = new BitmapImage();
                                        bitmapImage.BeginInit();
                                        bitmapImage.StreamSource = memorystream;
                                        bitmapImage.EndInit();

                                        image = new Image();
                                        image.Source = bitmapImage;
                                    }catch (Exception e) {
                                        MainWindow.Log("Class: ProjectLibrary, method: loadLibrary. Exception when trying to extract bitmap from XML file: \n" + e.Message);
                                        
                                    }
                                    break;
                                default:
                                    break;
                            }
                            break;
                        case XmlNodeType.EndElement:
                            // Only the closing videoIndex tag builds a thumbnail, so every field
                            // element must sit inside that element to reach it.
                            if (reader.Name == "videoIndex") {
                                if (-1 != id) {
                                    // Arguments come from the locals filled since the last reset,
                                    // including the strokes, bookmarks and text boxes read for
                                    // this video.
                                    videoThumbnail vi = new videoThumbnail(id, name, projectPath, videoFile, thumbnailFullPath, image, bookmarksList, strokeList, originalVideoWidth, originalVideoHeight, videoLength, textList);
                                    // Thumbnails are appended in file order with the id read from
                                    // the file. removeVideo and changeToVideo index Children by
                                    // that id, so the ids are expected to equal the positions.
                                    stkpanelProjectLibrary.Children.Add(vi);
                                }
                                // Clearing the locals here keeps one video's name, files and image
                                // from leaking into the next videoIndex.
                                id = -1;
                                name = null;
                                videoFile = null;
                                audioFile = null;
                                thumbnailFullPath = null;
                                image = null;
                                bookmarksList = null;
                            }
                            break;
                        default:
                            break;
                    }
                }
                reader.Close();
                // The playlist is refreshed only after every PlaylistItem has been read, then new
                // folder files are appended after the saved videos.
                SidebarPlaylist.getInstance().updatePlaylist();
                checkVideosInDirectory();
            } catch (Exception ex) {
                MainWindow.Log("Class: ProjectLibrary, method: loadLibrary. Exception: \n" + ex.Message);
            }
        }
        //adds to the library the videos of the library folder that it does not know yet
        public void checkVideosInDirectory() {
            string extension = "avi";
            List<string> videoFiles = new List<string>();
            // Directory.GetFiles returns full paths, which is why the known entries below are
            // rebuilt as libraryPath + videoFile before comparing.
            foreach (string file in Directory.GetFiles(MainWindow.libraryPath).OfType<string>().ToList()) {
                if (Path.GetExtension(file) == "." + extension) {
                    videoFiles.Add(file);
                }
            }
            List<string> knownFiles = new List<string>();
            foreach (LibraryVideoThumbnail libraryVideo in Library.lstLibraryVideos) {
                knownFiles.Add(MainWindow.libraryPath + libraryVideo.videoFile);
            }
            // Except is a set difference with exact string matching that also drops duplicates, so
            // a path spelled with different case counts as new.
            videoFiles = videoFiles.Except(knownFiles).ToList();
            foreach (string file in videoFiles) {
                string fileName = Path.GetFileName(file);
                // The name is the file name up to its last dot, so "match_01.avi" gives
                // "match_01". Names longer than 30 characters are cut to their first 30.
                string videoName = fileName.Substring(0, fileName.LastIndexOf('.'));
                if (videoName.Length > 30) {
                    videoName = videoName.Remove(30);
                }
                // Runs on the calling thread and registers the file with the Library only; it does
                // not add a thumbnail to this panel.
                addVideoToLibrarySync(videoName, MainWindow.libraryPath, fileName, DateTime.Now.ToShortDateString());
            }
        }
        /// <summary>
        /// Decodes the element's base64 payload into a StrokeCollection, which reads the Ink
        /// Serialized Format, and copies the strokes into a plain list.
        /// </summary>
        private List<System.Windows.Ink.Stroke> loadInkAnnotation(XmlTextReader reader) {
            //At this project loading moment, we cannot load all the ink thumbnails into the StrokeList variable, we need to save them
            //and will be loaded just when the user open the associated video.
            StrokeCollection strokeList = new StrokeCollection();
            List<System.Windows.Ink.Stroke> loadedStrokes = new List<System.Windows.Ink.Stroke>();
            //this string looks like: <inkAnnotation Length="3880">
            int length = Convert.ToInt32(reader.GetAttribute("Length"));
            byte[] byteBuffer = new byte[length];
            reader.ReadBase64(byteBuffer, 0, length);
            MemoryStream memoryStream = new MemoryStream(byteBuffer);
            // The earlier empty collection is replaced by the one parsed from the buffer, and the
            // stream is closed right after.
            strokeList = new StrokeCollection(memoryStream);
            memoryStream.Close();
            // Strokes are copied into a List because videoThumbnail stores strokes as a
            // List<Stroke>.
            foreach (System.Windows.Ink.Stroke el in strokeList) {
                loadedStrokes.Add(el);
            }
            return loadedStrokes;
        }
        public void addVideoToLibrarySync(string videoName, string videoFolder, string videoFileName, string creationDate) {
            // The thumbnail is taken at position 0, and the returned path feeds the four-argument
            // addInfoToThumbnail overload.
            string thumbnailFile = videoThumbnail.createThumbnailImage(new Uri(videoFolder + videoFileName), 0);
            addInfoToThumbnail(videoName, thumbnailFile, videoFolder, videoFileName);
        }
        /// <summary>
        /// Its parameter order matches the seven-argument addInfoToThumbnail overload, which the
        /// worker thread calls through Dispatcher.Invoke.
        /// </summary>
        delegate void addInfoToThumbnailDelegate(string vName, string vFolder, string vFile, string inkAnnotation, string comments, int sec, string thumbnail);
        /// <summary>
        /// Builds a videoThumbnail whose id is the current child count but never adds it to this
        /// panel. It only passes the thumbnail and a PNG copy of its image to
        /// Library.AddVideoToLibrary.
        /// </summary>
        private void addInfoToThumbnail(string vName, string thumbnailFullPath, string vFolder, string vFile) {

            //create thumbnail image
            Image thumbnail = new Image();
            // A null or missing thumbnail path falls back to the image packaged with the
            // application.
            if (null != thumbnailFullPath && File.Exists(thumbnailFullPath)) {
                BitmapImage bitmapImage = new BitmapImage();
                bitmapImage.BeginInit();
                bitmapImage.UriSource = new Uri(thumbnailFullPath);
                // OnLoad decodes the whole file during EndInit, so the bitmap does not keep the
                // thumbnail file open afterwards.
                bitmapImage.CacheOption = BitmapCacheOption.OnLoad; // here
                bitmapImage.EndInit();
                thumbnail.Source = bitmapImage;
            } else { //load default image
                BitmapImage defaultImage = new BitmapImage();
                defaultImage.BeginInit();
                defaultImage.UriSource = new Uri("pack://application:,,,/VideoAnalysis;component/res/thumbnail.png");
                defaultImage.EndInit();
                thumbnail.Source = defaultImage;
            }
            
            videoThumbnail clip = new videoThumbnail(stkpanelProjectLibrary.Children.Count, vName, vFolder, vFile);
            
            ToolTip toolTip = new ToolTip();
            toolTip.Content = vName;
            clip.ToolTip = toolTip;
            clip.videoName = vName;
            clip.videoThumbnailImage.Source = thumbnail.Source;

            //Export the bitmap to be saved in the library file
            ImageSource image = clip.videoThumbnailImage.Source;
            // The image is redrawn into a RenderTargetBitmap at 96 dpi and encoded as PNG to get
            // bytes the library file can store. The (int) casts truncate a 160.7-unit width to 160
            // pixels.
            DrawingVisual drawingVisual = new DrawingVisual();
            DrawingContext drawingContext = drawingVisual.RenderOpen();
            drawingContext.DrawImage(image, new Rect(0, 0,
                image.Width, image.Height));
            drawingContext.Close();
            RenderTargetBitmap target = new RenderTargetBitmap((int)image.Width,
                (int)image.Height, 96, 96, PixelFormats.Pbgra32);
            target.Render(drawingVisual);
            PngBitmapEncoder encoder = new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(target));
            MemoryStream ms = new MemoryStream();
            encoder.Save(ms);
            Library.AddVideoToLibrary(clip, ms.ToArray());
        }
        /// <summary>
        /// args has the form "name;folder;file;date;seconds" and is split on ';', so a semicolon
        /// inside a name shifts every later field. All UI work is marshalled to the dispatcher,
        /// because this runs off the UI thread.
        /// </summary>
        public void addVideoToLibraryThread(Object args) {
            string[] fields = ((String)args).Split(';');
            string vName = fields[0];
            string vFolder = fields[1];
            string vFile = fields[2];
            string creationDate = fields[3];
            // Convert.ToInt16 throws for lengths above 32767 seconds, and that exception ends this
            // thread's work.
            int videoLength = Convert.ToInt16(fields[4]);
            //Add a thumbnail skeleton, until we have generated the actual thumbnail image
            this.Dispatcher.Invoke(DispatcherPriority.Background, new addThumbnailSkeletonDelegate(addThumbnailSkeleton), vName, vFolder, vFile);
            // The checkbox visibility is read through the dispatcher, because UI elements cannot
            // be touched from this thread.
            if (Library.alsoAddToProject && (bool)this.Dispatcher.Invoke(new Func<bool>(() => Library.getInstance().chkAddToProject.Visibility == Visibility.Visible))) {
                //update the video count of the project library
                this.Dispatcher.Invoke(DispatcherPriority.Background, new setControlTextDelegate(setVideoCount), null);
                //if we didn't know the video length (it comes as Parameter int sec)  get it!
                if (videoLength == 0) {
                    // With no length known, the duration is asked from the video stage and
                    // truncated to whole seconds, so 95.8 s becomes 95.
                    videoLength = (int)((TimeSpan)this.Dispatcher.Invoke(DispatcherPriority.Normal, new getMediaElementDurationDelegate(videoStage.getInstance().getMediaElementDuration))).TotalSeconds;
                }
            }
            String thumbnailFile = "";
           
                //Generate the thumbnailfile
                 thumbnailFile = videoThumbnail.createThumbnailImage(new Uri(vFolder + vFile), videoLength);
            
            //alert the library window that it can enable the open button
            this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new TopToolbar.btnOpenReenableDelegate(Library.getInstance().btnOpenReenable));
            //Substitute the skeleton with the real thumbnail image
            this.Dispatcher.Invoke(DispatcherPriority.Normal, new addInfoToThumbnailDelegate(addInfoToThumbnail), vName, vFolder, vFile, null, vName, videoLength, thumbnailFile);
        }
        delegate void addThumbnailSkeletonDelegate(string vName, string vFolder, string vFile);
        /// <summary>
        /// addedItem is always replaced. The placeholder joins the panel only when add-to-project
        /// is on and its checkbox is visible; otherwise it stays detached but is still filled and
        /// registered later.
        /// </summary>
        private void addThumbnailSkeleton(string vName, string vFolder, string vFile) {
            addedItem = new videoThumbnail(stkpanelProjectLibrary.Children.Count, vName, vFolder, vFile);
            
            if (Library.alsoAddToProject && Library.getInstance().chkAddToProject.Visibility == Visibility.Visible) {
                //deselect all the other videos so that this is the only one selected
                foreach (videoThumbnail vi in stkpanelProjectLibrary.Children) {
                    vi.UnHighlight();
                    vi.videoThumbnailTrash.Visibility = System.Windows.Visibility.Hidden;
                }

                stkpanelProjectLibrary.Children.Add(addedItem);
                ((videoThumbnail)stkpanelProjectLibrary.Children[stkpanelProjectLibrary.Children.Count - 1]).videoThumbnailTrash.Visibility = System.Windows.Visibility.Hidden;
                // Scrolling to the right end brings the newly appended placeholder into view.
                svProjectLibrary.ScrollToRightEnd();
            }
           
        }
        /// <summary>
        /// Same as addThumbnailSkeleton but always appends, because the Library dialog path has
        /// already chosen to add the video to the project.
        /// </summary>
        private void addThumbnailSkeletonFromLibrary(string vName, string vFolder, string vFile) {

            addedItem = new videoThumbnail(stkpanelProjectLibrary.Children.Count, vName, vFolder, vFile);
            
            //deselect all the other videos so that this is the only one selected
            foreach (videoThumbnail vi in stkpanelProjectLibrary.Children) {
                vi.UnHighlight();
                vi.videoThumbnailTrash.Visibility = System.Windows.Visibility.Hidden;
            }

            stkpanelProjectLibrary.Children.Add(addedItem);
            ((videoThumbnail)stkpanelProjectLibrary.Children[stkpanelProjectLibrary.Children.Count - 1]).videoThumbnailTrash.Visibility = System.Windows.Visibility.Hidden;
            svProjectLibrary.ScrollToRightEnd();
        }
        /// <summary>
        /// Fills the placeholder held in addedItem with the generated or default image and the
        /// name. It then registers that same instance with the Library as a PNG copy of the image.
        /// </summary>
        private void addInfoToThumbnail(string vName, string vFolder, string vFile, string inkAnnotation, string comments, int sec, string thumbnailFullPath) {
            //create thumbnail image
            Image thumbnail = new Image();
            if (null != thumbnailFullPath && File.Exists(thumbnailFullPath)) {
                BitmapImage generatedImage = new BitmapImage();
                generatedImage.BeginInit();
                generatedImage.UriSource = new Uri(thumbnailFullPath);
                generatedImage.CacheOption = BitmapCacheOption.OnLoad;
                generatedImage.EndInit();
                thumbnail.Source = generatedImage;
            } else { //load default image
                BitmapImage fallbackImage = new BitmapImage();
                fallbackImage.BeginInit();
                fallbackImage.UriSource = new Uri("pack://application:,,,/VideoAnalysis;component/res/thumbnail.png");
                fallbackImage.EndInit();
                thumbnail.Source = fallbackImage;
            }

            //fill the skeleton created before
            if (addedItem != null) {
                addedItem.videoThumbnailImage.Source = thumbnail.Source;
                ToolTip itemToolTip = new ToolTip();
                itemToolTip.Content = vName;
                addedItem.ToolTip = itemToolTip;
                addedItem.videoName = vName;

                //Export the bitmap to be saved in the library file
                ImageSource source = addedItem.videoThumbnailImage.Source;
                DrawingVisual visual = new DrawingVisual();
                DrawingContext context = visual.RenderOpen();
                context.DrawImage(source, new Rect(0, 0, source.Width, source.Height));
                context.Close();
                RenderTargetBitmap rendered = new RenderTargetBitmap((int)source.Width, (int)source.Height, 96, 96, PixelFormats.Pbgra32);
                rendered.Render(visual);
                PngBitmapEncoder pngEncoder = new PngBitmapEncoder();
                pngEncoder.Frames.Add(BitmapFrame.Create(rendered));
                MemoryStream pngStream = new MemoryStream();
                pngEncoder.Save(pngStream);
                Library.AddVideoToLibrary(addedItem, pngStream.ToArray());
            }

            //show the trash icon
            foreach (videoThumbnail item in stkpanelProjectLibrary.Children) {
                item.videoThumbnailTrash.Visibility = System.Windows.Visibility.Visible;
            }
        }
        delegate void addInfoToThumbnailFromLibraryDelegate(string vName, string vFolder, string vFile, string inkAnnotation, string comments, double sec, byte[] bits);
        /// <summary>
        /// Decodes the image bytes stored in the library and applies them to the last child in the
        /// panel. That child is the placeholder addThumbnailSkeletonFromLibrary has just appended.
        /// </summary>
        private void addInfoToThumbnailFromLibrary(string vName, string vFolder, string vFile, string inkAnnotation, string comments, double sec, byte[] bits) {
            videoThumbnail vi=null;
           
            BitmapImage bitmapImage = null;

            // If decoding fails before the bitmap is created, the error is logged and the
            // placeholder keeps its current image.
            try {
                MemoryStream memorystream = new MemoryStream(bits);
                memorystream.Seek(0, System.IO.SeekOrigin.Begin);

                bitmapImage = new BitmapImage();
                bitmapImage.BeginInit();
                bitmapImage.StreamSource = memorystream;
                bitmapImage.EndInit();
            } catch (Exception e) {
                MainWindow.Log("Exception raise on addInfoToThumbnailFromLibrary@ProjectLibrary.xaml.cs: " + e.Message);
            }
                // The last child is taken as the target, so this must run right after a
                // placeholder was appended; an empty panel throws here.
                vi = (videoThumbnail)stkpanelProjectLibrary.Children[stkpanelProjectLibrary.Children.Count - 1];
                if (vi != null) {
                   if (bitmapImage != null) {
                      vi.videoThumbnailImage.Source = bitmapImage;
                 }
                    ToolTip toolTip = new ToolTip();
                    toolTip.Content = vName;
                    vi.ToolTip = toolTip;
                    vi.videoName = vName;
                }
            
            foreach (videoThumbnail thumbnail in stkpanelProjectLibrary.Children) {
                thumbnail.videoThumbnailTrash.Visibility = System.Windows.Visibility.Visible;
            }
        }
        //Removes a video from the project library.
        public void removeVideo(int id) {
            if (currentVideoID == id) {
                    //close the media
                videoStage.getInstance().MediaStop();
                videoStage.getInstance().currentVideo.Close();
                videoStage.getInstance().currentAudio.Close();
            
                //reset all sub panel
                BottomControls.getInstance().videoRemoved();
                TopToolbar.getInstance().videoRemoved();
                videoStage.getInstance().videoRemoved();
                SeekBar.getInstance().videoRemoved();
                BottomToolbar.getInstance().videoRemoved();
                BottomBookmarks.getInstance().videoRemoved();
                currentVideoID = -1;
                SeekBar.getInstance().removeAllFlags();
            }
            // RemoveAt(id) relies on the thumbnail's id matching its position in the panel.
            stkpanelProjectLibrary.Children.RemoveAt(id);
            // Ids and the 1-based labels are rewritten. currentVideoID follows the highlighted
            // thumbnail: with four videos, current at 2 and video 0 removed, the highlighted one
            // moves to index 1 and currentVideoID becomes 1.
            for (int i = 0; i < stkpanelProjectLibrary.Children.Count; i++) {
                ((videoThumbnail)stkpanelProjectLibrary.Children[i]).id = i;
                ((videoThumbnail)stkpanelProjectLibrary.Children[i]).lblVideoNumber.Content = i + 1;
                if (((videoThumbnail)stkpanelProjectLibrary.Children[i]).imgThumbnailHighlight.Visibility == Visibility.Visible) {
                    currentVideoID = i;
                }
             }
            // Passing null makes the toolbar count match the remaining children.
            setVideoCount(null);
            
           
        }

        /// <summary>
        /// Sizes run on Loaded, when the scroll viewer has measured content, so the arrow check
        /// sees real extents.
        /// </summary>
        private void gridProjectLibrary_Loaded(object sender, RoutedEventArgs e) {
            updateProjectLibraryWidth();
            updateLibraryScrollArrows();
        }
        public void updateProjectLibraryWidth() {
            // The scroll canvas and panel get the window width minus 176, and the bottom rectangle
            // gets the full width; a 1280-wide window gives 1104.
            cvLibraryScroll.Width = MainWindow.mainWindowWidth - 176;
            stkpanelProjectLibrary.Width = MainWindow.mainWindowWidth - 176;
            recBottom.Width = MainWindow.mainWindowWidth;
        }
        private void updateLibraryScrollArrows() {
            // The left arrow appears once the view is scrolled past the start.
            if (svProjectLibrary.ContentHorizontalOffset > 0) {
                btnLibraryLeft.Visibility = Visibility.Visible;
            } else {
                btnLibraryLeft.Visibility = System.Windows.Visibility.Hidden;
            }
            // The right arrow appears while content remains beyond the viewport. With extent 2000,
            // viewport 1100 and offset 500, 900 > 500 keeps it visible.
            if (svProjectLibrary.ExtentWidth - svProjectLibrary.ViewportWidth > svProjectLibrary.HorizontalOffset) {
                btnLibraryRight.Visibility = Visibility.Visible;
            } else {
                btnLibraryRight.Visibility = System.Windows.Visibility.Hidden;
            }
        }
        private void canvasProjectLibrary_MouseMove(object sender, System.Windows.Input.MouseEventArgs e) {
            updateLibraryScrollArrows();
        }
        /// <summary>
        /// Entering an arrow scrolls one line at once and starts the repeating timer in that
        /// direction.
        /// </summary>
        private void btnLibraryRight_MouseEnter(object sender, RoutedEventArgs e) {
            svProjectLibrary.LineRight();
            directionIsRight = true;
            scrollTimer.Start();
            updateLibraryScrollArrows();
        }
        /// <summary>
        /// A click scrolls one more line and stops repeating. The shortened interval is only reset
        /// to 700 ms when the pointer leaves.
        /// </summary>
        private void btnLibraryRight_MouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e) {
            svProjectLibrary.LineRight();
            scrollTimer.Stop();
            updateLibraryScrollArrows();
        }
        private void btnLibraryLeft_MouseEnter(object sender, RoutedEventArgs e) {
            svProjectLibrary.LineLeft();
            directionIsRight = false;
            scrollTimer.Start();
            updateLibraryScrollArrows();
        }
        private void btnLibraryLeft_MouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e) {
            svProjectLibrary.LineLeft();
            scrollTimer.Stop();
            updateLibraryScrollArrows();
        }
        /// <summary>
        /// Leaving either arrow restores the released images, stops repeating and resets the
        /// interval for the next hover.
        /// </summary>
        private void btnLibraryScroll_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e) {
            btnLibraryLeft.Source = new BitmapImage(new Uri("pack://application:,,,/VideoAnalysis;component/res/btnLibraryLeft_released.png"));
            btnLibraryRight.Source = new BitmapImage(new Uri("pack://application:,,,/VideoAnalysis;component/res/btnLibraryRight_released.png"));
            scrollTimer.Stop();
            scrollTimer.Interval = TimeSpan.FromMilliseconds(700);
        }
        /// <summary>
        /// Each tick shows the pressed image, scrolls one line and cuts the interval by 10% while
        /// it is above 200 ms. 700 ms drops to 630, 567 and 510.3, and after twelve ticks reaches
        /// about 197.7 ms, then stays there.
        /// </summary>
        private void scrollTimer_Tick(object sender, EventArgs e) {
            if (directionIsRight) {
                btnLibraryRight.Source = new BitmapImage(new Uri("pack://application:,,,/VideoAnalysis;component/res/btnLibraryRight_down.png"));
                svProjectLibrary.LineRight();
            } else {
                btnLibraryLeft.Source = new BitmapImage(new Uri("pack://application:,,,/VideoAnalysis;component/res/btnLibraryLeft_down.png"));
                svProjectLibrary.LineLeft();
            }
            if (scrollTimer.Interval > TimeSpan.FromMilliseconds(200)) {
                scrollTimer.Interval = new TimeSpan((long)(scrollTimer.Interval.Ticks * 0.9));
            }
            updateLibraryScrollArrows();
        }
        /// <summary>
        /// These delegate types let methods be passed to Dispatcher.Invoke with matching
        /// signatures.
        /// </summary>
        delegate TimeSpan getMediaElementDurationDelegate();
        delegate void setControlTextDelegate(string text);
        delegate void setHighlightDelegate();
        delegate void setUnHighlightDelegate();
        /// <summary>
        /// null means "count the children". loadLibrary passes the file's count attribute, which is
        /// shown unchanged.
        /// </summary>
        public void setVideoCount(String ct) {
            if (null == ct) {
                ct = stkpanelProjectLibrary.Children.Count.ToString();
            }
            TopToolbar.getInstance().lblProjectLibraryVideoCount.Content = ct;
        }
        //This function is called to change the video to the videoID received and decided wether we should also advance.
        public bool changeToVideo(int destVideoID, bool advanceAndPlay, bool resetPlayrate, bool highlight) {
            //Load the inkAnnotation corresponding to this video
            inkList.getInstance().m_strokesList = ((videoThumbnail)getInstance().stkpanelProjectLibrary.Children[destVideoID]).m_strokeList;
            inkList.getInstance().clearAllIndex();
            inkList.getInstance().RemoveAllInkFromCanvas();
            // The volume is remembered before BottomControls.stop runs, so it can be restored for
            // the next video.
            videoStage.getInstance().lastVolume = videoStage.getInstance().getMediaVolume();
            BottomBookmarks.getInstance().cancelShowInfo();
            //reset the currently playing playlist item
            SidebarPlaylist.getInstance().currentPlaylistItemPlaying = -1;

            //stop whatever it is happening on the controls
            BottomControls.getInstance().stop(true);
            
            
            // Choosing the video already open only toggles its highlight and returns without
            // reopening any media.
            if (currentVideoID == destVideoID) {
                if (highlight) {
                    ((videoThumbnail)stkpanelProjectLibrary.Children[destVideoID]).Highlight();
                } else {
                    ((videoThumbnail)stkpanelProjectLibrary.Children[destVideoID]).UnHighlight();
                }
                return true;
            } else {
                //carefull with this. If there is already a video playing, loaded, configured, it will no let me change 
                //to another video on a shorter time, key data is missing when doing so... the width/height for the noScaleTransform for example give problems
                //a good way to go around this is to set them to -1 again
                videoStage.getInstance().previousVideoWidth = -1;
                videoStage.getInstance().previousVideoHeight = -1;
                //deseleect all from the library
                foreach (videoThumbnail vi in stkpanelProjectLibrary.Children) {
                    vi.UnHighlight();
                }
                //highlight the selected only is we specifyed that we want
                if (highlight) {
                    ((videoThumbnail)stkpanelProjectLibrary.Children[destVideoID]).Highlight();
                }

                //save current videos bookmarks in his own list. This is also done when the project is saved, but we prefer to ensure it
                if (currentVideoID != -1) {
                    BottomBookmarks.getInstance().saveBookmarks(currentVideoID);

                    //remove all flags
                    SeekBar.getInstance().removeAllFlags();
                }

                //get the info from the video that is going to be loaded
                currentVideoID = destVideoID;
                setVideoCount(null);

                try {
                    if (destVideoID > -1 && destVideoID < stkpanelProjectLibrary.Children.Count) {
                        // A missing file asks two questions. No then Yes removes the video. No
                        // then No unhighlights it and clears the selection. A Yes to the first
                        // question opens replaceVideo. Every path returns false without opening
                        // media.
                        if (!File.Exists(MainWindow.libraryPath + ((videoThumbnail)stkpanelProjectLibrary.Children[destVideoID]).videoFile)) {

                            if (MessageBox.Show("Video \"" + ((videoThumbnail)stkpanelProjectLibrary.Children[destVideoID]).videoFile + MultiLanguage.getInstance().getText(88), "SolneVan", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No) {
                                if (MessageBox.Show(MultiLanguage.getInstance().getText(89) + ((videoThumbnail)stkpanelProjectLibrary.Children[destVideoID]).videoFile + MultiLanguage.getInstance().getText(90), "SolneVan", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes) {
                                    removeVideo(destVideoID);
                                } else {
                                    ((videoThumbnail)stkpanelProjectLibrary.Children[destVideoID]).UnHighlight();
                                    currentVideoID = -1;
                                }
                            } else {
                                //search video and substitute
                                replaceVideo();
                            }
                            //We tried to replace the video if the user said yes
                            return false;
                        }
                        videoStage.getInstance().currentVideo.Open(new Uri(MainWindow.libraryPath + ((videoThumbnail)stkpanelProjectLibrary.Children[destVideoID]).videoFile));
                        // Scrubbing lets the displayed frame follow position changes while
                        // playback is paused.
                        videoStage.getInstance().currentVideo.ScrubbingEnabled = true;

                        //only open if the file exists
                        if (File.Exists(MainWindow.libraryPath + ((videoThumbnail)stkpanelProjectLibrary.Children[destVideoID]).audioFile)) {
                            videoStage.getInstance().currentAudio.Open(new Uri(MainWindow.libraryPath + ((videoThumbnail)stkpanelProjectLibrary.Children[destVideoID]).audioFile));
                            videoStage.getInstance().mediaHasAudioFile = true;
                        } else {
                            videoStage.getInstance().currentAudio.Close();
                            videoStage.getInstance().mediaHasAudioFile = false;
                        }

                    }
                } catch {
                }
                //give it time to load
                 Thread.Sleep(100);

                // Control info is loaded for the destination index after the media has had its
                // short wait.
                BottomControls.getInstance().loadVideoInfo(destVideoID);
                if (advanceAndPlay) {
                    //this is done assuming a new video is loaded
                    videoStage.getInstance().bestFit();

                    if (resetPlayrate) {
                        //Set playrate 1.0
                        BottomControls.getInstance().cbbPlayrate.SelectedIndex = 4;
                        }

                    BottomControls.getInstance().btnPlay_Check();
                };

                double songLengthMS = 0;
                // A further 500 ms wait on this thread gives the player time to report a duration.
                // If none is known yet, songLengthMS stays 0 and the bookmark check is skipped.
                Thread.Sleep(500);
                if (videoStage.getInstance().currentVideo.NaturalDuration.HasTimeSpan) {
                    songLengthMS = videoStage.getInstance().currentVideo.NaturalDuration.TimeSpan.TotalMilliseconds;
                }

                // Go past all the bookmark, ff any is really past the end of file delete it:
                foreach (Bookmark book in ((videoThumbnail)stkpanelProjectLibrary.Children[destVideoID]).videoBookmarkList) {
                    if (songLengthMS != 0 && book.startTime > songLengthMS) {
                        if (MessageBox.Show(MultiLanguage.getInstance().getText(149), "SolneVan", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes) {
                            //remove all the bookmarks that are way past the end of the video, and we don't want them
                            SeekBar.getInstance().removeAllFlags();
                            ((videoThumbnail)stkpanelProjectLibrary.Children[destVideoID]).videoBookmarkList.Clear();
                        }
                        break;
                    }
                }
                return true;
            }
        }
        //this function is used to substitute a video when the current one is not found int he path
        private void replaceVideo() {
            //remember the videoID of the video that is missing. This will later help us to replace the thumbnail
            int videoBefore = currentVideoID;
            //no longer highlight the video in the library
            if (-1 != currentVideoID) {
                ((videoThumbnail)getInstance().stkpanelProjectLibrary.Children[currentVideoID]).UnHighlight();
                currentVideoID = -1;
            }
            
            //stop whatever it is happening on the controls
            BottomControls.getInstance().stop(false);
            TopToolbar.getInstance().videoRemoved();
            videoStage.getInstance().videoRemoved();
            SeekBar.getInstance().videoRemoved();
            BottomToolbar.getInstance().videoRemoved();
            BottomBookmarks.getInstance().videoRemoved();
            SeekBar.getInstance().removeAllFlags();

            Library openWindow = new Library();
            openWindow.multipleSelection = false;
            openWindow.chkAddToProject.Visibility = Visibility.Hidden;
            openWindow.Owner = MainWindow.getInstance();

            //note this function hides the master controls until it is done!
            if (openWindow.ShowDialog()) {
                // Only the first chosen index is used, since the dialog was opened with multiple
                // selection off.
                LibraryVideoThumbnail replacement = Library.lstLibraryVideos.ElementAt(openWindow.addVideosToProject[0]);
                videoThumbnail v = (videoThumbnail)stkpanelProjectLibrary.Children[videoBefore];
                //substitute the old data
                v.videoName = replacement.videoName;
                v.videoFile = replacement.videoFile;
                v.audioFile = replacement.audioFile;
                v.videoFolder = replacement.videoFolder;
               v.txbVideoName.Text = replacement.videoName;

                //Remove all thumbnail highlighting, in the library and thumbnail video
                foreach (videoThumbnail vi in stkpanelProjectLibrary.Children) {
                    vi.UnHighlight();
                    vi.videoThumbnailTrash.Visibility = System.Windows.Visibility.Hidden;
                }

                //Substitute the skeleton with the real thumbnail image
                BitmapImage bitmapImage = null;

                //create from XML
                try {
                    // The image bytes stored for the library entry are decoded the same way as in
                    // addInfoToThumbnailFromLibrary; on failure the old picture stays.
                    MemoryStream memorystream = new MemoryStream(replacement.bits);
                    memorystream.Seek(0, System.IO.SeekOrigin.Begin);

                    bitmapImage = new BitmapImage();
                    bitmapImage.BeginInit();
                    bitmapImage.StreamSource = memorystream;
                    bitmapImage.EndInit();
                } catch (Exception exc) {
                    MainWindow.Log("Exception raise on replaceVideo@ProjectLibrary.xaml.cs: " + exc.Message);
                }

                if (v != null) {
                    if (bitmapImage != null) {
                        v.videoThumbnailImage.Source = bitmapImage;
                    }
                    ToolTip toolTip = new ToolTip();
                    toolTip.Content = replacement.videoName;
                    v.ToolTip = toolTip;
                    v.videoName = replacement.videoName;
                }
               
                //show the trash icon
                foreach (videoThumbnail vi in stkpanelProjectLibrary.Children) {
                    vi.videoThumbnailTrash.Visibility = System.Windows.Visibility.Visible;
                }
                              
                //free the library videos to add list
                Library.getInstance().addVideosToProject.Clear();
            }
        }

        /// <summary>
        /// Closes the open video and resets the panels before showing the Library dialog. Each
        /// chosen video is then appended as a placeholder, counted and filled from its stored
        /// bytes, one at a time in selection order.
        /// </summary>
        private void btnLibrary_Checked(object sender, RoutedEventArgs e) {
            if (currentVideoID != -1) {
                ((videoThumbnail)getInstance().stkpanelProjectLibrary.Children[currentVideoID]).UnHighlight();
                currentVideoID = -1;
            }
            //close the media
            videoStage.getInstance().MediaStop();
            videoStage.getInstance().currentVideo.Close();
            videoStage.getInstance().currentAudio.Close();
            //reset all sub panel
            TopToolbar.getInstance().videoRemoved();
            videoStage.getInstance().videoRemoved();
            SeekBar.getInstance().videoRemoved();
            BottomToolbar.getInstance().videoRemoved();
            BottomBookmarks.getInstance().videoRemoved();
            SeekBar.getInstance().removeAllFlags();

            Library openWindow = new Library();
            openWindow.Owner = MainWindow.getInstance();

            //note this function hides the master controls until it is done!
            if (openWindow.ShowDialog()) {
                for (int i = 0; i < openWindow.addVideosToProject.Count; i++) {
                    LibraryVideoThumbnail libraryVideo = Library.lstLibraryVideos.ElementAt(openWindow.addVideosToProject[i]);

                    double length = libraryVideo.videoLength;
                    //Add a thumbnail skeleton, until we have the actual thumbnail image
                    this.Dispatcher.Invoke(DispatcherPriority.Background, new addThumbnailSkeletonDelegate(addThumbnailSkeletonFromLibrary), libraryVideo.videoName, libraryVideo.videoFolder, libraryVideo.videoFile);
                    //update the video count of the project library
                    this.Dispatcher.Invoke(DispatcherPriority.Background, new setControlTextDelegate(setVideoCount), null);

                    this.Dispatcher.Invoke(DispatcherPriority.Normal, new addInfoToThumbnailFromLibraryDelegate(addInfoToThumbnailFromLibrary), libraryVideo.videoName, libraryVideo.videoFolder, libraryVideo.videoFile, null, libraryVideo.videoName, length, libraryVideo.bits);
                }
                // The selection list is cleared after all chosen videos have been appended.
                Library.getInstance().addVideosToProject.Clear();
            }
            // Unchecking right away makes the toggle act as a push button, so the next click
            // raises Checked again.
            btnLibrary.IsChecked = false;
        }
        private void btnLibrary_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e) {
            // Hover shows the glow configured in the constructor, and leaving removes it.
            btnLibrary.Effect = og;
        }
        private void btnLibrary_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e) {
            btnLibrary.Effect = null;
        }
    }
}
