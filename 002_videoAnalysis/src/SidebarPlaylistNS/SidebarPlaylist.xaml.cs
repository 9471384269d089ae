/*
 * Shows a playlist of whole videos and single bookmarks taken from the project library, along with
 * an editor panel that lists the library so entries can be picked and added. The data lives in the
 * Playlist model. Each edit changes playlistItems first and then calls updatePlaylist, which
 * checks the entries, clears both list boxes and rebuilds them. Library rows carry a
 * "video;bookmark" Tag, which maps a picked row back to indices. currentPlaylistItemPlaying is
 * shared state: btnPlaylistPlay_Click starts playback, playNextOnList advances it, and deletions
 * shift or reset it. Other controls reach the control through the static getInstance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.Windows.Media.Effects;
using videoAnalysis;
using static videoAnalysis.MultiLanguage;
using videoStageNS;
using projectLibraryNS;
using SeekBarNS;
using System.Windows.Media.Imaging;
using BottomBookmarksNS;
using TopToolbarNS;
using BottomControlsNS;
using BottomToolbarNS;
using videoThumbnailNS;

namespace SidebarPlaylistNS
{
    /// <summary>
    /// Interaction logic for SidebarPlaylist.xaml
    /// </summary>
    public partial class SidebarPlaylist : UserControl
    {
        /// <summary>
        /// Set by the constructor, so getInstance returns the most recently constructed control, or
        /// null before any is built.
        /// </summary>
        private static SidebarPlaylist singletonInstance = null;
        /// <summary>
        /// One storyboard shared by every row's marquee handlers; it holds the last one started.
        /// The leave handlers check it for null so they do nothing before any enter handler has
        /// run.
        /// </summary>
        private Storyboard myStoryboard;
        /// <summary>
        /// Glow shown around the playlist canvas while the mouse is over it. Depth 0 keeps the
        /// shadow centred, so it reads as an outline and not an offset shadow.
        /// </summary>
        private DropShadowEffect og = new DropShadowEffect();
        /// <summary>
        /// Holds the ordered entries. Each entry pairs a library video index with a bookmark index,
        /// where a bookmark index of -1 means the whole video.
        /// </summary>
        public Playlist playlist = new Playlist();
        /// <summary>
        /// Index into playlist.playlistItems of the entry now playing, or -1 when none is.
        /// updatePlaylist draws the play icon on the row with this index.
        /// </summary>
        public int currentPlaylistItemPlaying = -1;
        /// <summary>
        /// Width of the editor panel. updateSidebarPlaylistWidth recomputes it from the main window
        /// width.
        /// </summary>
        private int width = 240;

        /// <summary>
        /// Static so every underline image in every row shares one decoded bitmap instead of
        /// loading the file once per row.
        /// </summary>
        public static BitmapImage UNDERLINE = null;

        public SidebarPlaylist()
        {
            this.InitializeComponent();

            // Registers this instance for getInstance. A later construction replaces it.
            singletonInstance = this;

            // A shadow depth of 0 with a blur radius of 10 gives an even green halo on all sides.
            og.ShadowDepth = 0;
            og.Color = Color.FromRgb(156, 188, 3);
            og.BlurRadius = 10;

            // The check keeps the bitmap from being loaded again when a second instance is built.
            if (UNDERLINE == null)
            {
                UNDERLINE = new BitmapImage(new Uri("pack://application:,,,/VideoAnalysis;component/res/playlist_underline.png"));
                // Freezing makes the shared bitmap read-only, so the many Image elements that
                // point at it need no change tracking. It can also then be used from other
                // threads.
                if (UNDERLINE.CanFreeze) UNDERLINE.Freeze();
            }

            //load images
            if (MultiLanguage.getInstance().getLanguage().CompareTo("English") == 0)
            {
                lblPlaylistTitle.Source = new BitmapImage(new Uri("pack://application:,,,/VideoAnalysis;component/res/playlist_title_enus.png"));
                lblPlaylistTitle.Height = 19;
                Canvas.SetLeft(this.lblPlaylistTitle, 225);
            }
            else if (MultiLanguage.getInstance().getLanguage().CompareTo("Portuguese") == 0)
            {
                lblPlaylistTitle.Source = new BitmapImage(new Uri("pack://application:,,,/VideoAnalysis;component/res/playlist_title_ptbr.png"));
                lblPlaylistTitle.Height = 20;
                Canvas.SetLeft(this.lblPlaylistTitle, 170);
            }

            // Labels and tooltips come from the language table, so they follow the language chosen
            // at start-up.
            this.txbProjLibrary.Text = MultiLanguage.getInstance().getText((int)textID.INS_PlaylistLibrary);
            this.btnEditPlaylist.ToolTip = MultiLanguage.getInstance().getText((int)textID.INS_EditPlaylist);
            this.btnAddToPlaylist.ToolTip = MultiLanguage.getInstance().getText((int)textID.INS_AddTP);
            this.btnRemovePlaylistItems.ToolTip = MultiLanguage.getInstance().getText((int)textID.INS_RemovePI);
            this.btnPlaylistPlay.ToolTip = MultiLanguage.getInstance().getText((int)textID.INS_PlayPlaylist);
        }

        /// <summary>
        /// Returns whichever instance was constructed last, or null if none has been constructed
        /// yet.
        /// </summary>
        public static SidebarPlaylist getInstance()
        {
            return singletonInstance;
        }

        /// <summary>
        /// Fits the editor panel into the space left beside a 480-unit central area and caps it at
        /// 480. For example, a main window 1280 wide gives (1280 - 480) / 2 - 10 = 390, a window
        /// 1600 wide gives 550 capped to 480, and a window 800 wide gives 150.
        /// </summary>
        public void updateSidebarPlaylistWidth()
        {
            width = Math.Min(480, ((MainWindow.mainWindowWidth - 480) / 2) - 10);

            // The three middle image strips take width - 80, which leaves 80 units for the fixed
            // left and right end pieces.
            imgPlaylistEditorTopMid.Width = width - 80;
            imgPlaylistEditorBodyMid.Width = width - 80;
            imgPlaylistEditorBottomMid.Width = width - 80;
            cvPlaylistEditor.Width = width;
            txbProjLibrary.Width = width;
            // A left of -width + 5 puts the editor panel to the left of this control, overlapping
            // it by 5 units.
            Canvas.SetLeft(cvPlaylistEditor, -width + 5);
            // Places the add button at half of width minus 33. With width 390 it sits at 178.
            Canvas.SetLeft(btnAddToPlaylist, (width - 33) / 2);

            lsbProjectLibrary.Width = width -  51;

            // Below 200 units the library caption is cleared so it does not spill out. For
            // example, the 150 from an 800-wide window blanks it, and widening the window restores
            // the localized text.
            if(width < 200)
            {
                txbProjLibrary.Text = "";
            }
            else
            {
                txbProjLibrary.Text = MultiLanguage.getInstance().getText((int)textID.INS_PlaylistLibrary);
            }
        }

        /// <summary>
        /// Keeps a fixed 252-unit margin from the main window height and sizes every vertical part
        /// from that figure. With a window 900 high, height is 648, so the grid is 681, the body
        /// images 492, the scroll viewer 508 and the library list 511.
        /// </summary>
        public void updateSidebarPlaylistHeight()
        {
            double height = MainWindow.mainWindowHeight - 252;

            sidebarPlaylistGrid.Height = height + 33;
            cvPlaylist.Height = height;
            imgPlaylistBody.Height = height - 156;
            svPlaylist.Height = height - 140;
            cvPlaylistEditor.Height = height;
            imgPlaylistEditorBodyMid.Height = height - 156;
            imgPlaylistEditorBodyLeft.Height = height - 156;
            imgPlaylistEditorBodyRight.Height = height - 156;
            lsbProjectLibrary.Height = height - 137;
        }

        /// <summary>
        /// Deletes the playlist entry whose row holds the clicked delete image. The image's parent
        /// canvas is matched against the rows of lstPlaylist.
        /// </summary>
        private void deleteImg_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // If no row matches, the loop leaves index equal to Count, and the removal below is
            // skipped.
            int index = -1;
            // get the list index of the clicked item
            for (index = 0; index < playlist.playlistItems.Count; index++)
            {
                // Works because the row index in lstPlaylist equals the entry index in
                // playlistItems, since updatePlaylist builds one row per entry in order.
                if (((Canvas)((Image)sender).Parent).Parent == this.lstPlaylist.Items[index])
                {
                   
                    break;
                }
            }

            // remove from playlist
            if (index < playlist.playlistItems.Count)
            {
                playlist.playlistItems.RemoveAt(index);
            }

            // update currentPlaylistItemPlaying index
            if (currentPlaylistItemPlaying != -1)
            {
                if (index < currentPlaylistItemPlaying)
                {
                    currentPlaylistItemPlaying--;
                }
                else if (index == currentPlaylistItemPlaying)
                {
                    currentPlaylistItemPlaying = -1;
                }
            }

            // refresh playlist
            updatePlaylist();

            // don not toggle the checkbox behind
            e.Handled = true;
        }

        /// <summary>
        /// Enables or dims the edit buttons to match the selection. Disabled buttons are drawn at
        /// 0.3 opacity.
        /// </summary>
        private void lstPlaylist_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            int index = this.lstPlaylist.SelectedIndex;

            if (index == -1)
            {
                this.btnRemovePlaylistItems.IsEnabled = false;
                this.btnRemovePlaylistItems.Opacity = 0.3;
            }
            else
            {
                this.btnRemovePlaylistItems.IsEnabled = true;
                this.btnRemovePlaylistItems.Opacity = 1.0;
            }

            // Moving is allowed only with exactly one entry selected. Up needs an entry above it
            // and down needs one below it. For example, with 5 rows, index 4 enables up and
            // disables down, and index 0 does the reverse.
            if (this.lstPlaylist.SelectedItems.Count == 1)
            {
                if (index > 0)
                {
                    this.btnMoveItemUp.IsEnabled = true;
                    this.btnMoveItemUp.Opacity = 1.0;
                }
                else
                {
                    this.btnMoveItemUp.IsEnabled = false;
                    this.btnMoveItemUp.Opacity = 0.3;
                }

                if (index < this.lstPlaylist.Items.Count - 1)
                {
                    this.btnMoveItemDown.IsEnabled = true;
                    this.btnMoveItemDown.Opacity = 1.0;
                }
                else
                {
                    this.btnMoveItemDown.IsEnabled = false;
                    this.btnMoveItemDown.Opacity = 0.3;
                }
            }
            else
            {
                this.btnMoveItemUp.IsEnabled = false;
                this.btnMoveItemUp.Opacity = 0.3;
                this.btnMoveItemDown.IsEnabled = false;
                this.btnMoveItemDown.Opacity = 0.3;
            }
        }

        /// <summary>
        /// Plays the entry after currentPlaylistItemPlaying. With the marker at -1, that is entry
        /// 0. Once the last entry has played, the marker resets to -1 and nothing new starts.
        /// </summary>
        public void playNextOnList()
        {
            // The flag is set before the playlist-length check, so it is set even when nothing
            // follows.
            videoStage.getInstance().fromPlayList = true;
            // For example, with 3 entries and the marker at 1, 3 > 2 plays entry 2. With the
            // marker at 2, 3 > 3 fails and the marker resets.
            if (playlist.playlistItems.Count > currentPlaylistItemPlaying + 1)
            {
                // Drawing from the previous clip is cleared before the next one starts.
                inkList.getInstance().RemoveAllInkFromCanvas();
                int index = currentPlaylistItemPlaying;
                int videoID = playlist.playlistItems[index + 1].videoID;
                int bookmarkNumber = playlist.playlistItems[index + 1].bookmarkNumber;
                // Speed is set to 0 and the thread sleeps 500 ms before switching, so playback is
                // held while the media changes. The sleep blocks the thread that called this
                // method.
                BottomControls.getInstance().changeSpeedRatio(0);
                System.Threading.Thread.Sleep(500);

                if (bookmarkNumber != -1)
                {
                    // play video
                    if (videoID != ProjectLibrary.getInstance().currentVideoID)
                    {
                        if (!ProjectLibrary.getInstance().changeToVideo(videoID, false, false, false))
                        {
                            // If the video cannot be opened, the method leaves early. The marker
                            // is not advanced and the list is not redrawn.
                            return;
                        }
                    }

                    // jump to bookmark
                    BottomControls.getInstance().changeSpeedRatio(BottomControls.getInstance().cbbPlayrate.SelectedIndex + 1);
                    System.Threading.Thread.Sleep(500);
                    BottomBookmarks.getInstance().changeToBookmark(bookmarkNumber, true, true, MainWindow.showChapterTitleOSD, true);
                }
                else
                {
                    // just play the video
                    if (!ProjectLibrary.getInstance().changeToVideo(videoID, true, false, false))
                    {
                        return;
                    }
                    BottomControls.getInstance().changeSpeedRatio(BottomControls.getInstance().cbbPlayrate.SelectedIndex + 1);
                }

                // The marker moves only after a successful switch, so the row drawn with the play
                // icon matches what is playing.
                currentPlaylistItemPlaying = index + 1;
            }
            else
            {
                currentPlaylistItemPlaying = -1;
            }

            // Redraws the rows so the play icon follows the new marker.
            updatePlaylist();
        }

        private void playlist_MouseEnter(object sender, MouseEventArgs e)
        {
            // The glow is put on the playlist canvas while the mouse is over it.
            this.cvPlaylist.Effect = og;
            this.cvPlaylist.Effect = og;
        }

        private void playlist_MouseLeave(object sender, MouseEventArgs e)
        {
            // Setting the effect to null removes the hover glow.
            this.cvPlaylist.Effect = null;
            this.cvPlaylist.Effect = null;
        }

        /// <summary>
        /// Runs when the mouse enters a row. The sender is a row container: child 0 is the clipped
        /// canvas of text pieces, and child 1 is the hidden underline image.
        /// </summary>
        private void marquee_MouseEnter(object sender, MouseEventArgs e)
        {
            Canvas container = (Canvas)sender;
            Canvas textsCanvas = (Canvas)container.Children[0];

            // A failure to reach or cast the underline is swallowed, so the marquee still runs.
            try
            {
                ((Image)container.Children[1]).Visibility = Visibility.Visible;
            }
            catch { }

            // calculate text width
            List<double> textLeftPosList = new List<double>();
            double textsWidth = 0;
            for (int i = 0; i < textsCanvas.Children.Count; i++)
            {
                TextBlock text = (TextBlock)textsCanvas.Children[i];
                FormattedText formatedText = new FormattedText(text.Text, System.Globalization.CultureInfo.CurrentCulture, FlowDirection.LeftToRight, new Typeface(TopToolbar.getInstance().txtVideoTitle.FontFamily, text.FontStyle, text.FontWeight, text.FontStretch), text.FontSize, Brushes.Black);
                textLeftPosList.Add(textsWidth);
                textsWidth += formatedText.WidthIncludingTrailingWhitespace;
            }

            // scroll texts
            if (container.Width < textsWidth)
            {
                // A fresh name scope is required. Every row reuses names such as
                // "lblPlaylistBookmark", and registering a name already in the scope throws.
                NameScope.SetNameScope(this, new NameScope());
                myStoryboard = new Storyboard();
                for (int i = 0; i < textsCanvas.Children.Count; i++)
                {
                    TextBlock text = (TextBlock)textsCanvas.Children[i];
                    DoubleAnimation myDoubleAnimation = null;
                    // Every piece moves by the same amount, so their spacing is kept, and the end
                    // of the text stops 8 units inside the right edge. For example, with a row 486
                    // wide, a total of 600 and a piece at 100, it goes from 100 to 486 - (600 -
                    // 100 + 8) = -22 over 2 + 600 / 100 = 8 seconds.
                    myDoubleAnimation = new DoubleAnimation(textLeftPosList[i], container.Width - (textsWidth - textLeftPosList[i] + 8), new Duration(TimeSpan.FromSeconds(2 + (textsWidth / 100))));
                    this.RegisterName(text.Name, text);
                    myStoryboard.FillBehavior = FillBehavior.Stop;
                    myStoryboard.RepeatBehavior = RepeatBehavior.Forever;
                    myStoryboard.AccelerationRatio = 0.2;
                    myStoryboard.DecelerationRatio = 0.2;
                    // With auto-reverse and forever repeat the text keeps sliding back and forth.
                    // Acceleration and deceleration ratios of 0.2 ease each end.
                    myStoryboard.AutoReverse = true;
                    myStoryboard.Children.Add(myDoubleAnimation);
                    Storyboard.SetTargetName(myDoubleAnimation, text.Name);
                    Storyboard.SetTargetProperty(myDoubleAnimation, new PropertyPath(Canvas.LeftProperty));
                }
                // Begin replaces any animation already running on those Canvas.Left properties.
                myStoryboard.Begin(this);
            }
        }

        /// <summary>
        /// Stops the marquee for the row the mouse left and hides its underline.
        /// </summary>
        private void marquee_MouseLeave(object sender, MouseEventArgs e)
        {
            try
            {
                ((Image)((Canvas)sender).Children[1]).Visibility = Visibility.Hidden;
            }
            catch { }

            // Does nothing until some enter handler has built a storyboard. The field is shared by
            // all rows, so it may belong to another row.
            if (myStoryboard != null)
            {
                Canvas container = (Canvas)sender;
                Canvas textsCanvas = (Canvas)container.Children[0];

                // calculate text width
                List<double> textLeftPosList = new List<double>();
                double textsWidth = 0;
                for (int i = 0; i < textsCanvas.Children.Count; i++)
                {
                    TextBlock text = (TextBlock)textsCanvas.Children[i];
                    FormattedText formatedText = new FormattedText(text.Text, System.Globalization.CultureInfo.CurrentCulture, FlowDirection.LeftToRight, new Typeface(TopToolbar.getInstance().txtVideoTitle.FontFamily, text.FontStyle, text.FontWeight, text.FontStretch), text.FontSize, Brushes.Black);
                    textLeftPosList.Add(textsWidth);
                    textsWidth += formatedText.WidthIncludingTrailingWhitespace;
                }

                // scroll texts
                if (container.Width < textsWidth + 18)
                {
                    NameScope.SetNameScope(this, new NameScope());
                    myStoryboard = new Storyboard();
                    for (int i = 0; i < textsCanvas.Children.Count; i++)
                    {
                        TextBlock text = (TextBlock)textsCanvas.Children[i];
                        DoubleAnimation myDoubleAnimation = null;
                        // A 1 ms animation from each piece's offset to the same offset replaces
                        // the running marquee. FillBehavior.Stop then lets the pieces return to
                        // their base positions.
                        myDoubleAnimation = new DoubleAnimation(textLeftPosList[i], textLeftPosList[i], new Duration(TimeSpan.FromMilliseconds(1)));
                        this.RegisterName(text.Name, text);
                        myStoryboard.FillBehavior = FillBehavior.Stop;
                        myStoryboard.Children.Add(myDoubleAnimation);
                        Storyboard.SetTargetName(myDoubleAnimation, text.Name);
                        Storyboard.SetTargetProperty(myDoubleAnimation, new PropertyPath(Canvas.LeftProperty));
                    }
                    myStoryboard.Begin(this);
                }
            }
        }

        /// <summary>
        /// Stylus version of marquee_MouseEnter. It runs when a pen comes into range over a row and
        /// starts the same back-and-forth scroll.
        /// </summary>
        private void marquee_StylusInRange(object sender, StylusEventArgs e)
        {
            Canvas container = (Canvas)sender;
            Canvas textsCanvas = (Canvas)container.Children[0];

            try
            {
                ((Image)container.Children[1]).Visibility = Visibility.Visible;
            }
            catch { }

            // calculate text width
            List<double> textLeftPosList = new List<double>();
            double textsWidth = 0;
            for (int i = 0; i < textsCanvas.Children.Count; i++)
            {
                TextBlock text = (TextBlock)textsCanvas.Children[i];
                FormattedText formatedText = new FormattedText(text.Text, System.Globalization.CultureInfo.CurrentCulture, FlowDirection.LeftToRight, new Typeface(TopToolbar.getInstance().txtVideoTitle.FontFamily, text.FontStyle, text.FontWeight, text.FontStretch), text.FontSize, Brushes.Black);
                textLeftPosList.Add(textsWidth);
                textsWidth += formatedText.WidthIncludingTrailingWhitespace;
            }

            // scroll texts
            if (container.Width < textsWidth)
            {
                NameScope.SetNameScope(this, new NameScope());
                myStoryboard = new Storyboard();
                for (int i = 0; i < textsCanvas.Children.Count; i++)
                {
                    TextBlock text = (TextBlock)textsCanvas.Children[i];
                    DoubleAnimation myDoubleAnimation = null;
                    // Same target and duration formula as the mouse version, so pen and mouse
                    // hovering scroll at the same speed.
                    myDoubleAnimation = new DoubleAnimation(textLeftPosList[i], container.Width - (textsWidth - textLeftPosList[i] + 8), new Duration(TimeSpan.FromSeconds(2 + (textsWidth / 100))));
                    this.RegisterName(text.Name, text);
                    myStoryboard.FillBehavior = FillBehavior.Stop;
                    myStoryboard.RepeatBehavior = RepeatBehavior.Forever;
                    myStoryboard.AccelerationRatio = 0.2;
                    myStoryboard.DecelerationRatio = 0.2;
                    myStoryboard.AutoReverse = true;
                    myStoryboard.Children.Add(myDoubleAnimation);
                    Storyboard.SetTargetName(myDoubleAnimation, text.Name);
                    Storyboard.SetTargetProperty(myDoubleAnimation, new PropertyPath(Canvas.LeftProperty));
                }
                myStoryboard.Begin(this);
            }
        }

        /// <summary>
        /// Stylus version of marquee_MouseLeave. It hides the underline and swaps the marquee for a
        /// 1 ms hold at each piece's starting offset.
        /// </summary>
        private void marquee_StylusOutOfRange(object sender, StylusEventArgs e)
        {
            Canvas container = (Canvas)sender;
            Canvas textsCanvas = (Canvas)container.Children[0];

            try
            {
                ((Image)container.Children[1]).Visibility = Visibility.Hidden;
            }
            catch { }

            if (myStoryboard != null)
            {
                // calculate text width
                List<double> textLeftPosList = new List<double>();
                double textsWidth = 0;
                for (int i = 0; i < textsCanvas.Children.Count; i++)
                {
                    TextBlock text = (TextBlock)textsCanvas.Children[i];
                    FormattedText formatedText = new FormattedText(text.Text, System.Globalization.CultureInfo.CurrentCulture, FlowDirection.LeftToRight, new Typeface(TopToolbar.getInstance().txtVideoTitle.FontFamily, text.FontStyle, text.FontWeight, text.FontStretch), text.FontSize, Brushes.Black);
                    textLeftPosList.Add(textsWidth);
                    textsWidth += formatedText.WidthIncludingTrailingWhitespace;
                }

                // scroll texts
                if (container.Width < textsWidth + 18)
                {
                    NameScope.SetNameScope(this, new NameScope());
                    myStoryboard = new Storyboard();
                    for (int i = 0; i < textsCanvas.Children.Count; i++)
                    {
                        TextBlock text = (TextBlock)textsCanvas.Children[i];
                        DoubleAnimation myDoubleAnimation = null;
                        myDoubleAnimation = new DoubleAnimation(textLeftPosList[i], textLeftPosList[i], new Duration(TimeSpan.FromMilliseconds(1)));
                        this.RegisterName(text.Name, text);
                        myStoryboard.FillBehavior = FillBehavior.Stop;
                        myStoryboard.Children.Add(myDoubleAnimation);
                        Storyboard.SetTargetName(myDoubleAnimation, text.Name);
                        Storyboard.SetTargetProperty(myDoubleAnimation, new PropertyPath(Canvas.LeftProperty));
                    }
                    myStoryboard.Begin(this);
                }
            }
        }

        /// <summary>
        /// Add a video from project library to playlist
        /// </summary>
        /// <param name="videoId">The video ID of the video to add</param>
        public void AddVideoToPlaylist(int videoId)
        {
            // Only the model changes here. The list shows the new entry after updatePlaylist runs,
            // as btnAddToPlaylist_Click does.
            playlist.addVideo(videoId);
        }

        /// <summary>
        /// Add a bookmark with a video, both in project library, to playlist
        /// </summary>
        /// <param name="bookmarkId">The bookmark ID</param>
        /// <param name="currentVideoId">The video ID</param>
        public void AddBookmarkToPlaylist(int bookmarkId, int currentVideoId)
        {
            // The bookmark index comes first and the video index second. The caller must refresh
            // the list afterwards.
            playlist.addBookmark(bookmarkId, currentVideoId);
        }

        /**
         * Update the playlist, graphically
         *
         * Call after any changes in the project library or the
         * playlist, to make sure the GUI will show the actual data
         */
        public void updatePlaylist()
        {
            #region updatePlaylist (Right)
            //this is the updated playlist to be displayed on the right
            TopToolbar.getInstance().updatePlaylistItemNb();
            // All rows are dropped and rebuilt from playlistItems, so the row index always equals
            // the entry index.
            this.lstPlaylist.Items.Clear();
            Playlist.playlistItem item;
            videoThumbnail videoThumbnail;
            int i;

            //added, fix old user bug
            for (i = 0; i < playlist.playlistItems.Count; i++)
            {
                item = this.playlist.playlistItems[i];
                // For example, with 4 library videos, valid video indices are 0 to 3, so an entry
                // with video index 4 or -1 is removed.
                if (item.videoID < 0 || item.videoID > ProjectLibrary.getInstance().stkpanelProjectLibrary.Children.Count - 1)
                {
                    playlist.removeVideo(item.videoID);
                    // The method returns right after one removal, with the list already cleared.
                    // The other entries are only drawn on a later call.
                    return;
                }
                videoThumbnail = (videoThumbnail)ProjectLibrary.getInstance().stkpanelProjectLibrary.Children[item.videoID];

                // A bookmark index of -1 always passes this check, so whole-video entries are
                // never removed here. For example, with 3 bookmarks, index 3 > 2 is removed.
                if (item.bookmarkNumber > videoThumbnail.videoBookmarkList.Count - 1)
                {
                    playlist.removeBookmark(item.bookmarkNumber, item.videoID);
                    return;
                }
            }

            // update GUI list
            for (i = 0; i < playlist.playlistItems.Count; i++)
            {
                item = this.playlist.playlistItems[i];

                // item container
                Canvas cvsItem = new Canvas();
                cvsItem.Width = 496;
                cvsItem.Height = 20;

                // playlistItem container
                Canvas playlistItem = new Canvas();
                playlistItem.Background = Brushes.Transparent;
                playlistItem.Width = 486;
                playlistItem.Height = 20;
                playlistItem.ClipToBounds = true;
                // These hover handlers on the clipped area drive the marquee and show the
                // underline.
                playlistItem.MouseEnter += new MouseEventHandler(marquee_MouseEnter);
                playlistItem.MouseLeave += new MouseEventHandler(marquee_MouseLeave);
                playlistItem.StylusInRange += new StylusEventHandler(marquee_StylusInRange);
                playlistItem.StylusOutOfRange += new StylusEventHandler(marquee_StylusOutOfRange);

                // playlistItem text container
                Canvas playlistItemText = new Canvas();
                playlistItemText.ClipToBounds = true;
                playlistItemText.Width = 481;
                playlistItemText.Height = 20;

                // play icon
                Image play = new Image();
                if (i == currentPlaylistItemPlaying)
                {
                    play.Source = new BitmapImage(new Uri("pack://application:,,,/VideoAnalysis;component/res/btnPlaylist_Play_down.png"));
                    play.Width = 24;
                }

                // A bookmark row shows, in yellow, "v.b: " followed by the comment, " - " and the
                // video name. Each piece is placed at the summed measured widths of the pieces
                // before it.
                if (item.bookmarkNumber != -1)
                {
                    // bookmark + video container
                    //lblProjectItemNumber
                    TextBlock lblProjectItemNumber = new TextBlock();
                    lblProjectItemNumber.Name = "lblProjectItemNumber";
                    lblProjectItemNumber.FontFamily = TopToolbar.getInstance().txtVideoTitle.FontFamily;
                    lblProjectItemNumber.FontSize = 12;
                    lblProjectItemNumber.Foreground = new SolidColorBrush(Color.FromRgb(255, 255, 128));
                    // Numbers are shown 1-based. For example, video index 0 with bookmark 2 gives
                    // " 1.3: ".
                    lblProjectItemNumber.Text = " " + (item.videoID + 1) + '.' + (item.bookmarkNumber + 1) + ": ";
                    FormattedText lblProjectItemNumberText = new FormattedText(lblProjectItemNumber.Text, System.Globalization.CultureInfo.CurrentCulture, FlowDirection.LeftToRight, new Typeface(TopToolbar.getInstance().txtVideoTitle.FontFamily, lblProjectItemNumber.FontStyle, lblProjectItemNumber.FontWeight, lblProjectItemNumber.FontStretch), 12, Brushes.Black);
                    playlistItemText.Children.Add(lblProjectItemNumber);
                    Canvas.SetTop(lblProjectItemNumber, 2);

                    //lblPlaylistBookmark
                    TextBlock lblPlaylistBookmark = new TextBlock();
                    lblPlaylistBookmark.Name = "lblPlaylistBookmark";
                    lblPlaylistBookmark.FontFamily = TopToolbar.getInstance().txtVideoTitle.FontFamily;
                    lblPlaylistBookmark.FontSize = 14;
                    lblPlaylistBookmark.Foreground = new SolidColorBrush(Color.FromRgb(255, 255, 128));
                    videoThumbnail = (videoThumbnail)ProjectLibrary.getInstance().stkpanelProjectLibrary.Children[item.videoID];
                    // Line breaks in the comment become spaces so the text stays on one line.
                    lblPlaylistBookmark.Text = videoThumbnail.videoBookmarkList[item.bookmarkNumber].comment.Replace(Environment.NewLine, " ");
                    FormattedText lblPlaylistBookmarkText = new FormattedText(lblPlaylistBookmark.Text, System.Globalization.CultureInfo.CurrentCulture, FlowDirection.LeftToRight, new Typeface(TopToolbar.getInstance().txtVideoTitle.FontFamily, lblPlaylistBookmark.FontStyle, lblPlaylistBookmark.FontWeight, lblPlaylistBookmark.FontStretch), 14, Brushes.Black);
                    playlistItemText.Children.Add(lblPlaylistBookmark);
                    // Measured widths, rather than fixed offsets, place the pieces, and the
                    // marquee handlers measure them the same way.
                    Canvas.SetLeft(lblPlaylistBookmark, lblProjectItemNumberText.WidthIncludingTrailingWhitespace);
                    Canvas.SetTop(lblPlaylistBookmark, 1);

                    //lblPlaylistSeparator
                    TextBlock lblPlaylistSeparator = new TextBlock();
                    lblPlaylistSeparator.Name = "lblPlaylistSeparator";
                    lblPlaylistSeparator.Text = " - ";
                    lblPlaylistSeparator.FontFamily = TopToolbar.getInstance().txtVideoTitle.FontFamily;
                    lblPlaylistSeparator.FontSize = 14;
                    lblPlaylistSeparator.Foreground = new SolidColorBrush(Color.FromRgb(255, 255, 128));
                    FormattedText lblPlaylistSeparatorText = new FormattedText(lblPlaylistSeparator.Text, System.Globalization.CultureInfo.CurrentCulture, FlowDirection.LeftToRight, new Typeface(TopToolbar.getInstance().txtVideoTitle.FontFamily, lblPlaylistSeparator.FontStyle, lblPlaylistSeparator.FontWeight, lblPlaylistSeparator.FontStretch), 14, Brushes.Black);
                    playlistItemText.Children.Add(lblPlaylistSeparator);
                    Canvas.SetLeft(lblPlaylistSeparator, lblProjectItemNumberText.WidthIncludingTrailingWhitespace + lblPlaylistBookmarkText.WidthIncludingTrailingWhitespace);
                    Canvas.SetTop(lblPlaylistSeparator, 1);

                    //lblPlaylistCurrentVideo
                    TextBlock lblPlaylistCurrentVideo = new TextBlock();
                    lblPlaylistCurrentVideo.Name = "lblPlaylistCurrentVideo";
                    lblPlaylistCurrentVideo.Text = videoThumbnail.videoName;
                    lblPlaylistCurrentVideo.FontFamily = TopToolbar.getInstance().txtVideoTitle.FontFamily;
                    lblPlaylistCurrentVideo.FontSize = 14;
                    lblPlaylistCurrentVideo.Foreground = new SolidColorBrush(Color.FromRgb(255, 255, 128));
                    playlistItemText.Children.Add(lblPlaylistCurrentVideo);
                    Canvas.SetLeft(lblPlaylistCurrentVideo, lblProjectItemNumberText.WidthIncludingTrailingWhitespace + lblPlaylistBookmarkText.WidthIncludingTrailingWhitespace + lblPlaylistSeparatorText.WidthIncludingTrailingWhitespace);
                    Canvas.SetTop(lblPlaylistCurrentVideo, 1);

                    // Both row kinds shift the text area 18 units right to leave room for the
                    // number badge.
                    Canvas.SetLeft(playlistItem, 18);
                }
                else
                {
                    // video only container
                    TextBlock lblProjectItemNumber = new TextBlock();
                    lblProjectItemNumber.Name = "lblProjectItemNumber";
                    lblProjectItemNumber.FontFamily = TopToolbar.getInstance().txtVideoTitle.FontFamily;
                    lblProjectItemNumber.FontSize = 12;
                    lblProjectItemNumber.Foreground = Brushes.White;
                    lblProjectItemNumber.Text = " " + (item.videoID + 1) + ": ";
                    FormattedText lblProjectItemNumberText = new FormattedText(lblProjectItemNumber.Text, System.Globalization.CultureInfo.CurrentCulture, FlowDirection.LeftToRight, new Typeface(TopToolbar.getInstance().txtVideoTitle.FontFamily, lblProjectItemNumber.FontStyle, lblProjectItemNumber.FontWeight, lblProjectItemNumber.FontStretch), 12, Brushes.Black);
                    playlistItemText.Children.Add(lblProjectItemNumber);
                    Canvas.SetTop(lblProjectItemNumber, 2);

                    //lblPlaylistCurrentVideo
                    TextBlock lblPlaylistCurrentVideo = new TextBlock();
                    lblPlaylistCurrentVideo.Name = "lblPlaylistCurrentVideo";
                    lblPlaylistCurrentVideo.FontFamily = TopToolbar.getInstance().txtVideoTitle.FontFamily;
                    lblPlaylistCurrentVideo.FontSize = 14;
                    lblPlaylistCurrentVideo.Foreground = Brushes.White;
                    lblPlaylistCurrentVideo.Text = ((videoThumbnail)ProjectLibrary.getInstance().stkpanelProjectLibrary.Children[item.videoID]).videoName;

                    Canvas.SetLeft(lblPlaylistCurrentVideo, lblProjectItemNumberText.WidthIncludingTrailingWhitespace);
                    Canvas.SetTop(lblPlaylistCurrentVideo, 1);
                    Canvas.SetLeft(playlistItem, 18);
                    // The name is added after its position is set. The marquee still finds it as
                    // child 1 of the text canvas, after the number.
                    playlistItemText.Children.Add(lblPlaylistCurrentVideo);
                }

                // item numbering container
                Canvas cvsItemNumber = new Canvas();
                cvsItemNumber.Width = 21;
                cvsItemNumber.Height = 18;

                // item background
                Ellipse itemBackground = new Ellipse();
                itemBackground.Width = 21;
                itemBackground.Height = 18;
                itemBackground.Stroke = Brushes.White;
                itemBackground.StrokeThickness = 1;
                itemBackground.Fill = Brushes.Gray;

                // item number
                Label lblPlaylistItemNumber = new Label();
                lblPlaylistItemNumber.Foreground = Brushes.White;
                lblPlaylistItemNumber.FontFamily = TopToolbar.getInstance().txtVideoTitle.FontFamily;
                lblPlaylistItemNumber.FontSize = 13;
                lblPlaylistItemNumber.Width = 26;
                lblPlaylistItemNumber.HorizontalContentAlignment = HorizontalAlignment.Center;
                // The small negative offsets centre the label's text in the 21 × 18 ellipse.
                Canvas.SetTop(lblPlaylistItemNumber, -4);
                Canvas.SetLeft(lblPlaylistItemNumber, -2.5);
                lblPlaylistItemNumber.Content = (i+1).ToString();

                // add all item number components to respective container
                cvsItemNumber.Children.Add(itemBackground);
                cvsItemNumber.Children.Add(lblPlaylistItemNumber);
                Canvas.SetLeft(cvsItemNumber, -1);
                Canvas.SetTop(cvsItemNumber, 1);
                cvsItem.Children.Add(cvsItemNumber);

                // add playlistItem with text to playlistItem container
                Canvas.SetLeft(playlistItemText, 5);
                playlistItem.Children.Add(playlistItemText);
                    
                // play image
                Canvas.SetLeft(play, -2);
                Canvas.SetTop(play, -2);
                // The play icon is added before the text area, so the text is drawn above it.
                cvsItem.Children.Add(play);

                // add playlist item to playlist
                cvsItem.Children.Add(playlistItem);

                // create and add playlistItem underline
                Image underline = new Image();
                underline.Source = UNDERLINE;
                Canvas.SetLeft(underline, 5);
                Canvas.SetTop(underline, 17);
                underline.Width = 481;
                underline.Height = 1;
                underline.Visibility = Visibility.Hidden;
                playlistItem.Children.Add(underline);

                // add item to left sidebar
                this.lstPlaylist.Items.Add(cvsItem);
            }
            // After the loop, i equals the number of rows drawn, and that number is shown on the
            // toolbar.
            TopToolbar.getInstance().lblPlaylistItemCount.Content = i.ToString();
            #endregion

            #region updateProjectLibrary
            //this is the updated project library to be displayed on the left
            this.lsbProjectLibrary.Items.Clear();

            //get project library
            StackPanel libraryPanel = ProjectLibrary.getInstance().stkpanelProjectLibrary;
            
            // Adds one white row per library video, followed by one yellow row per bookmark of
            // that video, in library order.
            for (int k = 0; k < libraryPanel.Children.Count; k++)
            {
                //video container
                Canvas cvsVideo = new Canvas();
                cvsVideo.Height = 18;

                videoThumbnail = (videoThumbnail)libraryPanel.Children[k];

                TextBlock tbkItem = new TextBlock();
                tbkItem.Text = (k + 1) + ": ";
                tbkItem.FontSize = 14;
                tbkItem.FontFamily = TopToolbar.getInstance().txtVideoTitle.FontFamily;
                tbkItem.Foreground = Brushes.White;
                FormattedText pageNumberText = new FormattedText(tbkItem.Text, System.Globalization.CultureInfo.CurrentCulture, FlowDirection.LeftToRight, new Typeface(TopToolbar.getInstance().txtVideoTitle.FontFamily, tbkItem.FontStyle, tbkItem.FontWeight, tbkItem.FontStretch), 14, Brushes.Black);
                cvsVideo.Children.Add(tbkItem);

                tbkItem = new TextBlock();
                tbkItem.Text = videoThumbnail.videoName;
                tbkItem.FontSize = 14;
                tbkItem.FontFamily = TopToolbar.getInstance().txtVideoTitle.FontFamily;
                tbkItem.Foreground = Brushes.White;
                FormattedText videoName = new FormattedText(tbkItem.Text, System.Globalization.CultureInfo.CurrentCulture, FlowDirection.LeftToRight, new Typeface(TopToolbar.getInstance().txtVideoTitle.FontFamily, tbkItem.FontStyle, tbkItem.FontWeight, tbkItem.FontStretch), 14, Brushes.Black);

                // The row width is set to the measured text width, so each row is exactly as wide
                // as its content.
                cvsVideo.Width = pageNumberText.WidthIncludingTrailingWhitespace + videoName.WidthIncludingTrailingWhitespace;
                cvsVideo.Children.Add(tbkItem);

                Canvas.SetLeft(tbkItem, pageNumberText.WidthIncludingTrailingWhitespace);

                //The tag stores the index of the video and the bookmark.
                cvsVideo.Tag = k.ToString() + ";" + (-1).ToString();
                lsbProjectLibrary.Items.Add(cvsVideo);

                // get bookmarks of a specific video
                for (int j = 0; j < videoThumbnail.videoBookmarkList.Count; j++)
                {
                    cvsVideo = new Canvas();
                    cvsVideo.Height = 16;

                    tbkItem = new TextBlock();
                    // Bookmark rows are numbered "video.bookmark", 1-based. For example, the
                    // second bookmark of the first video gives "1.2: ".
                    tbkItem.Text = (k + 1) + "." + (j + 1) + ": ";
                    tbkItem.FontSize = 12;
                    tbkItem.FontFamily = TopToolbar.getInstance().txtVideoTitle.FontFamily;
                    tbkItem.Foreground = new SolidColorBrush(Color.FromRgb(255, 255, 128));
                    FormattedText number = new FormattedText(tbkItem.Text, System.Globalization.CultureInfo.CurrentCulture, FlowDirection.LeftToRight, new Typeface(TopToolbar.getInstance().txtVideoTitle.FontFamily, tbkItem.FontStyle, tbkItem.FontWeight, tbkItem.FontStretch), 12, Brushes.Black);
                    cvsVideo.Children.Add(tbkItem);

                    tbkItem = new TextBlock();
                    // A null comment is replaced by "" in the bookmark itself, so later Replace
                    // calls on the comment have a string to work on.
                    if (videoThumbnail.videoBookmarkList.ElementAt(j).comment == null)
                    {
                        videoThumbnail.videoBookmarkList.ElementAt(j).comment = "";
                    }
                    
                    tbkItem.Text = videoThumbnail.videoBookmarkList.ElementAt(j).comment.Replace(Environment.NewLine, " ");
                    tbkItem.FontSize = 12;
                    tbkItem.FontFamily = TopToolbar.getInstance().txtVideoTitle.FontFamily;
                    tbkItem.Foreground = new SolidColorBrush(Color.FromRgb(255, 255, 128));
                    FormattedText comment = new FormattedText(tbkItem.Text, System.Globalization.CultureInfo.CurrentCulture, FlowDirection.LeftToRight, new Typeface(TopToolbar.getInstance().txtVideoTitle.FontFamily, tbkItem.FontStyle, tbkItem.FontWeight, tbkItem.FontStretch), 12, Brushes.Black);

                    cvsVideo.Width = number.WidthIncludingTrailingWhitespace + comment.WidthIncludingTrailingWhitespace;
                    cvsVideo.Children.Add(tbkItem);
                    Canvas.SetLeft(tbkItem, number.WidthIncludingTrailingWhitespace);

                    //The tag stores the index of the video and the bookmark.
                    cvsVideo.Tag = k.ToString() + ";" + j.ToString();
                    lsbProjectLibrary.Items.Add(cvsVideo);
                }
            }
            #endregion
        }

        /// <summary>
        /// Function updates playlist's info after a sort between two bookmarks.
        /// Call only when the bookmarks have already been sorted in the bookmark list.
        /// </summary>

        public void UpdateBookmarkAfterSort(int oldBkmIndex, int newBkIndex, int videoIndex)
        {
            // Updating BookmarkList info on the playlist.
            int playlistBkIndex;
            for (int i = 0; i < playlist.playlistItems.Count; i++)
            {
                Playlist.playlistItem current = playlist.playlistItems[i];
                if (current.videoID == videoIndex && current.bookmarkNumber != -1)
                {
                    playlistBkIndex = current.bookmarkNumber;

                    // If the bookmark was being played, update playlist to playing bookmark's new index.
                    if (playlistBkIndex == oldBkmIndex)
                    {
                        current.bookmarkNumber = newBkIndex;
                    }
                    // If playlist bookmark is within old and new indexes of sorted bookmark, should update the playlist to fit
                    // the shift of indexes caused by the sort.
                    else if (playlistBkIndex >= Math.Min(oldBkmIndex, newBkIndex)
                        && playlistBkIndex <= Math.Max(oldBkmIndex, newBkIndex))
                    {
                        if (oldBkmIndex < newBkIndex)
                        {
                            current.bookmarkNumber--;
                        }
                        else if (oldBkmIndex > newBkIndex)
                        {
                            current.bookmarkNumber++;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Function updated the playlist bookmark indexes after one bookmark is added to the list
        /// </summary>
        public void UpdateBookmakIndex(int addedBookmarkIndex, int videoIndex)
        {
            // Updating BookmarkList info on the playlist.
            int playlistBkIndex;
            for (int i = 0; i < playlist.playlistItems.Count; i++)
            {
                Playlist.playlistItem current = playlist.playlistItems[i];
                if (current.videoID == videoIndex && current.bookmarkNumber != -1)
                {
                    playlistBkIndex = current.bookmarkNumber;

                    if (playlistBkIndex >= addedBookmarkIndex)
                    {
                        current.bookmarkNumber++;
                    }
                }
            }
        }

        /// <summary>
        /// In edit mode the library panel appears and several rows can be selected at once, for
        /// removal.
        /// </summary>
        private void btnEditPlaylist_Checked(object sender, RoutedEventArgs e)
        {
            this.cvPlaylistEditor.Visibility = Visibility.Visible;
            this.lstPlaylist.SelectionMode = SelectionMode.Multiple;
        }

        private void btnEditPlaylist_Unchecked(object sender, RoutedEventArgs e)
        {
            // Leaving edit mode hides the library panel and goes back to single selection, which
            // the move buttons need.
            this.cvPlaylistEditor.Visibility = Visibility.Hidden;
            this.lstPlaylist.SelectionMode = SelectionMode.Single;
        }

        /// <summary>
        /// Adds every selected library row in display order, whatever order the rows were clicked
        /// in. Each row's Tag decides whether a whole video or a single bookmark is added.
        /// </summary>
        private void btnAddToPlaylist_Click(object sender, RoutedEventArgs e)
        {
            for (int i = 0; i < this.lsbProjectLibrary.Items.Count; i++)
            {
                Canvas vidItem = (Canvas)this.lsbProjectLibrary.Items.GetItemAt(i);
                if (this.lsbProjectLibrary.SelectedItems.Contains(vidItem))
                {
                    // The Tag is split into at most two parts. For example, "2;-1" adds video 2,
                    // and "2;0" adds its first bookmark.
                    string[] coordinates = vidItem.Tag.ToString().Split(new Char[] { ';' }, 2);
                    int videoNumber = Convert.ToInt32(coordinates[0]);
                    int bookmarkNumber = Convert.ToInt32(coordinates[1]);
                    if (bookmarkNumber == -1)
                    {
                        this.AddVideoToPlaylist(videoNumber);
                    }
                    else
                    {
                        this.AddBookmarkToPlaylist(bookmarkNumber, videoNumber);
                    }
                }
            }
            // Redraws the list, scrolls to the newly added rows at the end, and clears the library
            // selection. Clearing the selection disables the add button through
            // lsbProjectLibrary_SelectionChanged.
            this.updatePlaylist();
            this.svPlaylist.ScrollToBottom();
            this.lsbProjectLibrary.SelectedIndex = -1;
        }

        private void btnRemovePlaylistItems_Click(object sender, RoutedEventArgs e)
        {
            // Remove items from the playlist
            int index;
            // The library selection is recorded as indices because updatePlaylist rebuilds the
            // library list and loses the selection.
            List<int> selected = new List<int>();
            foreach (var i in this.lsbProjectLibrary.SelectedItems)
            {
                selected.Add(this.lsbProjectLibrary.Items.IndexOf(i));
            }
            // Walks the entries from the end so removals do not shift indices still to be checked.
            // lstPlaylist is not rebuilt until later, so its row indices still match the original
            // entries.
            for (index = playlist.playlistItems.Count-1; index >= 0; index--)
            {
                for (int indexaux = 0; indexaux < lstPlaylist.SelectedItems.Count; indexaux++)
                {
                    if (lstPlaylist.Items.IndexOf(lstPlaylist.SelectedItems[indexaux]) == index)
                    {
                        playlist.playlistItems.RemoveAt(index);
                    }
                }
            }

            // The playing marker is always cleared, even if the playing entry was not removed.
            currentPlaylistItemPlaying = -1;
            this.updatePlaylist();
            
            // Reselect items from the Project Library
            foreach (var i in selected)
            {
                index = i;
                this.lsbProjectLibrary.SelectedItems.Add(this.lsbProjectLibrary.Items.GetItemAt(index));
            }
        }

        /// <summary>
        /// The add button is usable only while at least one library row is selected.
        /// </summary>
        private void lsbProjectLibrary_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (this.lsbProjectLibrary.SelectedItems.Count > 0)
            {
                this.btnAddToPlaylist.IsEnabled = true;
                this.btnAddToPlaylist.Opacity = 1.0;
            }
            else
            {
                this.btnAddToPlaylist.IsEnabled = false;
                this.btnAddToPlaylist.Opacity = 0.3;
            }
        }

        /// <summary>
        /// Starts playback from a chosen entry and sets it as the playing marker. playNextOnList
        /// then continues from there.
        /// </summary>
        private void btnPlaylistPlay_Click(object sender, RoutedEventArgs e)
        {
            // Activates on play button press
            GoogleAnalyticsHelper.LogEvent("PlaylistPlay", MainWindow.userID, MultiLanguage.isChinese());

            // Scans from the end, so with several rows selected the lowest one in the list is
            // used. For example, with rows 1 and 3 selected, entry 3 plays.
            int index = this.lstPlaylist.Items.Count - 1;
            for (; index > -1; index--)
            {
                Canvas item = (Canvas)this.lstPlaylist.Items.GetItemAt(index);
                if (this.lstPlaylist.SelectedItems.Contains(item))
                {
                    break;
                }
            }

            // With nothing selected, playback starts from the first entry. An empty playlist
            // leaves the index at -1 and skips playback.
            if (index == -1 && this.lstPlaylist.Items.Count > 0)
            {
                index = 0;
            }
            
            if (index > -1 && index < playlist.playlistItems.Count)
            {
                // reset the play rate
                BottomControls.getInstance().cbbPlayrate.SelectedIndex = 4;
                
                // plays the clips
                if (playlist.playlistItems[index].bookmarkNumber != -1)
                {
                    // A bookmark entry loads its video with the flags false, false, false, then
                    // jumps to the bookmark.
                    if (ProjectLibrary.getInstance().changeToVideo(playlist.playlistItems[index].videoID, false, false, false))
                    {
                        BottomBookmarks.getInstance().changeToBookmark(playlist.playlistItems[index].bookmarkNumber, true, true, MainWindow.showChapterTitleOSD, true);
                        currentPlaylistItemPlaying = index;

                        // On success, the playlist, library and bookmark-info panels are closed so
                        // the video is in view, and the stage is told the media is open.
                        TopToolbar.getInstance().btnPlaylist_Uncheck(false);
                        TopToolbar.getInstance().btnProjectLibrary_Uncheck();
                        TopToolbar.getInstance().btnPlaylist_Uncheck(false);
                        BottomBookmarks.getInstance().btnInfoBookmark_Uncheck();

                        videoStage.getInstance().media_is_opened();
                    }
                    else
                    {
                        // If the video cannot be opened, playback stops, both media players are
                        // closed, and each toolbar and the seek bar are told the video was
                        // removed.
                        videoStage.getInstance().MediaStop();
                        videoStage.getInstance().currentVideo.Close();
                        videoStage.getInstance().currentAudio.Close();
                        BottomToolbar.getInstance().videoRemoved();
                        SeekBar.getInstance().videoRemoved();
                        videoStage.getInstance().videoRemoved();
                        TopToolbar.getInstance().videoRemoved();
                    }
                }
                else
                {
                    // A whole-video entry passes true, true, false to changeToVideo, unlike the
                    // bookmark path.
                    if (ProjectLibrary.getInstance().changeToVideo(playlist.playlistItems[index].videoID, true, true, false))
                    {
                        currentPlaylistItemPlaying = index;

                        TopToolbar.getInstance().btnPlaylist_Uncheck(false);
                        TopToolbar.getInstance().btnProjectLibrary_Uncheck();
                        TopToolbar.getInstance().btnPlaylist_Uncheck(false);
                        BottomBookmarks.getInstance().btnInfoBookmark_Uncheck();

                        videoStage.getInstance().media_is_opened();
                    }
                    else
                    {
                        videoStage.getInstance().MediaStop();
                        videoStage.getInstance().currentVideo.Close();
                        videoStage.getInstance().currentAudio.Close();
                        BottomToolbar.getInstance().videoRemoved();
                        SeekBar.getInstance().videoRemoved();
                        videoStage.getInstance().videoRemoved();
                        TopToolbar.getInstance().videoRemoved();
                    }
                }
            }

            // Redraws the rows so the play icon moves to the new marker.
            this.updatePlaylist();
        }

        private void sidebarPlaylistGrid_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Marks mouse-downs inside the sidebar as handled so they do not reach the controls
            // behind it.
            e.Handled = true;
        }

        /// <summary>
        /// Moves the single selected entry up one place by inserting a copy above it and removing
        /// the original, which has shifted down by one. For example, with [A, B, C] and index 2,
        /// the list becomes [A, C, B, C], then [A, C, B].
        /// </summary>
        private void btnMoveItemUp_Click(object sender, RoutedEventArgs e)
        {
            int index = this.lstPlaylist.SelectedIndex;
            playlist.playlistItems.Insert(index - 1, playlist.playlistItems.ElementAt(index));
            playlist.playlistItems.RemoveAt(index + 1);
            this.updatePlaylist();
            // Reselecting the moved entry runs lstPlaylist_SelectionChanged, which updates the
            // move buttons for its new place. The up button is disabled at index 0, which keeps
            // index - 1 in range.
            this.lstPlaylist.SelectedIndex = index - 1;
        }

        /// <summary>
        /// Moves the single selected entry down one place by inserting a copy two places ahead and
        /// removing the original. For example, with [A, B, C] and index 0, the list becomes [A, B,
        /// A, C], then [B, A, C].
        /// </summary>
        private void btnMoveItemDown_Click(object sender, RoutedEventArgs e)
        {
            int index = this.lstPlaylist.SelectedIndex;
            playlist.playlistItems.Insert(index + 2, playlist.playlistItems.ElementAt(index));
            playlist.playlistItems.RemoveAt(index);
            this.updatePlaylist();
            // The down button is disabled on the last row, so the insert at index + 2 stays within
            // the list.
            this.lstPlaylist.SelectedIndex = index + 1;
        }
    }
}
