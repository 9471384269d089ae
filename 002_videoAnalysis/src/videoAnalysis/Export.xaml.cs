/*
 * Dialog that exports either the current video frame as a JPG, PNG or BMP image, with or without
 * the ink overlay, or the playlist as an AVI or MP4 video. The constructor localizes the labels,
 * seeds the checkboxes from VideoSettings, and disables an option group when there is nothing to
 * export for it. btnExport_Click asks for a destination path and, depending on which radio button
 * is checked, calls one of the three export methods. Video export hands the chosen resolution and
 * options to a child ExportVideo dialog. The resolution list is rebuilt by refreshRes whenever the
 * aspect ratio changes.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.IO;
using System.Windows.Media.Effects;

namespace videoAnalysis
{
    /// <summary>
    /// Export.xaml 的交互逻辑
    /// </summary>
    public partial class Export : Window
    {
        /// <summary>
        /// Child dialog for video export, kept so that updateChildDialogPosition can reposition it
        /// while it is open.
        /// </summary>
        private ExportVideo expDialog;
        /// <summary>
        /// One shared glow effect, configured in the constructor and attached to whichever button
        /// the mouse is over.
        /// </summary>
        private DropShadowEffect og = new DropShadowEffect();

        /// <summary>
        /// Set only by Cancel. ShowDialog returns its negation.
        /// </summary>
        private bool userCanceled = false;
        /// <summary>
        /// Current checkbox choices, seeded from VideoSettings in the constructor and passed to the
        /// video export dialog.
        /// </summary>
        private bool pauseVideo = true;
        private bool inkHistory = true;

        public Export()
        {
            InitializeComponent();
            //backgroud gradient
            LinearGradientBrush brush = new LinearGradientBrush();
            brush.StartPoint = new Point(0, 0);
            brush.EndPoint = new Point(0, 1);
            brush.GradientStops.Add(new GradientStop(System.Windows.Media.Color.FromRgb(0xFF, 0xFF, 0xFF), 0.0));
            brush.GradientStops.Add(new GradientStop(System.Windows.Media.Color.FromRgb(0xEF, 0xEF, 0xEF), 0.5));
            // The stops at 0.5 and 0.5001 are almost at the same point, which gives a hard edge
            // halfway down instead of a smooth blend.
            brush.GradientStops.Add(new GradientStop(System.Windows.Media.Color.FromRgb(0xE3, 0xE3, 0xE3), 0.5001));
            brush.GradientStops.Add(new GradientStop(System.Windows.Media.Color.FromRgb(0xEC, 0xEC, 0xEC), 1.0));
            this.Background = brush;

            this.Title = MultiLanguage.getInstance().getText((int)Constant.multilanIndex.strExport);
            og.ShadowDepth = 0;
            og.Color = System.Windows.Media.Color.FromRgb(156, 188, 3);
            og.BlurRadius = 10;

            this.wdExport.BorderBrush = new SolidColorBrush(System.Windows.Media.Color.FromArgb(221, 156, 188, 3));
            this.wdExport.BorderThickness = new Thickness(2);

            this.btnCancel.Content = MultiLanguage.getInstance().getText((int)Constant.multilanIndex.strCancel);
            this.gbVideo.Header = MultiLanguage.getInstance().getText((int)Constant.multilanIndex.strExportVideoFrame);
            this.gbPlaylist.Header = MultiLanguage.getInstance().getText((int)Constant.multilanIndex.strExportPlaylist);
            this.lblTitle.Content = MultiLanguage.getInstance().getText((int)Constant.multilanIndex.strExport);
            this.btnExport.Content = MultiLanguage.getInstance().getText((int)Constant.multilanIndex.strExport);
            this.rdbImageStrokes.Content = MultiLanguage.getInstance().getText((int)Constant.multilanIndex.strExportImageWithInk); ;  //Export image with ink
            this.rdbImage.Content = MultiLanguage.getInstance().getText((int)Constant.multilanIndex.strExportImage);  //Export image without ink
            this.lblAspectRatio.Content = MultiLanguage.getInstance().getText((int)Constant.multilanIndex.strAspectRatio);  //Aspect Ratio
            // Index 0 is set before refreshRes runs, so refreshRes fills the resolution list with
            // the first set of sizes.
            cbbAspectRatio.SelectedIndex = 0;
            this.lblResolution.Content = MultiLanguage.getInstance().getText((int)Constant.multilanIndex.strResoultion);  //Resolution
            cbbResolution.SelectedIndex = 2;
            pauseCheckBox.Content = MultiLanguage.getInstance().getText((int)Constant.multilanIndex.optionsPauseOnDrawing);
            pauseVideo = VideoSettings.pauseVideo;
            pauseCheckBox.IsChecked = pauseVideo;
            inkHistoryCheckBox.Content = MultiLanguage.getInstance().getText((int)Constant.multilanIndex.optionsKeepUndoRedoHistory);
            inkHistory = VideoSettings.inkHistory;
            inkHistoryCheckBox.IsChecked = inkHistory;

            // With several clips, the count is placed between two localized fragments; one clip
            // and zero clips each get their own text. With zero clips the whole playlist group is
            // disabled.
            int playlistCount = SidebarPlaylistNS.SidebarPlaylist.getInstance().lstPlaylist.Items.Count;
            if (playlistCount > 1)
            {
                this.rdbPlaylist.Content = MultiLanguage.getInstance().getText((int)Constant.multilanIndex.strExportPlaylistMore1) + SidebarPlaylistNS.SidebarPlaylist.getInstance().lstPlaylist.Items.Count + MultiLanguage.getInstance().getText((int)Constant.multilanIndex.strExportPlaylistMore2);
            }
            else if (playlistCount == 1)
            {
                this.rdbPlaylist.Content = MultiLanguage.getInstance().getText((int)Constant.multilanIndex.strExportPlaylist1);
            }
            else if (playlistCount == 0)
            {
                this.rdbPlaylist.Content = MultiLanguage.getInstance().getText((int)Constant.multilanIndex.strExportPlaylist0);  // "No clip can be exported on playlist. "
                this.gbPlaylist.IsEnabled = false;
            }
            //if there is no video clip, then video option becomes unavailable.
            if (projectLibraryNS.ProjectLibrary.getInstance().currentVideoID == -1)
            {
                gbVideo.IsEnabled = false;
            }
            // Runs before the selection handlers are attached in gdExport_Loaded, so filling the
            // list here does not check the playlist option.
            refreshRes();   

        }

        /// <summary>
        /// Hides the base ShowDialog and returns a plain bool that is true unless Cancel was
        /// clicked. Closing the window any other way, including after a failed image export, also
        /// returns true.
        /// </summary>
        public bool ShowDialog()
        {
            base.ShowDialog();
            return !(userCanceled);

        }
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            userCanceled = true;
            this.Close();
        }

        private void btnExport_Click(object sender, RoutedEventArgs e)
        {
            //生成文件存储对话框
            Microsoft.Win32.SaveFileDialog saveDialog = new Microsoft.Win32.SaveFileDialog();
            // Trailing separators are trimmed so the dialog gets a plain folder path.
            saveDialog.InitialDirectory = MainWindow.projectPath.TrimEnd(System.IO.Path.DirectorySeparatorChar, System.IO.Path.AltDirectorySeparatorChar); ;  //set the initial path
            if (this.rdbPlaylist.IsChecked == true)
            {
                saveDialog.Filter = MultiLanguage.getInstance().getText((int)Constant.multilanIndex.strAllVideos);
                saveDialog.FileName = MainWindow.projectName;
            }
            else
            {
                saveDialog.Filter = MultiLanguage.getInstance().getText((int)Constant.multilanIndex.strMontage);
                // The suggested image name is the project name, an underscore, and the name of the
                // thumbnail at currentVideoID among the project library panel's children.
                saveDialog.FileName = MainWindow.projectName + "_" + ((videoThumbnailNS.videoThumbnail)(projectLibraryNS.ProjectLibrary.getInstance().stkpanelProjectLibrary.Children[projectLibraryNS.ProjectLibrary.getInstance().currentVideoID])).videoName;
            }
            saveDialog.RestoreDirectory = true;
            saveDialog.ValidateNames = true;
            saveDialog.AddExtension = true;
            //filename remove invalid chars
            char[] invalidNameChars = Path.GetInvalidFileNameChars();
            // Removes each character that is not allowed in file names. For example, project "p"
            // and video "a:b" give "p_ab".
            foreach (char invalidNameChar in invalidNameChars)
            {
                saveDialog.FileName = saveDialog.FileName.Replace(invalidNameChar.ToString(), "");
            }
            saveDialog.Title = MultiLanguage.getInstance().getText((int)Constant.multilanIndex.saveFileDialog);  //"保存为"
            if (saveDialog.ShowDialog(this) == true)
            {
                // Both image exports close this dialog whether or not the write succeeded. Video
                // export closes it only on success and otherwise leaves it visible for another
                // attempt.
                if (this.rdbImageStrokes.IsChecked == true)
                {
                    if (exportFrameWithStrokes(saveDialog.FileName))
                    {
                        MessageBox.Show(MultiLanguage.getInstance().getText((int)Constant.multilanIndex.exportSucess) + saveDialog.FileName);
                    }
                    this.Close();
                }
                else if (this.rdbImage.IsChecked == true)
                {
                    if (exportFrame(saveDialog.FileName))
                    {
                        MessageBox.Show(MultiLanguage.getInstance().getText((int)Constant.multilanIndex.exportSucess) + saveDialog.FileName);
                    }
                    this.Close();
                }
                else if (this.rdbPlaylist.IsChecked == true)
                {
                    if (exportVideo(saveDialog.FileName))
                    {
                        this.Visibility = Visibility.Visible;
                        MessageBoxResult msgRes = MessageBox.Show(MultiLanguage.getInstance().getText((int)Constant.multilanIndex.exportVidSucess) + saveDialog.FileName, "SolneVan", MessageBoxButton.OK, MessageBoxImage.None, MessageBoxResult.OK, MessageBoxOptions.DefaultDesktopOnly);
                        this.Close();
                    }
                    else
                    {
                        this.Visibility = Visibility.Visible;
                    }
                }
            }
        }


        /// <summary>
        /// Captures the ink overlay by painting it through a VisualBrush onto a rectangle that is
        /// not in the visual tree. The absolute viewbox starts at the overlay's Canvas.Left and
        /// Canvas.Top, so exactly the overlay's own area is sampled. Measure and Arrange lay the
        /// rectangle out at the overlay's size before it is rendered. Returns false only for an
        /// unsupported extension.
        /// </summary>
        private bool exportFrameWithStrokes(string fullpath)
        {
            GoogleAnalyticsHelper.LogEvent("ExportInkedImg", MainWindow.userID, MultiLanguage.isChinese());
            InkCanvas inkCanvasOverlay = videoStageNS.videoStage.getInstance().inkCanvasOverlay;
            // At 96 dpi one device-independent unit maps to one pixel, so the bitmap is the
            // overlay's Width by Height, truncated to whole pixels.
            RenderTargetBitmap renderTargetBitmap = new RenderTargetBitmap((int)inkCanvasOverlay.Width, (int)inkCanvasOverlay.Height, 96, 96, PixelFormats.Default);

            System.Windows.Shapes.Rectangle rect = new System.Windows.Shapes.Rectangle();
            VisualBrush vb = new VisualBrush(videoStageNS.videoStage.getInstance().inkCanvasOverlay);
            vb.ViewboxUnits = BrushMappingMode.Absolute;
            vb.Viewbox = new Rect(Canvas.GetLeft(videoStageNS.videoStage.getInstance().inkCanvasOverlay), Canvas.GetTop(videoStageNS.videoStage.getInstance().inkCanvasOverlay), inkCanvasOverlay.Width, inkCanvasOverlay.Height);
            rect.Fill = vb;

            System.Windows.Size size = new System.Windows.Size(inkCanvasOverlay.Width, inkCanvasOverlay.Height);
            rect.Measure(size);
            Rect r = new Rect(0, 0, inkCanvasOverlay.Width, inkCanvasOverlay.Height);
            rect.Arrange(r);
            rect.UpdateLayout();

            renderTargetBitmap.Render(rect);

            // The encoder is chosen from the path ending, compared case-insensitively and without
            // the dot. "shot.PNG" selects PNG, while "shot.jpeg" matches no branch, shows the type
            // error, and returns false before any file is created.
            if (fullpath.EndsWith("jpg", StringComparison.InvariantCultureIgnoreCase))
            {
                JpegBitmapEncoder jpegBitmapEncoder = new JpegBitmapEncoder();
                // JPEG quality runs from 1 to 100, so 99 is close to the highest setting.
                jpegBitmapEncoder.QualityLevel = 99;
                jpegBitmapEncoder.Frames.Add(BitmapFrame.Create(renderTargetBitmap));
                // File.Create overwrites any existing file at the path chosen in the save dialog.
                FileStream outStream = File.Create(fullpath);
                jpegBitmapEncoder.Save(outStream);
                outStream.Close();
            }
            else if (fullpath.EndsWith("png", StringComparison.InvariantCultureIgnoreCase))
            {
                PngBitmapEncoder pngBitmapEncoder = new PngBitmapEncoder();
                pngBitmapEncoder.Frames.Add(BitmapFrame.Create(renderTargetBitmap));
                FileStream outStream = File.Create(fullpath);
                pngBitmapEncoder.Save(outStream);
                outStream.Close();
            }
            else if (fullpath.EndsWith("bmp", StringComparison.InvariantCultureIgnoreCase))
            {
                BmpBitmapEncoder bmpBitmapEncoder = new BmpBitmapEncoder();
                bmpBitmapEncoder.Frames.Add(BitmapFrame.Create(renderTargetBitmap));
                FileStream outStream = File.Create(fullpath);
                bmpBitmapEncoder.Save(outStream);
                outStream.Close();
            }
            else
            {
                MessageBox.Show(MultiLanguage.getInstance().getText((int)Constant.multilanIndex.exportImageErrorImageType), MultiLanguage.getInstance().getText((int)Constant.multilanIndex.error), MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
            return true;

        }
        /// <summary>
        /// Renders the video display element alone, without the ink overlay, at its declared Width
        /// and Height. Format selection, file writing and return values follow
        /// exportFrameWithStrokes.
        /// </summary>
        private bool exportFrame(string fullpath)
        {
            GoogleAnalyticsHelper.LogEvent("ExportImg", MainWindow.userID, MultiLanguage.isChinese());
            int width = (int)(videoStageNS.videoStage.getInstance().mainVideoDisplay.Width);
            int height = (int)(videoStageNS.videoStage.getInstance().mainVideoDisplay.Height);
            double dpi = 96;

            RenderTargetBitmap renderTargetBitmap = new RenderTargetBitmap(width, height, dpi, dpi, PixelFormats.Default);

            renderTargetBitmap.Render(videoStageNS.videoStage.getInstance().mainVideoDisplay);

            if (fullpath.EndsWith("jpg", StringComparison.InvariantCultureIgnoreCase))
            {
                JpegBitmapEncoder jpegBitmapEncoder = new JpegBitmapEncoder();
                jpegBitmapEncoder.QualityLevel = 99;
                jpegBitmapEncoder.Frames.Add(BitmapFrame.Create(renderTargetBitmap));
                FileStream outStream = File.Create(fullpath);
                jpegBitmapEncoder.Save(outStream);
                outStream.Close();
            }
            else if (fullpath.EndsWith("png", StringComparison.InvariantCultureIgnoreCase))
            {
                PngBitmapEncoder pngBitmapEncoder = new PngBitmapEncoder();
                pngBitmapEncoder.Frames.Add(BitmapFrame.Create(renderTargetBitmap));
                FileStream outStream = File.Create(fullpath);
                pngBitmapEncoder.Save(outStream);
                outStream.Close();
            }
            else if (fullpath.EndsWith("bmp", StringComparison.InvariantCultureIgnoreCase))
            {
                BmpBitmapEncoder bmpBitmapEncoder = new BmpBitmapEncoder();
                bmpBitmapEncoder.Frames.Add(BitmapFrame.Create(renderTargetBitmap));
                FileStream outStream = File.Create(fullpath);
                bmpBitmapEncoder.Save(outStream);
                outStream.Close();
            }
            else
            {
                MessageBox.Show(MultiLanguage.getInstance().getText((int)Constant.multilanIndex.exportImageErrorImageType), MultiLanguage.getInstance().getText((int)Constant.multilanIndex.error), MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
            return true;
        }

        private bool exportVideo(string fullpath)
        {

            // Only paths ending in avi or mp4 are accepted. Any other ending shows the same type
            // error as the image exports and returns false.
            if (fullpath.EndsWith("avi", StringComparison.InvariantCultureIgnoreCase) || fullpath.EndsWith("mp4", StringComparison.InvariantCultureIgnoreCase))
            {
                GoogleAnalyticsHelper.LogEvent("ExportVideo", MainWindow.userID, MultiLanguage.isChinese());
                expDialog = new ExportVideo();
                // Only an .mp4 destination switches the child dialog to its newer export path;
                // .avi uses the other path.
                expDialog.useNewExport = fullpath.EndsWith(".mp4", StringComparison.InvariantCultureIgnoreCase);
                expDialog.destFullPath = fullpath;
                // The resolution entries mix 'x' and '×', so both are normalized before splitting.
                // For example, "1366×768" gives resW 1366 and resH 768, values that fit in Int16.
                string[] resWH = (cbbResolution.SelectionBoxItem.ToString()).Replace('×', 'x').Split('x');
                expDialog.resW = Convert.ToInt16(resWH[0]);
                expDialog.resH = Convert.ToInt16(resWH[1]);
                expDialog.Owner = this;
                expDialog.pauseVideo = pauseVideo;
                expDialog.inkHistory = inkHistory;
                // This window is dimmed while the modal child dialog is open and restored
                // afterwards. The result is whatever the child's ShowDialog returns.
                this.Opacity = 0.5;
                bool retVal = expDialog.ShowDialog();
                this.Opacity = 1;
                return retVal;
            }
            else
            {
                MessageBox.Show(MultiLanguage.getInstance().getText((int)Constant.multilanIndex.exportImageErrorImageType), MultiLanguage.getInstance().getText((int)Constant.multilanIndex.error), MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
        }

        private void btn_MouseEnter(object sender, MouseEventArgs e)
        {
            ((Button)sender).Effect = og;
        }

        private void btn_MouseLeave(object sender, MouseEventArgs e)
        {
            ((Button)sender).Effect = null;
        }

        private void rdb_Checked(object sender, RoutedEventArgs e)
        {
            // Shared by the option radio buttons: checking any of them enables Export.
            this.btnExport.IsEnabled = true;
        }

        private void gdExport_Loaded(object sender, RoutedEventArgs e)
        {
            // These handlers are attached only after loading, so the SelectedIndex changes made in
            // the constructor and in refreshRes do not switch the choice to playlist.
            this.cbbAspectRatio.SelectionChanged += new SelectionChangedEventHandler(cbbAspectRatio_SelectionChanged);
            this.cbbResolution.SelectionChanged += new SelectionChangedEventHandler(cbbResolution_SelectionChanged);
        }

        private void refreshRes()
        {
            // Index 0 selects the first set of sizes, and any other index selects the second.
            // Clearing the items drops the old selection, so a default is chosen again: 720x576 in
            // the first set and 960x540 in the second.
            if (cbbAspectRatio.SelectedIndex == 0)
            {
                cbbResolution.Items.Clear();
                cbbResolution.Items.Add("360x288");
                cbbResolution.Items.Add("640x480");
                cbbResolution.Items.Add("720x576");
                cbbResolution.Items.Add("1024x768");
                cbbResolution.Items.Add("1440x1080");
                cbbResolution.Items.Add("1600×1200");
                cbbResolution.SelectedIndex = 2;
            }
            else
            {
                cbbResolution.Items.Clear();
                cbbResolution.Items.Add("640x360");
                cbbResolution.Items.Add("960x540");
                cbbResolution.Items.Add("1280x720");
                cbbResolution.Items.Add("1366×768");
                cbbResolution.Items.Add("1600×900");
                cbbResolution.Items.Add("1920x1080");
                cbbResolution.SelectedIndex = 1;
            }
        }

        private void cbbAspectRatio_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Aspect ratio and resolution matter only for video export, so changing either one
            // also selects the playlist option.
            rdbPlaylist.IsChecked = true;
            refreshRes();
        }

        private void cbbResolution_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            rdbPlaylist.IsChecked = true;
        }

        private void cvExportTitle_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Only a left-button press on the title area starts a window drag.
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                DragMove();
            }
        }
        /// <summary>
        /// Centers the child dialog on the primary screen using fixed sizes of 600 by 603. On a
        /// 1920 by 1080 screen this gives Top 238.5 and Left 660. Top never goes below 0, but when
        /// the screen is 600 wide or less, Left becomes the width minus 600, which is zero or
        /// negative.
        /// </summary>
        public void updateChildDialogPosition()
        {
            if (expDialog != null)
            {
                expDialog.Top = Math.Max(0, (SystemParameters.PrimaryScreenHeight - 603) / 2);
                if (SystemParameters.PrimaryScreenWidth - 600 > 0)
                {
                    expDialog.Left = (SystemParameters.PrimaryScreenWidth - 600) / 2;
                }
                else
                {
                    expDialog.Left = SystemParameters.PrimaryScreenWidth - 600;
                }
            }
        }

        private void pauseCheckBox_Checked(object sender, RoutedEventArgs e)
        {
            pauseVideo = true;
        }

        private void pauseCheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            pauseVideo = false;
        }
        private void inkHistoryCheckBox_Checked(object sender, RoutedEventArgs e)
        {
            inkHistory = true;
        }

        private void inkHistoryCheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            // Turning off the undo/redo history also turns off pause-on-drawing and unchecks its
            // box, so the two options cannot end up as history off with pause on.
            inkHistory = false;
            pauseVideo = false;
            pauseCheckBox.IsChecked = false;
        }
        
    }
}
