/*
 * A WPF user control that shows one library video as a thumbnail and holds that video's metadata,
 * ink strokes and bookmarks. Clicking the thumbnail selects it through the shared Library
 * instance: in single-selection mode the click clears every other listed thumbnail's highlight
 * first. Highlight and UnHighlight swap between two fixed layouts. A shared drop-shadow glow marks
 * the icon under the mouse.
 */
using System;
using System.IO.IsolatedStorage;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Collections.Generic;
using System.Windows.Media.Effects;
using System.Windows.Ink;
using System.Linq;

namespace LibraryVideoThumbnailNS
{
    /// <summary>
    /// Interaction logic for LibraryVideoThumbnail.xaml
    /// </summary>
    public partial class LibraryVideoThumbnail : UserControl
    {
        public int id;
        public String creationDate;    
        public double videoLength;
        public String videoName;
        public String videoFile;
        public String audioFile;
        public String videoFolder;

        public Dictionary<int, List<System.Windows.Ink.Stroke>> strokeList;

        public List<videoAnalysis.Bookmark> videoBookmarkList = new List<videoAnalysis.Bookmark>();

		public byte[] bits;

        /// <summary>
        /// A single green glow effect, set up in the constructor, is attached to whichever icon
        /// Image the mouse enters and removed when it leaves.
        /// </summary>
        System.Windows.Media.Effects.DropShadowEffect og = new System.Windows.Media.Effects.DropShadowEffect(); 


        /// <summary>
        /// The glow's zero ShadowDepth keeps the shadow centred under the image, so it reads as a
        /// halo.
        /// </summary>
        public LibraryVideoThumbnail()
        {
            InitializeComponent();
 			og.ShadowDepth = 0.0; 
            og.Color = System.Windows.Media.Color.FromRgb(156, 188, 3);
            og.BlurRadius = 10.0;			
        }

        /// <summary>
        /// Highlight acts as a toggle: if the highlight image is already visible, the call
        /// unhighlights instead. In multiple-selection mode, this lets a second click on the same
        /// thumbnail deselect it.
        /// </summary>
        public void Highlight()
        {
            
            if (imgThumbnailHighlight.Visibility == Visibility.Visible)
            {
                UnHighlight();
            }
            else
            {
                imgThumbnailHighlight.Visibility = Visibility.Visible;
                imgFilmstrip.Visibility = Visibility.Hidden;
                recVideoName.Fill = new SolidColorBrush(Color.FromRgb(200, 200, 200));
                txbVideoName.Foreground = new SolidColorBrush(Color.FromRgb(60, 60, 60));
                // The highlighted thumbnail is 158 by 92 at (10, 29), versus 142 by 83 at (15, 34)
                // in the normal state. The canvas and the image are resized together so they stay
                // the same size.
                cvThumbImage.Width = 158;
                cvThumbImage.Height = 92;
                Canvas.SetLeft(cvThumbImage, 10);
                Canvas.SetTop(cvThumbImage, 29);
                videoThumbnailImage.Width = 158;
                videoThumbnailImage.Height = 92;


                recThumbnailHighlight.Visibility = Visibility.Visible;
                elVideoNumber.Fill = Brushes.White;
            }
        }

        /// <summary>
        /// Restores the normal layout and colours, undoing every change Highlight makes.
        /// </summary>
        public void UnHighlight()
        {
            imgThumbnailHighlight.Visibility = Visibility.Hidden;
            imgFilmstrip.Visibility = Visibility.Visible;
            recVideoName.Fill = new SolidColorBrush(Color.FromRgb(71, 71, 71));
            txbVideoName.Foreground = new SolidColorBrush(Color.FromRgb(254, 254, 254));
            cvThumbImage.Width = 142;
            cvThumbImage.Height = 83;
            Canvas.SetLeft(cvThumbImage, 15);
            Canvas.SetTop(cvThumbImage, 34);
            videoThumbnailImage.Width = 142;
            videoThumbnailImage.Height = 83;

            recThumbnailHighlight.Visibility = Visibility.Hidden;
            elVideoNumber.Fill =  new SolidColorBrush(Color.FromRgb(195, 213, 67));
        }

        /// <summary>
        /// In single selection, clearing all listed thumbnails before calling Highlight means
        /// Highlight always takes its highlighting branch for this control if it is in the list.
        /// The Library is told about the selection change only after this control's state is
        /// updated.
        /// </summary>
        private void videoThumbnailImage_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (!videoAnalysis.Library.getInstance().multipleSelection)
            {
                for (int j = 0; j < videoAnalysis.Library.lstLibraryVideos.Count; j++)
                {
                    videoAnalysis.Library.lstLibraryVideos.ElementAt(j).UnHighlight();
                }
            }

            Highlight();
            videoAnalysis.Library.getInstance().scrollViewer_SelectionChanged();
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

        /// <summary>
        /// Keeps videoName in step with every edit to the name text box.
        /// </summary>
        private void txbVideoName_TextChanged(object sender, TextChangedEventArgs e)
        {
            videoName = txbVideoName.Text;
        }

    }
}
