/*
 * A WPF card for one library video: number label, editable name, thumbnail image and trash icon,
 * plus the video's metadata, bookmarks, strokes and text boxes. Clicking the image asks
 * ProjectLibrary to switch to this video and hands its stroke list to the inkList singleton.
 * Highlight and UnHighlight switch between a larger selected look and the normal one. The static
 * createThumbnailImage runs ffmpeg to grab one frame into a numbered PNG under the library temp
 * folder. The trash icon asks for confirmation, then removes the video from both the library and
 * the sidebar playlist.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Effects;
using videoAnalysis;
using System.Windows.Ink;

namespace videoThumbnailNS
{
    /// <summary>
    /// Interaction logic for VideoThumbnail.xaml
    /// </summary>
    public partial class videoThumbnail : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Passed to ProjectLibrary and the playlist as the video's index. The label shows id + 1,
        /// and the copying constructor sets -1.
        /// </summary>
        public int id;
        public List<Bookmark> videoBookmarkList = new List<Bookmark>();
        public string creationDate;
        public double videoLength;
        public string videoName;
        public string videoFile;
        public string audioFile;
        public string videoFolder;
        public int videoWidth;
        public int videoHeight;
        /// <summary>
        /// This list object is handed to inkList on selection, so inkList's in-place inserts and
        /// removals change this same list.
        /// </summary>
        public List<Stroke> m_strokeList = new List<Stroke>();
        public List<VATextBox> m_textBoxList = new List<VATextBox>();

        /// <summary>
        /// Hover glow for the icon image. ShadowDepth 0 puts the blur evenly around the image
        /// instead of offsetting it.
        /// </summary>
        DropShadowEffect og = new DropShadowEffect();

        public videoThumbnail()
        {
            this.InitializeComponent();

            og.ShadowDepth = 0;
            og.Color = System.Windows.Media.Color.FromRgb(156, 188, 3);
            og.BlurRadius = 10;
            videoThumbnailTrash.ToolTip = MultiLanguage.getInstance().getText(44);
        }

        /// <summary>
        /// The identity fields, tooltip and label are set only when vName, vFolder and vFile are
        /// all non-empty. Strokes, text boxes and dimensions are always assigned, even when null.
        /// vFolder and vFile must be non-null, because their Length is read.
        /// </summary>
        public videoThumbnail(int index, string vName, string vFolder, string vFile, string inkAnnotation, Image thumb, List <Bookmark> bookmarkList, List<Stroke> sktList,int videoWidth, int videoHeight, double videoLength,List<VATextBox> a_tbList)
        {
            this.InitializeComponent();
            
            og.ShadowDepth = 0;
            og.Color = System.Windows.Media.Color.FromRgb(156, 188, 3);
            og.BlurRadius = 10;
            videoThumbnailTrash.ToolTip = MultiLanguage.getInstance().getText(44);

            if (vName != null && vName.Length > 0
                && vFolder.Length > 0 && vFile.Length > 0)
            {
                this.id = index;
                this.videoName = vName;
                this.videoFile = vFile;
                // Swaps the part after the last dot for .mp3. Example: "clip.avi" gives
                // "clip.mp3". vFile needs a dot here, since LastIndexOf returns -1 otherwise.
                audioFile = vFile.Substring(0, vFile.LastIndexOf('.')) + ".mp3";
                this.videoFolder = vFolder;
                
                lblVideoNumber.Content = index+1;

                if (thumb != null)
                {
                    this.videoThumbnailImage.Source = thumb.Source;
                }

                if (bookmarkList != null)
                {
                    // A null bookmarkList keeps the empty default list.
                    this.videoBookmarkList = bookmarkList;
                }
                // Create the tool tip 
                ToolTip tt = new ToolTip();
                // Set the content... 
                tt.Content = vName;
                // And then show it 
                this.ToolTip = tt;
                this.txbVideoName.Text = vName;
                tt.Visibility = Visibility.Visible;
            }
            m_strokeList = sktList;
            m_textBoxList = a_tbList;
            this.videoWidth = videoWidth;
            this.videoHeight = videoHeight;
            this.videoLength = videoLength;
        }

        /// <summary>
        /// Copies only the file, audio, folder, name and image source. Bookmarks, strokes, text
        /// boxes and dimensions keep their defaults, and id is -1.
        /// </summary>
        public videoThumbnail(videoThumbnail video)
        {
            this.InitializeComponent();

            og.ShadowDepth = 0;
            og.Color = System.Windows.Media.Color.FromRgb(156, 188, 3);
            og.BlurRadius = 10;
            videoThumbnailTrash.ToolTip = MultiLanguage.getInstance().getText(44);

            this.id = -1;
            this.videoFile = video.videoFile;
            this.audioFile = video.audioFile;
            this.videoFolder = video.videoFolder;
            this.videoName = video.videoName;
            this.videoThumbnailImage.Source = video.videoThumbnailImage.Source;
        }

        /// <summary>
        /// Minimal constructor that sets the identity fields only when all three strings are
        /// non-empty; no image, tooltip, bookmarks or strokes are set.
        /// </summary>
        public videoThumbnail(int index, string vName, string vFolder, string vFile)
        {
            this.InitializeComponent();
            
            og.ShadowDepth = 0;
            og.Color = System.Windows.Media.Color.FromRgb(156, 188, 3);
            og.BlurRadius = 10;
            videoThumbnailTrash.ToolTip = MultiLanguage.getInstance().getText(44);

            if (vName.Length > 0
                && vFolder.Length > 0 && vFile.Length > 0)
            {
                this.id = index;
                this.videoName = vName;
                this.videoFile = vFile;
                audioFile = vFile.Substring(0, vFile.LastIndexOf('.')) + ".mp3";
                this.videoFolder = vFolder;
                lblVideoNumber.Content = index + 1;

                this.txbVideoName.Text = vName;
 
            }

        }

        /// <summary>
        /// Enlarges the image from 142x83 at (18, 24) to 158x92 at (10, 19), shows the highlight
        /// frame and lightens the name bar. UnHighlight restores exactly the unselected values.
        /// </summary>
        public void Highlight()
        {
            imgThumbnailHighlight.Visibility = Visibility.Visible;
            imgFilmstrip.Visibility = Visibility.Hidden;
            recVideoName.Fill = new SolidColorBrush(System.Windows.Media.Color.FromRgb(200, 200, 200));
            txbVideoName.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromRgb(60, 60, 60));
            cvThumbImage.Width = 158;
            cvThumbImage.Height = 92;
            Canvas.SetLeft(cvThumbImage, 10);
            Canvas.SetTop(cvThumbImage, 19);
            videoThumbnailImage.Width = 158;
            videoThumbnailImage.Height = 92;
            recThumbnailHighlight.Visibility = Visibility.Visible;

        }

        public void UnHighlight()
        {
            imgThumbnailHighlight.Visibility = Visibility.Hidden;
            imgFilmstrip.Visibility = Visibility.Visible;
            recVideoName.Fill = new SolidColorBrush(System.Windows.Media.Color.FromRgb(71, 71, 71));
            txbVideoName.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromRgb(254, 254, 254));
            cvThumbImage.Width = 142;
            cvThumbImage.Height  = 83;
            Canvas.SetLeft(cvThumbImage, 18);
            Canvas.SetTop(cvThumbImage, 24);
            videoThumbnailImage.Width = 142;
            videoThumbnailImage.Height = 83;
            recThumbnailHighlight.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Takes the first free index: with thumb_00 and thumb_01 present, it uses thumb_02. "D2"
        /// pads to two digits and grows past 99. Returns null only if ffmpeg cannot start;
        /// otherwise it returns the path whether or not a file was written.
        /// </summary>
        public static string createThumbnailImage(Uri videoUri, double duration)
        { 
            int imgCnt = -1;

            // GET NEXT FILE NAME
            do
            {
                imgCnt++;
            } while (File.Exists(MainWindow.libraryPath + "temp\\thumb_" + imgCnt.ToString("D2") + ".png"));

            string imagePath = MainWindow.libraryPath + "temp\\thumb_" + imgCnt.ToString("D2") + ".png";
            ProcessStartInfo ffmpegInfo = new ProcessStartInfo(AppDomain.CurrentDomain.BaseDirectory + "ffmpeg.exe");
            // Seeks to 5 s for longer videos, otherwise to half the duration cut to whole seconds.
            // Example: 3.8 s gives -ss 1.
            if (duration > 5)
            {
                // Both paths are quoted, so spaces in them survive argument parsing.
                ffmpegInfo.Arguments = "-i \"" + videoUri.OriginalString + "\" -vframes 1 -ss 5 -f image2 -s 158x92 \"" + imagePath + '"';
            }
            else
            {
                ffmpegInfo.Arguments = "-i \"" + videoUri.OriginalString + "\" -vframes 1 -ss " + (int)(duration / 2) + " -f image2 -s 158x92 \"" + imagePath + '"';
            }
            ffmpegInfo.CreateNoWindow = true;
            ffmpegInfo.UseShellExecute = false;
            ffmpegInfo.RedirectStandardError = true;
            Process createThumbnailImageProcess = new Process();
            createThumbnailImageProcess.StartInfo = ffmpegInfo;
            try
            {
                createThumbnailImageProcess.Start();
            }
            catch (Exception e)
            {
                MainWindow.Log("Não foi possível iniciar a FFMPEG em createThumbnailImage:VideoThumbnail.xaml.cs " + e.Message);
                return null;
            }

            // stderr is read to the end before WaitForExit, so a full pipe buffer cannot block
            // ffmpeg while the method waits.
            createThumbnailImageProcess.StandardError.ReadToEnd();
            createThumbnailImageProcess.WaitForExit();
            return imagePath;
        }

        #region Events

        /// <summary>
        /// The result of changeToVideo picks the path. On true, the stage is told the media is open
        /// and this card's strokes become inkList's list. On false, playback stops, the media
        /// closes, each toolbar and the seek bar get videoRemoved, and the library button is
        /// checked again.
        /// </summary>
        private void videoThumbnailImage_MouseDown(object sender, MouseButtonEventArgs e)
        {
            TopToolbarNS.TopToolbar.getInstance().btnProjectLibrary_Uncheck();
           // BRING THE RIGHT PROJECT INTO PLAY
            if (projectLibraryNS.ProjectLibrary.getInstance().changeToVideo(this.id, true, true, true))
            {
                TopToolbarNS.TopToolbar.getInstance().cvPlaylistItemNb.Visibility = System.Windows.Visibility.Hidden;
                videoStageNS.videoStage.getInstance().media_is_opened();
                // A reference assignment: later changes made through inkList edit m_strokeList
                // itself.
                inkList.getInstance().m_strokesList = m_strokeList;
            }
            else
            {
                videoStageNS.videoStage.getInstance().MediaStop();
                videoStageNS.videoStage.getInstance().currentVideo.Close();
                videoStageNS.videoStage.getInstance().currentAudio.Close();

                BottomToolbarNS.BottomToolbar.getInstance().videoRemoved();
                SeekBarNS.SeekBar.getInstance().videoRemoved();
                videoStageNS.videoStage.getInstance().videoRemoved();
                TopToolbarNS.TopToolbar.getInstance().videoRemoved();
                TopToolbarNS.TopToolbar.getInstance().btnProjectLibrary_Check();
            }
        }

        private void videoThumbnailImageIcon_MouseEnter(object sender, MouseEventArgs e)
        {
            this.Cursor = Cursors.Hand;
            ((Image)sender).Effect = og;
        }

        private void videoThumbnailImageIcon_MouseLeave(object sender, MouseEventArgs e)
        {
            this.Cursor = null;
            ((Image)sender).Effect = null;
        }

        private void videoThumbnail_MouseEnter(object sender, MouseEventArgs e)
        {
            this.Cursor = Cursors.Hand;
        }

        private void videoThumbnail_MouseLeave(object sender, MouseEventArgs e)
        {
            this.Cursor = null;
        }

        private void videoThumbnailTrash_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            if (projectLibraryNS.ProjectLibrary.getInstance().currentVideoID != -1)
            {
                BottomControlsNS.BottomControls.getInstance().pause();//para o video
            }
            // The question defaults to No, so only an explicit Yes deletes.
            MessageBoxResult result = MessageBox.Show(MultiLanguage.getInstance().getText(72)+"\"" + this.videoName + "\"?", "", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No);
            if (result == MessageBoxResult.Yes)
            {
                // Library first, then the playlist with the same id; the playlist's removeVideo
                // shifts higher video ids down by one.
                projectLibraryNS.ProjectLibrary.getInstance().removeVideo(this.id);
                SidebarPlaylistNS.SidebarPlaylist.getInstance().playlist.removeVideo(id);
            }
        }
        #endregion

        private void txbVideoName_GotFocus(object sender, RoutedEventArgs e)
        {
            // Flag stays set while the name box has focus and is cleared in
            // txbVideoName_LostFocus.
            MainWindow.isEditingText = true;
        }
        private void txbVideoName_LostFocus(object sender, RoutedEventArgs e)
        {
            // Stores the edited name and uses it as a plain-string tooltip. The top toolbar title
            // changes, in upper case, only when this card is the current video. The sidebar
            // playlist is then refreshed.
            this.ToolTip = txbVideoName.Text;
            projectLibraryNS.ProjectLibrary projLib = projectLibraryNS.ProjectLibrary.getInstance();
            videoName = txbVideoName.Text;
            if (id == projLib.currentVideoID)
            {
                TopToolbarNS.TopToolbar.getInstance().txtVideoTitle.Text = txbVideoName.Text.ToUpper();
            }
            SidebarPlaylistNS.SidebarPlaylist.getInstance().updatePlaylist();
            MainWindow.isEditingText = false;

        }
    }
}
