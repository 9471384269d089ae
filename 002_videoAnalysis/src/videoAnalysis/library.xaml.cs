/*
 * Shows the video library as a grid of thumbnails, four to a row, and lets the user import a video
 * file or a DVD, delete selected videos, and choose videos to add to the project. Every entry
 * lives in the static list lstLibraryVideos: loadLibrary fills it from videos.xml,
 * AddVideoToLibrary appends to it, and both redraw through updateLibraryScreen, which renumbers
 * entries by list position. Selection is read from each thumbnail's highlight visibility, which
 * the button-state refresh, the remove handler and the add-to-project handler each count. Imports
 * open converter dialogs modally while this window is dimmed, and CopyFile hands control back to
 * the file converter on the UI thread once its copy ends. ShowDialog returns the negation of
 * userCanceled, which the add-to-project handler clears and the close button sets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Xml;
using System.Windows.Media.Effects;
using videoThumbnailNS;
using LibraryVideoThumbnailNS;
using projectLibraryNS;
using SeekBarNS;
using BottomControlsNS;
using BottomBookmarksNS;
using System.Windows.Threading;
using System.IO;
using Microsoft.Win32;

namespace videoAnalysis
{
    /// <summary>
    /// Interaction logic for Library.xaml
    /// </summary>
    public partial class Library : System.Windows.Window
    {
        /// <summary>
        /// Scroll viewer content that holds one horizontal row per four thumbnails.
        /// </summary>
        public StackPanel stkpanelVLVertical = new StackPanel();
        /// <summary>
        /// Rows built by updateLibraryScreen; thumbnail i sits in row i/4.
        /// </summary>
        public List<StackPanel> stkpanelVLHorizontal = new List<StackPanel>();
        public static Library singleton = null;

        /// <summary>
        /// Indexes into lstLibraryVideos of the thumbnails highlighted when the user confirmed
        /// adding; refilled on each confirm.
        /// </summary>
        public List<int> addVideosToProject = new List<int>();


        /// <summary>
        /// Static, so entries can be loaded or added before any window exists; after a redraw, an
        /// entry's position in this list is also its id and, plus one, its displayed number.
        /// </summary>
        public static List<LibraryVideoThumbnail> lstLibraryVideos = new List<LibraryVideoThumbnail>();

        /// <summary>
        /// Mirrors the checkbox and is copied to VideoSettings and saved each time an import starts
        /// or the window closes through its buttons.
        /// </summary>
        public static bool alsoAddToProject = true;

        /// <summary>
        /// Picks which set of texts and button states the selection refresh uses.
        /// </summary>
        public bool multipleSelection = true;

        private bool userCanceled = true;

        private DropShadowEffect og = new DropShadowEffect();

        /// <summary>
        /// Set from the count attribute of the videos element when the library file is read.
        /// </summary>
        private static int videoCount = -1;

        public Library()
        {
            InitializeComponent();

            // Vertical gradient with stops at 0.5 and 0.5001, which gives an almost hard edge
            // between a lighter upper half and a darker lower half.
            LinearGradientBrush myBrush = new LinearGradientBrush();
            myBrush.StartPoint = new Point(0, 0);
            myBrush.EndPoint = new Point(0, 1);
            myBrush.GradientStops.Add(new GradientStop(Color.FromRgb(255, 255, 255), 0));
            myBrush.GradientStops.Add(new GradientStop(Color.FromRgb(239, 239, 239), 0.5));
            myBrush.GradientStops.Add(new GradientStop(Color.FromRgb(227, 227, 227), 0.5001));
            myBrush.GradientStops.Add(new GradientStop(Color.FromRgb(236, 236, 236), 1));

            this.Background = myBrush;
            this.Title = MultiLanguage.getInstance().getText(84);


            og.ShadowDepth = 0;
            og.Color = Color.FromRgb(156, 188, 3);
            og.BlurRadius = 10;

            wdLibrary.BorderBrush = new SolidColorBrush(Color.FromArgb(221, 156, 188, 3));
            wdLibrary.BorderThickness = new Thickness(4);

            stkpanelVLVertical.Background = System.Windows.Media.Brushes.Transparent;
            // 374 pixels is exactly two of the 187-pixel rows built by updateLibraryScreen.
            stkpanelVLVertical.Width = 700;
            stkpanelVLVertical.Height = 374;

            svLibrary.Content = stkpanelVLVertical;

            // Lays out any entries already in the static list before the window first shows.
            updateLibraryScreen();

            btnClose.ToolTip = MultiLanguage.getInstance().getText(125);

            // The constructor sets the shared instance itself, so a window created with new also
            // becomes the one getInstance returns.
            singleton = this;

            lblTitle.Content = MultiLanguage.getInstance().getText(100);

        }

        /// <summary>
        /// Creates the window on first use, so static callers that test the result against null
        /// also end up building it.
        /// </summary>
        public static Library getInstance()
        {
            if (singleton == null)
                singleton = new Library();
            return singleton;
        }

        /// <summary>
        /// Rebuilds the whole grid from lstLibraryVideos and resets each thumbnail's id and number,
        /// so it must run after any change to that list.
        /// </summary>
        private void updateLibraryScreen()
        {
            // Clean old stackpanels in Library StackPanels List
            for (int i = 0; i < stkpanelVLHorizontal.Count; i++)
            {
                // Emptying the old rows detaches their thumbnails, because WPF lets an element
                // have only one parent.
                stkpanelVLHorizontal.ElementAt(i).Children.Clear();
            }
            stkpanelVLHorizontal.Clear();

            stkpanelVLVertical.Children.Clear();

            // Check if the LibraryVideoThumbnail being used is a parent from another screen.
            // If it is a parent, the WPF logic won't allow it to be displayed into Library Window.
            // So, it must be remove from its parent screen.
            for (int i = 0; i < lstLibraryVideos.Count; i++)
            {
                // The parent is cast to StackPanel, so a thumbnail hosted in any other panel type
                // would throw here; clearing that panel also removes all of its other children.
                if (lstLibraryVideos.ElementAt(i).Parent != null)
                {
                    ((StackPanel)lstLibraryVideos.ElementAt(i).Parent).Children.Clear();
                }
            }

            // Every fourth index opens a new 187-pixel row; with six videos, indexes 0 to 3 fill
            // the first row and index 5 lands in row 5/4 = 1.
            for (int i = 0; i < lstLibraryVideos.Count; i++) {
                if (i % 4 == 0)
                {
                    StackPanel stkpanelTemporaryHorizontal = new StackPanel();
                    stkpanelTemporaryHorizontal.Orientation = Orientation.Horizontal;
                    stkpanelTemporaryHorizontal.Height = 187;

                    stkpanelVLVertical.Children.Add(stkpanelTemporaryHorizontal);
                    stkpanelVLHorizontal.Add(stkpanelTemporaryHorizontal);
                }
                stkpanelVLHorizontal.ElementAt(i/4).Children.Add(lstLibraryVideos.ElementAt(i));

                // Renumbering from the list position closes gaps left by removals; the label is
                // one-based and the id is zero-based.
                lstLibraryVideos.ElementAt(i).lblVideoNumber.Content = i + 1;
                lstLibraryVideos.ElementAt(i).id = i;
            }
            setVideoCount();
        }

        /// <summary>
        /// Hides Window.ShowDialog, so only calls made through a Library-typed reference return the
        /// selection result.
        /// </summary>
        public bool ShowDialog()
        {
            base.ShowDialog();
            return !userCanceled;
        }

        FFMPEGDVDConverter convDVDDialog = null;
        /// <summary>
        /// Imports from a DVD through the converter dialog, then redraws the grid.
        /// </summary>
        private void btnOpenDVD_Click(object sender, RoutedEventArgs e)
        {
            // The checkbox choice is saved before the converter runs so that it applies to this
            // import.
            alsoAddToProject = chkAddToProject.IsChecked == true;
            VideoSettings.stAlsoAddToProject = alsoAddToProject;
            VideoSettings.saveSettings();
            
                // A new dialog is made on each click and kept in a field so
                // updateLibraryDialogPosition can place it.
                convDVDDialog = new FFMPEGDVDConverter();
                convDVDDialog.Owner = getInstance();
                // A current video id of -1 means no video was open, in which case nothing needs
                // clearing after the import.
                int oldVideoId = ProjectLibrary.getInstance().currentVideoID;
                // The library is dimmed while the modal converter is open and is restored when it
                // returns.
                this.Opacity = 0.5;
                bool newVideoNeedsRefresh = convDVDDialog.ShowDialog() == true;
                this.Opacity = 1;


                // After new video is been imported then check if must remove all current bookmarks & drawings
                if (newVideoNeedsRefresh && oldVideoId != -1)
                {
                    BottomBookmarks.getInstance().changeToBookmark(-1, false, false, false, false);
                    SeekBar.getInstance().removeAllFlags();
                }

                updateLibraryScreen();
        }

        /// <summary>
        /// Picks a video file, settles on a unique target name in the library folder, and hands
        /// both to the file converter.
        /// </summary>
        private void btnOpenNew_Click(object sender, RoutedEventArgs e)
        {
            alsoAddToProject = chkAddToProject.IsChecked == true;
            VideoSettings.stAlsoAddToProject = alsoAddToProject;
            VideoSettings.saveSettings();

            OpenFileDialog open_video_file = new OpenFileDialog();
            String videoFile = null;
            bool newVideoNeedsRefresh = false;

            int oldVideoId = ProjectLibrary.getInstance().currentVideoID;

            // A speed index above zero is treated as playing, so playback is paused before the
            // file dialog opens.
            if (BottomControls.getInstance().videoSpeedIndex > 0)
            {
                BottomControls.getInstance().pause();
            }

            BottomBookmarks.getInstance().cancelShowInfo();

            // Without a library folder there is nowhere to save the converted file, so nothing
            // happens.
            if (MainWindow.libraryPath == null) {
                return;            
            }
            else {
                open_video_file.RestoreDirectory = true;
                open_video_file.AddExtension = true;
                open_video_file.CheckFileExists = true;

                // OpenFileDialog filters are description|pattern pairs; the first pattern comes
                // from VideoSettings.videoFileExtensions.
                open_video_file.Filter = MultiLanguage.getInstance().getText(146) + "|" + VideoSettings.videoFileExtensions + "|" + MultiLanguage.getInstance().getText(147);

                open_video_file.Title = MultiLanguage.getInstance().getText(27);

                if (open_video_file.ShowDialog() == true) {
                    // SafeFileName has no directory part; the full source path stays in the dialog
                    // object that is passed to the converter.
                    videoFile = open_video_file.SafeFileName;

                    // Check if this is a picture file
                    string accessExtension = videoFile.Substring(videoFile.LastIndexOf('.') + 1);
                    // The extension is the text after the last dot, so "clip.avi" gives "avi";
                    // picture files are refused with a warning.
                    if (VideoSettings.imageFileExtensions.Contains(accessExtension))
                    {
                        MessageBox.Show(MultiLanguage.getInstance().getText(75), "SolneVan", MessageBoxButton.OK, MessageBoxImage.Warning);
                        return;
                    }

                    // The app will adjust all video files to be default file format
                    videoFile = videoFile.Substring(0, videoFile.LastIndexOf('.')) + VideoSettings.videoConversionFormat;

                    // Names are joined to libraryPath by plain concatenation, so that path has to
                    // end with a separator.
                    if (File.Exists(MainWindow.libraryPath + videoFile))
                    {
                        // No keeps the existing file and cancels the import; Yes saves this one
                        // under a numbered name instead.
                        if (System.Windows.MessageBox.Show(MultiLanguage.getInstance().getText(28), videoFile, System.Windows.MessageBoxButton.YesNo) == System.Windows.MessageBoxResult.No)
                        {
                            return;
                        }
                        else
                        {
                            // The pre-increment tests _01 first; if "clip_01" also exists, the
                            // loop tries "_02", finds it free and stops with count 2. D2 pads to
                            // two digits, so past 99 the suffix grows to three.
                            int count = 0;
                            while (File.Exists(MainWindow.libraryPath + videoFile.Substring(0, videoFile.LastIndexOf('.')) + "_" + (++count).ToString("D2") + VideoSettings.videoConversionFormat)) ;
                            videoFile = videoFile.Substring(0, videoFile.LastIndexOf('.')) + "_" + count.ToString("D2") + VideoSettings.videoConversionFormat;
                        }
                    }

                    // Any failure while creating or running the converter is logged and ends the
                    // import without a redraw.
                    try
                    {
                        // Open converting dialog and tell it to convert file and save it on videoFile (library path is defined and it is not null)
                        convFileDialog = new FFMPEGFileConverter(open_video_file, videoFile);
                        convFileDialog.Owner = getInstance();
                        
                        this.Opacity = 0.5;
                        newVideoNeedsRefresh = convFileDialog.ShowDialog() == true;
                        this.Opacity = 1;
                    }
                    catch (Exception e2)
                    {
                        MainWindow.Log("Não foi possível copiar o arquivo do video para a pasta de seu projeto. " + e2.Message);
                        return;
                    }                    
                }

                // After new video is been imported then check if must remove all current bookmarks & drawings
                if (newVideoNeedsRefresh && oldVideoId != -1)
                {
                    BottomBookmarks.getInstance().changeToBookmark(-1, false, false, false, false);
                    SeekBar.getInstance().removeAllFlags();
                }

                // This also runs when the file dialog was cancelled, leaving an unchanged grid
                // redrawn.
                updateLibraryScreen();
            }
        }

        FFMPEGFileConverter convFileDialog = null;
        /// <summary>
        /// Its object argument must be one string, "source;destination"; a path that contains ';',
        /// or a source that does not exist, skips the copy. It expects convFileDialog to have been
        /// set by a file import beforehand.
        /// </summary>
        public void CopyFile(object arg)
        {
            try
            {
                string[] parameters=((string)arg).Split(';');
                if (parameters.Length == 2 && (File.Exists(parameters[0])))
                {

                    try
                    {
                        // File.Copy does not overwrite, so a destination that already exists
                        // throws and is only logged.
                        File.Copy(parameters[0], parameters[1]);
                    }
                    catch (Exception e)
                    {
                        MainWindow.Log("Falha ao copiar arquivo: " + e.Message);
                    }
                }
            }
            finally
            {                
                    // Runs whether or not the copy worked, so the converter always gets
                    // AfterEncoding; Invoke marshals it onto the UI thread at Send priority and
                    // blocks until it has run.
                    Dispatcher.Invoke(DispatcherPriority.Send, new DispatcherOperationCallback(delegate
                    {
                        convFileDialog.AfterEncoding();
                        return null;
                    }), null);
            }
        }

        /// <summary>
        /// Wraps an existing thumbnail's data in a new library entry and shows it at the end of the
        /// grid.
        /// </summary>
        public static void AddVideoToLibrary(videoThumbnail vt, Byte[] bits)
        {
            LibraryVideoThumbnail add = new LibraryVideoThumbnail();
            // The current count equals the index the new entry will take, so with three entries it
            // gets id 3 and is shown as number 4.
            add.id = lstLibraryVideos.Count;
            add.bits = bits;
            add.creationDate = vt.creationDate;
            add.videoName = vt.videoName;
            add.videoFile = vt.videoFile;
            add.audioFile = vt.audioFile;
            add.videoFolder = vt.videoFolder;
            // The image source is shared with the original thumbnail rather than loaded again.
            add.videoThumbnailImage.Source = vt.videoThumbnailImage.Source;
            add.lblVideoNumber.Content = add.id+1;
            add.txbVideoName.Text = vt.videoName;
            lstLibraryVideos.Add(add);
            if(getInstance()!=null){
                getInstance().updateLibraryScreen();
                // Scrolls to the end because new entries always go into the last row.
                getInstance().svLibrary.ScrollToEnd();
                getInstance().setVideoCount();
            }
        }
        /// <summary>
        /// Uses the singular form only for exactly one video, so an empty library reads "Total: 0
        /// videos"; the text is fixed English, not from MultiLanguage.
        /// </summary>
        public void setVideoCount()
        {
            int videosCount = lstLibraryVideos.Count;
            if (videosCount == 1)
            {
                // One video
                lblTotalVideos.Content = "Total: 1 video";
            }
            else
            {
                // More then one, or zero video
                lblTotalVideos.Content = "Total: " + videosCount.ToString() + " videos";
            }
        }

        /// <summary>
        /// Setting userCanceled makes the library's ShowDialog return false.
        /// </summary>
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            userCanceled = true;
            // Detaching the content and clearing every highlight means the next opening starts
            // with nothing selected.
            svLibrary.Content = null;
            for (int i = 0; i < lstLibraryVideos.Count; i++)
            {
                    lstLibraryVideos.ElementAt(i).UnHighlight();
            }
            alsoAddToProject = chkAddToProject.IsChecked == true;
            VideoSettings.stAlsoAddToProject = alsoAddToProject;
            VideoSettings.saveSettings();
            
            // Refreshes the buttons so they match the now empty selection.
            scrollViewer_SelectionChanged();

            Close();
        }

        /// <summary>
        /// Deletes every highlighted entry, together with its files, after asking the user to
        /// confirm.
        /// </summary>
        private void btnRemoveFromLibrary_Click(object sender, RoutedEventArgs e)
        {
            string question = null;
            int selectedCount = 0;
            for (int i = 0; i < lstLibraryVideos.Count; i++)
            {
                if (lstLibraryVideos.ElementAt(i).imgThumbnailHighlight.Visibility == Visibility.Visible)
                    selectedCount++;
            }

            // Exactly one selection gets the singular question; every other count, zero included,
            // gets the plural one.
            if (selectedCount == 1)
            {
                question = MultiLanguage.getInstance().getText(85);
            }
            else
            {
                question = MultiLanguage.getInstance().getText(86);
            }

            // Any answer other than Yes, including closing the box, leaves everything as it was.
            if (MessageBox.Show(question, "SolneVan", MessageBoxButton.YesNo, MessageBoxImage.Information) != MessageBoxResult.Yes)
                return;

            // Walk backwards so removing an item keeps the remaining indexes valid
            for (int i = lstLibraryVideos.Count - 1; i >= 0; i--)
            {
                LibraryVideoThumbnail selected = lstLibraryVideos.ElementAt(i);
                if (selected.imgThumbnailHighlight.Visibility != Visibility.Visible)
                    continue;

                // Both files are deleted from libraryPath, whatever the entry's own videoFolder
                // is, before the entry leaves the list.
                deleteLibraryFile(selected.videoFile);
                deleteLibraryFile(selected.audioFile);
                lstLibraryVideos.RemoveAt(i);
            }

            // The redraw renumbers the remaining entries from 1.
            updateLibraryScreen();
            scrollViewer_SelectionChanged();
        }

        // Deletes a file of the library folder, logging when it can't be deleted
        private static void deleteLibraryFile(string fileName)
        {
            // A missing file is skipped silently; a null name turns the path into the folder
            // itself, which File.Exists reports as false.
            if (!File.Exists(MainWindow.libraryPath + fileName))
                return;

            try
            {
                File.Delete(MainWindow.libraryPath + fileName);
            }
            catch (Exception ex)
            {
                MainWindow.Log("File: " + fileName + " not deleted from " + MainWindow.libraryPath + "\n" + ex.Message);
            }
        }

        /// <summary>
        /// Reads videoFolder + "videos.xml" as a stream; the values of each video are gathered into
        /// locals until its closing videoIndex tag, where one entry is built from them.
        /// </summary>
        public static void loadLibrary(String videoFolder)
        {
            // Check is there is a library file
            if (!File.Exists(videoFolder + "videos.xml")) { return; }

            XmlTextReader libReader;

            // this info is necessary for when library file is loaded
            int id = -1;
            string name = null;
            string videoFile = null;
            string audioFile = null;

            System.Windows.Controls.Image _thumbnailLib = null;

            try
            {
                libReader = new XmlTextReader(videoFolder + "videos.xml");
                // With no resolver, external entities and DTDs referenced by the file are not
                // fetched.
                libReader.XmlResolver = null;

                Byte[] binFile = null;

                while (libReader.Read())
                {
                    switch (libReader.NodeType)
                    {
                        case XmlNodeType.Element:
                            switch (libReader.Name)
                            {
                                // Replaces the shared stroke list with the strokes stored in the
                                // file.
                                case "inkAnnotation": inkList.getInstance().m_strokesList = readInkAnnotation(libReader); break;
                                case "videos":
                                    // Convert.ToInt32 turns a missing attribute into 0.
                                    videoCount = Convert.ToInt32(libReader.GetAttribute("count"));
                                    break;
                                case "videoIndex":
                                    // A videoIndex without an id attribute gets id 0, not -1, so
                                    // it still produces an entry.
                                    id = Convert.ToInt32(libReader.GetAttribute("id"));
                                    break;
                                case "videoName":
                                    name = libReader.ReadString();
                                    // if nothing has been placed in the name field, then need to set a null string value
                                    if (name == null) {
                                        name = "";
                                    }
                                    break;
                                case "videoFile":
                                    videoFile = libReader.ReadString();
                                    break;
                                case "audioFile":
                                    audioFile = libReader.ReadString();
                                    break;
                                case "thumbnail":
                                    // The Length attribute sizes the buffer, and ReadBase64
                                    // decodes at most that many bytes into it.
                                    int length = Convert.ToInt32(libReader.GetAttribute("Length"));
                                    binFile = new byte[length];
                                    libReader.ReadBase64(binFile, 0, length);
                                    try {
                                        var imageStream = new MemoryStream(binFile);
                                        imageStream.Seek(0, SeekOrigin.Begin);
                                        var bitmapImage = new BitmapImage();
                                        // OnLoad decodes the whole image at EndInit, so the bitmap
                                        // no longer needs the memory stream.
                                        bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                                        bitmapImage.BeginInit();
                                        bitmapImage.StreamSource = imageStream;
                                        bitmapImage.EndInit();
                                        _thumbnailLib = new Image();
                                        _thumbnailLib.Source = bitmapImage;                                        
                                    }
                                    catch (Exception e) {  MainWindow.Log("Class: Library, method: loadLibrary. Exception when trying to extract bitmap from XML file: \n" + e.Message); }
                                    break;
                                default: // Nodes from previous versions of the app that are not used in current app version
                                    break;
                            }
                            break;

                        case XmlNodeType.EndElement:
                            // if it is the end of the element then save it
                            if (libReader.Name == "videoIndex")
                            {
                                // An entry is added only while id is not -1, which the reset below
                                // restores after each video.
                                if (id != -1)
                                {
                                    LibraryVideoThumbnail addLib = new LibraryVideoThumbnail();
                                    addLib.id = id;
                                    addLib.videoName = name;
                                    addLib.videoFolder = videoFolder;
                                    addLib.videoFile = videoFile;
                                    addLib.audioFile = audioFile;

                                    addLib.videoThumbnailImage.Source = _thumbnailLib != null ? _thumbnailLib.Source : null;
                                    addLib.bits = binFile;
                                    // The displayed number comes from the list position, while id
                                    // keeps the file's value until updateLibraryScreen overwrites
                                    // it.
                                    addLib.lblVideoNumber.Content = lstLibraryVideos.Count + 1;
                                    addLib.txbVideoName.Text = name;

                                    lstLibraryVideos.Add(addLib);
                                }
                                // reset all the data for the next xml item to be loaded
                                id = -1;
                                name = null;
                                videoFile = null;
                                audioFile = null;
                                _thumbnailLib = null;
                            }
                            break;
                    }
                }
                // close the filestream
                libReader.Close();
                // getInstance builds the window if needed, so loading also creates it.
                if (getInstance() != null)
                {
                    getInstance().updateLibraryScreen();
                }
            }
            catch (Exception e) { MainWindow.Log("Class: Library, method: loadLibrary. Exception: \n" + e.Message); }
        }

        /// <summary>
        /// Decodes an Ink Serialized Format block of the given Length and returns its strokes, each
        /// marked as not yet in the canvas.
        /// </summary>
        public static List<Stroke> readInkAnnotation(XmlTextReader reader)
        {
            List<Stroke> listStrokes = new List<Stroke>();

            StrokeCollection strokes = null;
            int length = Convert.ToInt32(reader.GetAttribute("Length"));
            Byte[] bytes = new Byte[length];
            reader.ReadBase64(bytes, 0, length);
            MemoryStream stream = new MemoryStream(bytes);
            strokes = new StrokeCollection(stream);
            stream.Close();
            int numStrokes = 0;
            foreach (Stroke s in strokes)
            {
                s.AddPropertyData(inkList.GUID_strokeInCanvas, false);
                listStrokes.Add(s);
                // The cast requires every stroke to carry an int under GUID_strokeId;
                // GetPropertyData throws for a stroke without it.
                numStrokes = Math.Max(numStrokes, (int)s.GetPropertyData(inkList.GUID_strokeId) + 1);
            }

            return listStrokes;            
        }


        /// <summary>
        /// Counts highlighted thumbnails and sets the add and remove buttons to match.
        /// </summary>
        public void scrollViewer_SelectionChanged()
        {
            int count = 0;
            for (int i = 0; i < lstLibraryVideos.Count; i++)
            {
                if(lstLibraryVideos.ElementAt(i).imgThumbnailHighlight.Visibility==Visibility.Visible)
                    count++;
            }

            // In multiple mode, zero disables both buttons, one uses singular texts, and more
            // include the count; with 3 selected, the remove text is text 96 + "3)".
            if (multipleSelection)
            {
                if (count == 0)
                {
                    btnAddVideosToProject.IsEnabled = false;
                    lblAddVideosToProject.Content = MultiLanguage.getInstance().getText(91);
                    btnRemoveFromLibrary.IsEnabled = false;
                    btnRemoveFromLibrary.Content = "";
                }
                else if (count == 1)
                {
                    btnAddVideosToProject.IsEnabled = true;
                    lblAddVideosToProject.Content = MultiLanguage.getInstance().getText(92);
                    btnRemoveFromLibrary.IsEnabled = true;
                    btnRemoveFromLibrary.Content = MultiLanguage.getInstance().getText(93);
                }
                else
                {
                    btnAddVideosToProject.IsEnabled = true;
                    lblAddVideosToProject.Content = MultiLanguage.getInstance().getText(94) + count.ToString() + MultiLanguage.getInstance().getText(95);
                    btnRemoveFromLibrary.IsEnabled = true;
                    btnRemoveFromLibrary.Content = MultiLanguage.getInstance().getText(96) + count.ToString() + ')';
                }
            }
            else{
                // In single mode the label text is fixed and only the add button's enabled state
                // follows the count; the remove button is left as it was.
                lblAddVideosToProject.Content = MultiLanguage.getInstance().getText(97);
                if (count == 0)
                {
                    btnAddVideosToProject.IsEnabled = false;
                }
                else
                {
                    btnAddVideosToProject.IsEnabled = true;
                }
            }
        }

        /// <summary>
        /// Texts and the checkbox are set once the grid has loaded, then the buttons and window
        /// position are updated.
        /// </summary>
        private void gdLibrary_Loaded(object sender, RoutedEventArgs e)
        {

            btnOpenNew.ToolTip = MultiLanguage.getInstance().getText(78);
            btnOpenDVD.ToolTip = MultiLanguage.getInstance().getText(77);
            chkAddToProject.Content = MultiLanguage.getInstance().getText(98);
            gbAddVideo.Header = MultiLanguage.getInstance().getText(99);

            chkAddToProject.IsChecked = alsoAddToProject;
            scrollViewer_SelectionChanged();
            updateLibraryDialogPosition();
        }

        /// <summary>
        /// Update position and dimension for both library window and convert video dialog
        /// </summary>
        public void updateLibraryDialogPosition()
        {
            // Centers a 580-pixel-high window vertically, never above 0; on a 1080-pixel screen
            // Top is (1080 - 580) / 2 = 250.
            wdLibrary.Top = Math.Max(0, (SystemParameters.PrimaryScreenHeight - 580) / 2);
            // A screen wider than 735 centers the window; otherwise Left becomes the negative
            // difference, e.g. -35 on a 700-pixel screen.
            if (SystemParameters.PrimaryScreenWidth - 735 > 0)
            {
                wdLibrary.Left = (SystemParameters.PrimaryScreenWidth - 735) / 2;
            }
            else
            {
                wdLibrary.Left = SystemParameters.PrimaryScreenWidth - 735;
            }

            // Update position for convert video window as the library window position has changed
            if (convDVDDialog != null)
            {
                // The DVD converter is treated as 583 high and 600 wide and placed by the same
                // rule.
                convDVDDialog.Top = Math.Max(0, (SystemParameters.PrimaryScreenHeight - 583) / 2);
                if (SystemParameters.PrimaryScreenWidth - 600 > 0)
                {
                    convDVDDialog.Left = (SystemParameters.PrimaryScreenWidth - 600) / 2;
                }
                else
                {
                    convDVDDialog.Left = SystemParameters.PrimaryScreenWidth - 600;
                }
            }
            // Update position for convert video window as the library window position has changed
            if (convFileDialog != null)
            {
                // The file converter is treated as 533 high and 600 wide.
                convFileDialog.Top = Math.Max(0, (SystemParameters.PrimaryScreenHeight - 533) / 2);
                if (SystemParameters.PrimaryScreenWidth - 600 > 0)
                {
                    convFileDialog.Left = (SystemParameters.PrimaryScreenWidth - 600) / 2;
                }
                else
                {
                    convFileDialog.Left = SystemParameters.PrimaryScreenWidth - 600;
                }
            }
        }

        /// <summary>
        /// Restores both import buttons to enabled and full opacity.
        /// </summary>
        public void btnOpenReenable() {
            btnOpenNew.IsEnabled = true;
            btnOpenNew.Opacity = 1;
            btnOpenDVD.IsEnabled = true;
            btnOpenDVD.Opacity = 1;
        }

        /// <summary>
        /// Records the highlighted indexes, clears userCanceled so ShowDialog returns true, and
        /// closes.
        /// </summary>
        private void btnAddVideosToProject_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // The indexes are gathered before the highlights are cleared below, since clearing
            // them first would leave the list empty.
            addVideosToProject.Clear();

            for (int i = 0; i < lstLibraryVideos.Count; i++)
            {
                if(lstLibraryVideos.ElementAt(i).imgThumbnailHighlight.Visibility==Visibility.Visible)
                    addVideosToProject.Add(i);
            }
            userCanceled=false;
            svLibrary.Content = null;
            for(int i=0; i<lstLibraryVideos.Count; i++)
            {
                if(lstLibraryVideos.ElementAt(i).imgThumbnailHighlight.Visibility==Visibility.Visible)
                    lstLibraryVideos.ElementAt(i).UnHighlight();
            }
            alsoAddToProject = chkAddToProject.IsChecked == true;
            VideoSettings.stAlsoAddToProject = alsoAddToProject;
            VideoSettings.saveSettings();
            scrollViewer_SelectionChanged();
            Close();
        }

        /// <summary>
        /// Lets the window be dragged by its title area.
        /// </summary>
        private void cvLibraryTitle_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove throws unless the left button is held, hence the check; it moves the shared
            // instance, which is this window when it was opened through getInstance.
            if (e.LeftButton == MouseButtonState.Pressed)
                getInstance().DragMove();
        }

    }
}
