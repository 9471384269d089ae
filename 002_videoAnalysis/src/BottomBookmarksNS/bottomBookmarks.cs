/*
 * Drives the bookmark bar under the video. It keeps one selected Bookmark from the current video's
 * list, draws a start flag and an end flag for each bookmark on the SeekBar canvas, and enables or
 * dims the add, previous, next, remove, end-time and comment buttons to match. The bookmark list
 * belongs to the videoThumbnail at ProjectLibrary.currentVideoID, and most methods look it up
 * again instead of caching it. Adding, removing and stepping all end in changeToBookmark. That
 * method saves the old comment, selects the new bookmark, and may seek, play or show the comment
 * as a fading overlay; its finally block then refreshes the buttons and the index label.
 * updateBookmarks rebuilds the flags and relative positions for the current video, and other
 * controls reach the shared selection, text box and storyboards through the static getInstance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Windows.Media.Imaging;
using System.Timers;
using videoAnalysis;
using static videoAnalysis.MultiLanguage;
using projectLibraryNS;

namespace BottomBookmarksNS
{
    /// <summary>
    /// Interaction logic for BottomBookmarks.xaml
    /// </summary>
    public partial class BottomBookmarks : UserControl
    {
        /// <summary>
        /// Glow shown around an enabled button while the pointer is over it. A zero shadow depth
        /// with a blur radius of 10 gives a halo instead of an offset shadow.
        /// </summary>
        DropShadowEffect og = new DropShadowEffect();
        /// <summary>
        /// One-shot 2500 ms timer. Together with freshClick it decides whether a previous-bookmark
        /// press restarts the current bookmark or steps back one. A new timer replaces it on each
        /// press.
        /// </summary>
        private System.Timers.Timer freshClickTimer = null;
        /// <summary>
        /// True from a previous-bookmark press until the timer fires or the next button is pressed.
        /// </summary>
        private bool freshClick = false;

        /// <summary>
        /// Length in milliseconds of the comment overlay fade. It is assigned outside this class
        /// and used as the duration of both opacity animations.
        /// </summary>
        public static double showInfoDuration;
        /// <summary>
        /// Flag image size in pixels. Half of FLAG_WIDTH, which is 11 with integer division, is
        /// subtracted from a flag's position so the flag is centred on its time.
        /// </summary>
        private const int FLAG_WIDTH = 23;
        private const int FLAG_HEIGHT = 26;

        /// <summary>
        /// Last constructed instance, returned by getInstance. It is null until a BottomBookmarks
        /// has been constructed.
        /// </summary>
        private static BottomBookmarks singletonInstance = null;

        /// <summary>
        /// The selected bookmark of the current video's list, or null when none is selected. Its
        /// comment is the text that txtBookmark edits.
        /// </summary>
        public Bookmark currentBookmark = null;
        /// <summary>
        /// Storyboards of the main overlay and the second-monitor overlay, kept so cancelShowInfo
        /// can stop them. Each is null until its overlay has been shown once.
        /// </summary>
        Storyboard myStoryboard;
        Storyboard myStoryboard2;
        /// <summary>
        /// Set in changeToBookmark before playback is paused for the overlay, and read when the
        /// main fade completes.
        /// </summary>
        private bool playAfterInfo = false;

        public BottomBookmarks()
        {
            this.InitializeComponent();
            // Each construction overwrites the singleton, so a later instance replaces an earlier
            // one for every getInstance caller.
            singletonInstance = this;

            // create a drop shadow effect
            og.ShadowDepth = 0;
            og.Color = Color.FromRgb(156, 188, 3);
            og.BlurRadius = 10;

            // set tooltips
            btnAddBookmark.ToolTip = MultiLanguage.getInstance().getText((int)textID.bottomBookmarksGrid_btnAddBookmark);
            btnBookmarkEndTime.ToolTip = MultiLanguage.getInstance().getText((int)textID.bottomBookmarksGrid_btnBookmarkEndTime);
            btnPrevBookmark.ToolTip = MultiLanguage.getInstance().getText((int)textID.topToolbarGrid_btnPrevChapter);
            btnNextBookmark.ToolTip = MultiLanguage.getInstance().getText((int)textID.bottomBookmarksGrid_btnNextBookmark);
            btnRemoveBookmark.ToolTip = MultiLanguage.getInstance().getText((int)textID.bottomBookmarksGrid_btnRemoveBookmark);
            btnInfoBookmark.ToolTip = MultiLanguage.getInstance().getText((int)textID.topToolbarGrid_btnBookmarks);
        }

        public static BottomBookmarks getInstance()
        {
            return singletonInstance;
        }

        public void saveBookmarks(int p)
        {
            // Copies the text box into the selected bookmark's comment, and does nothing when no
            // bookmark is selected.
            if (currentBookmark != null)
            {
                currentBookmark.comment = txtBookmark.Text;
            }
        }

        public void updateBookmarks()
        {
            // Clears the selection first. The method then recomputes each bookmark's relative
            // position from its times and creates fresh start and end flag images on the SeekBar
            // canvas.
            currentBookmark = null;
            txtBookmark.Text = "";
            int id = ProjectLibrary.getInstance().currentVideoID;
            // -1 means no video is selected; in that case only the index label is reset.
            if (id != -1)
            {
                List<Bookmark> bookmarks = ((videoThumbnailNS.videoThumbnail)ProjectLibrary.getInstance().stkpanelProjectLibrary.Children[id]).videoBookmarkList;
                if (bookmarks != null)
                {
                    // Relative positions are refreshed only when the media duration is known;
                    // otherwise the stored values are kept.
                    if (videoStageNS.videoStage.getInstance().currentVideo.NaturalDuration.HasTimeSpan)
                    {
                        double totalDurationMili = videoStageNS.videoStage.getInstance().currentVideo.NaturalDuration.TimeSpan.TotalMilliseconds;

                        foreach (Bookmark b1 in bookmarks)
                        {
                            Bookmark b = b1;
                            // Example: a start of 30000 ms in a 120000 ms video gives 0.25. Times
                            // past the end of the video are clamped to 1.
                            b.startRelativeDisplacement = b.startTime / totalDurationMili;
                            b.endRelativeDisplacement = b.endTime / totalDurationMili;
                            if (b.startRelativeDisplacement > 1)
                                b.startRelativeDisplacement = 1;
                            if (b.endRelativeDisplacement > 1)
                                b.endRelativeDisplacement = 1;

                        }
                    }
                    
                    foreach (Bookmark b1 in bookmarks)
                    {

                        Bookmark b = b1;
                        // New flags get the SeekBar's mouse handlers, so pressing or dragging a
                        // flag acts like pressing the seek bar. The start flag is set white and
                        // the end flag gets SetNoFlag, the same pair used for an unselected
                        // bookmark elsewhere.
                        b.bookmarkStartFlag = new Image();
                        b.SetWhiteFlag();
                        b.bookmarkStartFlag.Width = FLAG_WIDTH; b.bookmarkStartFlag.Height = FLAG_HEIGHT;
                        b.bookmarkStartFlag.PreviewMouseMove += SeekBarNS.SeekBar.getInstance().seekbarPreviewMouseMove;
                        b.bookmarkStartFlag.PreviewMouseDown += SeekBarNS.SeekBar.getInstance().seekbarPreviewMouseDown;
                        b.bookmarkStartFlag.MouseUp += SeekBarNS.SeekBar.getInstance().progress_MouseUp;

                        b.bookmarkEndFlag = new Image();
                        b.SetNoFlag();
                        b.bookmarkEndFlag.Width = FLAG_WIDTH; b.bookmarkEndFlag.Height = FLAG_HEIGHT;
                        b.bookmarkEndFlag.PreviewMouseMove += SeekBarNS.SeekBar.getInstance().seekbarPreviewMouseMove;
                        b.bookmarkEndFlag.PreviewMouseDown += SeekBarNS.SeekBar.getInstance().seekbarPreviewMouseDown;
                        b.bookmarkEndFlag.MouseUp += SeekBarNS.SeekBar.getInstance().progress_MouseUp;

                        // The left edge centres the flag on its position and clamps it to the bar.
                        // With an 800 px frame, 0.25 gives 200 - 11 = 189, while 1.0 gives 789,
                        // which is clamped to 800 - 23 = 777.
                        Canvas.SetLeft(b.bookmarkEndFlag, Math.Min(Math.Max(0, (b.endRelativeDisplacement * SeekBarNS.SeekBar.getInstance().progressFrame.Width) - FLAG_WIDTH / 2), SeekBarNS.SeekBar.getInstance().progressFrame.Width - FLAG_WIDTH));
                        Canvas.SetBottom(b.bookmarkEndFlag, 0);
                        Canvas.SetLeft(b.bookmarkStartFlag, Math.Min(Math.Max(0, (b.startRelativeDisplacement * SeekBarNS.SeekBar.getInstance().progressFrame.Width) - FLAG_WIDTH / 2), SeekBarNS.SeekBar.getInstance().progressFrame.Width - FLAG_WIDTH));
                        Canvas.SetBottom(b.bookmarkStartFlag, 0);

                        // Inserting at index 7 requires the canvas to already hold at least seven
                        // children. The flags are drawn above those seven and below the rest, and
                        // the end flag ends up just before the start flag.
                        SeekBarNS.SeekBar.getInstance().progressCanvas.Children.Insert(7, b.bookmarkStartFlag);
                        SeekBarNS.SeekBar.getInstance().progressCanvas.Children.Insert(7, b.bookmarkEndFlag);
                    }

                    // More than 98 bookmarks, that is 99 or more, disables adding. addBookmark and
                    // the remove handler use the same limit.
                    if (bookmarks.Count > 98)
                    {
                        this.btnAddBookmark.IsEnabled = false;
                        this.btnAddBookmark.Opacity = 0.5;
                    }
                    else
                    {
                        this.btnAddBookmark.IsEnabled = true;
                        this.btnAddBookmark.Opacity = 1;
                    }
                    SeekBarNS.SeekBar.getInstance().hideFlags();
                    // Nothing is selected after the rebuild, so the label reads 0 out of the
                    // bookmark count.
                    lblBookmarkIndex.Content = "0/" + bookmarks.Count.ToString();
                }
            }
            else
            {
                lblBookmarkIndex.Content = "0/0";
            }
        }

        public void mediaOpened()
        {
            // Also guards against a currentVideoID beyond the number of library entries. The
            // method only enables previous and next here; it never dims previous, and it dims next
            // only when the list is empty.
            if (ProjectLibrary.getInstance().currentVideoID != -1 && ProjectLibrary.getInstance().stkpanelProjectLibrary.Children.Count > ProjectLibrary.getInstance().currentVideoID)
            {
                List<Bookmark> bookmarks = ((videoThumbnailNS.videoThumbnail)ProjectLibrary.getInstance().stkpanelProjectLibrary.Children[ProjectLibrary.getInstance().currentVideoID]).videoBookmarkList;

                if (currentBookmark != null)
                {
                    // Previous is enabled when the selected bookmark is not the first one, and
                    // next when it is not the last. For index 0 of 3, only next is enabled.
                    if (bookmarks.IndexOf(currentBookmark) > 0)
                    {
                        this.btnPrevBookmark.IsEnabled = true;
                        this.btnPrevBookmark.Opacity = 1;
                    }

                    if (bookmarks.IndexOf(currentBookmark) < bookmarks.Count - 1)
                    {
                        this.btnNextBookmark.IsEnabled = true;
                        this.btnNextBookmark.Opacity = 1;
                    }
                }
                else
                {
                    if (bookmarks.Count > 0)
                    {
                        this.btnNextBookmark.IsEnabled = true;
                        this.btnNextBookmark.Opacity = 1;
                    }
                    else
                    {
                        this.btnNextBookmark.Source = new BitmapImage(new Uri("pack://application:,,,/VideoAnalysis;component/res/btnNextBookmark_released.png"));
                        this.btnNextBookmark.IsEnabled = false;
                        this.btnNextBookmark.Opacity = 0.3;
                    }
                }
            }
        }

        /// <summary>
        /// Selects bookmark newIndex of the current video, where -1 clears the selection.
        /// Optionally it seeks to the bookmark's start (advance), plays, and shows its comment over
        /// the video (showInfo). playlistAdvance marks a call that comes from playlist playback.
        /// </summary>
        public void changeToBookmark(int newIndex, bool advance, bool play, bool showInfo, bool playlistAdvance)
        {
            // While a playlist item is playing, selecting any bookmark other than that item's
            // bookmarkNumber, outside a playlist advance, stops playlist playback and redraws the
            // playlist. Passing -2 skips this check.
            if (SidebarPlaylistNS.SidebarPlaylist.getInstance().currentPlaylistItemPlaying != -1)
            {
                if(newIndex != -2){
                if (playlistAdvance == false && newIndex != SidebarPlaylistNS.SidebarPlaylist.getInstance().playlist.playlistItems[SidebarPlaylistNS.SidebarPlaylist.getInstance().currentPlaylistItemPlaying].bookmarkNumber)
                {
                    SidebarPlaylistNS.SidebarPlaylist.getInstance().currentPlaylistItemPlaying = -1;
                    SidebarPlaylistNS.SidebarPlaylist.getInstance().updatePlaylist();
                }}
            }
            // -2 and anything lower become -1, which clears the selection. For example,
            // changeToPrevBookmark with nothing selected passes -1 - 1 = -2.
            if (newIndex < -1)
            {
                newIndex = -1;
            }
            // SeekBar.redFlagPause is cleared on every bookmark change, even when newIndex is out
            // of range.
            SeekBarNS.SeekBar.redFlagPause = false;
            // Starts as an empty list so IndexOf and Count still work when no video is selected.
            List<Bookmark> bookmarks = new List<Bookmark>();

            if (ProjectLibrary.getInstance().currentVideoID != -1 && ProjectLibrary.getInstance().stkpanelProjectLibrary.Children.Count > ProjectLibrary.getInstance().currentVideoID)
            {
                bookmarks = ((videoThumbnailNS.videoThumbnail)ProjectLibrary.getInstance().stkpanelProjectLibrary.Children[ProjectLibrary.getInstance().currentVideoID]).videoBookmarkList;
            }
            int oldIndex = bookmarks.IndexOf(currentBookmark);

            // The finally block runs on every exit, including the early return, so the label and
            // buttons are always recomputed from newIndex.
            try
            {
                // The text box stays read-only unless a bookmark ends up selected; only the
                // selecting branch makes it editable.
                this.txtBookmark.IsReadOnly = true;

                if (newIndex == -1)
                {
                    // The outgoing bookmark keeps the typed text and is marked unselected before
                    // it is dropped.
                    if (currentBookmark != null)
                    {
                        currentBookmark.comment = txtBookmark.Text;
                        currentBookmark.SetWhiteFlag();
                        currentBookmark.SetNoFlag();
                    }

                    currentBookmark = null;
                    txtBookmark.Text = "";

                    lblBookmarkIndex.Content = (newIndex + 1).ToString() + "/" + bookmarks.Count.ToString();

                    this.txtBookmark.IsReadOnly = true;
                }
                else if (newIndex >= bookmarks.Count || newIndex < 0)
                {
                    // Out of range: the selection is left unchanged, but the finally block still
                    // refreshes the buttons for newIndex.
                    return;
                }
                else
                {
                    if (currentBookmark != null)
                    {
                        // The old comment is saved before the text box is loaded with the new
                        // bookmark's comment; otherwise the unsaved edit would be lost.
                        currentBookmark.comment = txtBookmark.Text;
                        currentBookmark.SetWhiteFlag();
                        currentBookmark.SetNoFlag();
                    }

                    this.txtBookmark.IsReadOnly = false;
                    //changes current bookmark, updates flags and comment
                    currentBookmark = bookmarks.ElementAt(newIndex);
                    // This pair marks the selected bookmark. It is the counterpart of SetWhiteFlag
                    // and SetNoFlag.
                    currentBookmark.SetGreenFlag();
                    currentBookmark.SetRedFlag();

                    txtBookmark.Text = currentBookmark.comment;
                    // Focus moves to the comment only when the comment panel is open, with the
                    // caret placed after the last character.
                    if (txtBookmark.Visibility == Visibility.Visible)
                    {
                        Keyboard.Focus(txtBookmark);
                        txtBookmark.CaretIndex = txtBookmark.Text.Length;
                    }

                    if (advance)
                    {
                        // The seek bar display and the media position both move to the bookmark's
                        // start, in milliseconds.
                        SeekBarNS.SeekBar.getInstance().updateVideoSeekbar(currentBookmark.startTime);
                        videoStageNS.videoStage.getInstance().setMediaPosition(TimeSpan.FromMilliseconds(currentBookmark.startTime));
                    }

                    if (showInfo)
                    {
                        // The overlay is shown only for a non-empty comment. With an empty
                        // comment, only the play flag matters.
                        if (currentBookmark.comment.Length > 0)
                        {
                            // Playback pauses while the overlay is up. myStoryboard_Completed
                            // resumes it if play was requested or playback was running.
                            playAfterInfo = play || BottomControlsNS.BottomControls.getInstance().btnPlay_isChecked;
                            BottomControlsNS.BottomControls.getInstance().pause();

                            // The overlay canvas is placed at the top-left, made visible and
                            // filled with the comment before the fade starts.
                            Canvas.SetLeft(videoStageNS.videoStage.getInstance().cvOSDBookmarkText, 0);
                            Canvas.SetTop(videoStageNS.videoStage.getInstance().cvOSDBookmarkText, 0);
                            videoStageNS.videoStage.getInstance().cvOSDBookmarkText.Visibility = Visibility.Visible;
                            videoStageNS.videoStage.getInstance().txtOSDBookmarkText.Text = currentBookmark.comment;
                            // A fresh name scope each time keeps RegisterName from failing on a
                            // name registered by an earlier overlay, and lets SetTargetName
                            // resolve against this control.
                            NameScope.SetNameScope(this, new NameScope());
                            this.RegisterName(videoStageNS.videoStage.getInstance().cvOSDBookmarkText.Name, videoStageNS.videoStage.getInstance().cvOSDBookmarkText);

                            // Opacity is animated from 2 to 0. With showInfoDuration at 4000 it
                            // crosses 1 at 2000 ms, so the overlay stays fully opaque for the
                            // first half and then fades. The default FillBehavior holds opacity at
                            // 0 afterwards.
                            DoubleAnimation myDoubleAnimation = new DoubleAnimation(2, 0, new Duration(TimeSpan.FromMilliseconds(showInfoDuration)));
                            myStoryboard = new Storyboard();
                            // This handler hides the overlay and restarts playback, if requested,
                            // when the fade ends.
                            myStoryboard.Completed += new EventHandler(this.myStoryboard_Completed); // to be able to do stuff at the end of the duration
                            myStoryboard.Children.Add(myDoubleAnimation);
                            Storyboard.SetTargetName(myDoubleAnimation, videoStageNS.videoStage.getInstance().cvOSDBookmarkText.Name);
                            Storyboard.SetTargetProperty(myDoubleAnimation, new PropertyPath(OpacityProperty));
                            // Begun as controllable, so Stop(this) in cancelShowInfo can halt it.
                            myStoryboard.Begin(this, true);


                            // The copy on the second display is made only when that option is on
                            // and more than one monitor is present.
                            if (MainWindow.useSecondDisplay && System.Windows.Forms.SystemInformation.MonitorCount > 1)
                            {
                                int passou = 1;
                                for (passou = 0; passou < System.Windows.Forms.SystemInformation.MonitorCount; passou++)
                                {
                                    if (!System.Windows.Forms.Screen.AllScreens[passou].Primary)
                                    {
                                        break;
                                    }
                                }
                                // Sizes come from secondaryVideoInkCanvasOverlay, so the overlay
                                // covers the video on the second display.
                                int altura = (int)videoStageNS.videoStage.getInstance().secondaryVideoInkCanvasOverlay.Height;
                                int largura = (int)videoStageNS.videoStage.getInstance().secondaryVideoInkCanvasOverlay.Width;

                                videoStageNS.videoStage.getInstance().cvOSDBookmarkText2ndMonitor.Height = altura;
                                videoStageNS.videoStage.getInstance().cvOSDBookmarkText2ndMonitor.Width = largura;
                                videoStageNS.videoStage.getInstance().OSDBookmarkText2ndMonitor.Height = altura;
                                videoStageNS.videoStage.getInstance().OSDBookmarkText2ndMonitor.Width = largura;
                                videoStageNS.videoStage.getInstance().txtOSDBookmarkText2ndMonitor.Height = altura;
                                videoStageNS.videoStage.getInstance().OSDBookmarkText2ndMonitor.Height = altura;
                                videoStageNS.videoStage.getInstance().OSDBookmarkText2ndMonitor.Width = largura;
                                // The text box takes 80% of the width and 50% of the height,
                                // offset 10% from the left and 25% from the top, which centres it.
                                // For 1920 by 1080 this gives 1536 by 540 at (192, 270).
                                videoStageNS.videoStage.getInstance().txtOSDBookmarkText2ndMonitor.Height = (altura) * 0.5;
                                videoStageNS.videoStage.getInstance().txtOSDBookmarkText2ndMonitor.Width = (largura) * 0.8;

                                // Font size by height: 600 or less gives 22, up to 720 gives 24,
                                // up to 768 gives 26, up to 800 gives 28, and anything taller
                                // gives 30. For example, a height of 1080 gives 30.
                                if (altura <= 600)
                                {
                                    videoStageNS.videoStage.getInstance().txtOSDBookmarkText2ndMonitor.FontSize = 11.0 * 2.0;
                                }
                                else if (altura <= 720)
                                {
                                    videoStageNS.videoStage.getInstance().txtOSDBookmarkText2ndMonitor.FontSize = 12.0 * 2.0;
                                }
                                else if (altura <= 768)
                                {
                                    videoStageNS.videoStage.getInstance().txtOSDBookmarkText2ndMonitor.FontSize = 13.0 * 2.0;
                                }
                                else if (altura <= 800)
                                {
                                    videoStageNS.videoStage.getInstance().txtOSDBookmarkText2ndMonitor.FontSize = 14.0 * 2.0;
                                }
                                else
                                {
                                    videoStageNS.videoStage.getInstance().txtOSDBookmarkText2ndMonitor.FontSize = 15.0 * 2.0;
                                }
                                Canvas.SetLeft(videoStageNS.videoStage.getInstance().txtOSDBookmarkText2ndMonitor, largura * 0.1);
                                Canvas.SetTop(videoStageNS.videoStage.getInstance().txtOSDBookmarkText2ndMonitor, altura * 0.25);
                                videoStageNS.videoStage.getInstance().cvOSDBookmarkText2ndMonitor.Visibility = Visibility.Visible;
                                videoStageNS.videoStage.getInstance().txtOSDBookmarkText2ndMonitor.Text = currentBookmark.comment;
                                // Registered in the same fresh name scope created above for the
                                // main overlay.
                                this.RegisterName(videoStageNS.videoStage.getInstance().cvOSDBookmarkText2ndMonitor.Name, videoStageNS.videoStage.getInstance().cvOSDBookmarkText2ndMonitor);

                                // Same fade with FillBehavior.Stop, so opacity returns to its base
                                // value when the animation ends. myStoryboard2_Completed then
                                // hides the canvas.
                                DoubleAnimation myDoubleAnimation2 = new DoubleAnimation(2, 0, new Duration(TimeSpan.FromMilliseconds(showInfoDuration)), FillBehavior.Stop);
                                myStoryboard2 = new Storyboard();
                                myStoryboard2.Completed += new EventHandler(this.myStoryboard2_Completed); // to be able to do stuff at the end of the duration
                                myStoryboard2.Children.Add(myDoubleAnimation2);
                                Storyboard.SetTargetName(myDoubleAnimation2, videoStageNS.videoStage.getInstance().cvOSDBookmarkText2ndMonitor.Name);
                                Storyboard.SetTargetProperty(myDoubleAnimation2, new PropertyPath(OpacityProperty));
                                myStoryboard2.Begin(this, true);
                            }
                        }
                        else if (play)
                        {
                            // With an empty comment there is no overlay and no pause; playback
                            // just starts when it was requested.
                            BottomControlsNS.BottomControls.getInstance().play();
                        }
                    }
                    else
                    {
                        if (play)
                        {
                            BottomControlsNS.BottomControls.getInstance().play();
                        }
                    }
                }
            }
            finally
            {
                //changes flags color and updates index label
                lblBookmarkIndex.Content = (newIndex + 1).ToString() + "/" + bookmarks.Count.ToString();

                // Previous is dimmed only when nothing is selected. At index 0 it stays enabled,
                // and changeToPrevBookmark then restarts the first bookmark.
                if (newIndex < 0)
                {
                    this.btnPrevBookmark.IsEnabled = false;
                    this.btnPrevBookmark.Opacity = 0.3;
                }
                else
                {
                    this.btnPrevBookmark.IsEnabled = true;
                    this.btnPrevBookmark.Opacity = 1;
                }

                // Next stays enabled while a later bookmark exists. With 3 bookmarks, indexes -1,
                // 0 and 1 keep it enabled and index 2 dims it. When dimmed, its image is reset to
                // the released one.
                if (newIndex < bookmarks.Count - 1)
                {
                    this.btnNextBookmark.IsEnabled = true;
                    this.btnNextBookmark.Opacity = 1;
                }
                else
                {
                    this.btnNextBookmark.Source = new BitmapImage(new Uri("pack://application:,,,/VideoAnalysis;component/res/btnNextBookmark_released.png"));
                    this.btnNextBookmark.IsEnabled = false;
                    this.btnNextBookmark.Opacity = 0.3;
                }

                // Remove, info and end-time need a selected bookmark. Without one, the comment
                // panel is also closed through btnInfoBookmark_Uncheck.
                if (currentBookmark != null)
                {
                    this.btnRemoveBookmark.IsEnabled = true;
                    this.btnRemoveBookmark.Opacity = 1;

                    this.btnInfoBookmark.Source = new BitmapImage(new Uri("pack://application:,,,/VideoAnalysis;component/res/btnInfoBookmark_released.png"));
                    this.btnInfoBookmark.IsEnabled = true;
                    this.btnInfoBookmark.Opacity = 1;

                    this.btnBookmarkEndTime.IsEnabled = true;
                    this.btnBookmarkEndTime.Opacity = 1;
                }
                else
                {
                    this.btnRemoveBookmark.Source = new BitmapImage(new Uri("pack://application:,,,/VideoAnalysis;component/res/btnRemoveBookmark_released.png"));
                    this.btnRemoveBookmark.IsEnabled = false;
                    this.btnRemoveBookmark.Opacity = 0.3;

                    this.btnInfoBookmark.IsEnabled = false;
                    this.btnInfoBookmark_Uncheck();
                    this.btnInfoBookmark.Opacity = 0.3;

                    this.btnBookmarkEndTime.IsEnabled = false;
                    this.btnBookmarkEndTime.Opacity = 0.3;
                }

                // The SeekBar markers are redrawn after every selection change.
                SeekBarNS.SeekBar.getInstance().showCollapsedMarkers();
            }
        }

        /// <summary>
        /// Hides the second-monitor overlay once its fade ends.
        /// </summary>
        private void myStoryboard2_Completed(object sender, EventArgs e)
        {
            videoStageNS.videoStage.getInstance().cvOSDBookmarkText2ndMonitor.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Called when the on-screen fade ends. It resumes playback if play was requested or
        /// playback was running, because changeToBookmark paused it to show the comment.
        /// </summary>
        private void myStoryboard_Completed(object sender, EventArgs e)
        {
            if (playAfterInfo)
            {
                BottomControlsNS.BottomControls.getInstance().play();
            }
            videoStageNS.videoStage.getInstance().cvOSDBookmarkText.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Stops any fade that has been started and hides both overlays. This method itself does
        /// not resume playback, unlike myStoryboard_Completed.
        /// </summary>
        public void cancelShowInfo()
        {
            if (myStoryboard != null)
            {
                myStoryboard.Stop(this);
                videoStageNS.videoStage.getInstance().cvOSDBookmarkText.Visibility = Visibility.Hidden;
            }

            if (myStoryboard2 != null)
            {
                myStoryboard2.Stop(this);
                videoStageNS.videoStage.getInstance().cvOSDBookmarkText2ndMonitor.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Creates a bookmark at the seek bar's current fill position in the current video. It
        /// takes an end time from the following bookmark or from a default span, inserts the
        /// bookmark in sorted order, and selects it.
        /// </summary>
        public void addBookmark()
        {
            List<Bookmark> bookmarks = ((videoThumbnailNS.videoThumbnail)ProjectLibrary.getInstance().stkpanelProjectLibrary.Children[ProjectLibrary.getInstance().currentVideoID]).videoBookmarkList;
            // Same 99-bookmark limit as updateBookmarks; at the limit nothing changes.
            if (bookmarks.Count > 98)
            {
                return;
            }

            // The previous selection keeps its text and is marked unselected.
            if (currentBookmark != null)
            {
                currentBookmark.comment = txtBookmark.Text;
                currentBookmark.SetWhiteFlag();
                currentBookmark.SetNoFlag();
            }

            // Runs while the previous bookmark is still current, so its end moves to the playback
            // position. With no selection it does nothing.
            setBookmarkEnd();
            currentBookmark = null;
            txtBookmark.Text = "";

            // The new flags get the same SeekBar mouse handlers as in updateBookmarks.
            Image sFlag = new Image();
            sFlag.Width = FLAG_WIDTH;
            sFlag.Height = FLAG_HEIGHT;
            sFlag.PreviewMouseMove += SeekBarNS.SeekBar.getInstance().seekbarPreviewMouseMove;
            sFlag.PreviewMouseDown += SeekBarNS.SeekBar.getInstance().seekbarPreviewMouseDown;
            sFlag.MouseUp += SeekBarNS.SeekBar.getInstance().progress_MouseUp;
            Image eFlag = new Image();
            eFlag.Width = FLAG_WIDTH;
            eFlag.Height = FLAG_HEIGHT;
            eFlag.PreviewMouseMove += SeekBarNS.SeekBar.getInstance().seekbarPreviewMouseMove;
            eFlag.PreviewMouseDown += SeekBarNS.SeekBar.getInstance().seekbarPreviewMouseDown;
            eFlag.MouseUp += SeekBarNS.SeekBar.getInstance().progress_MouseUp;

            // Records a NewBookmark event with the user ID and language flag.
            GoogleAnalyticsHelper.LogEvent("NewBookmark", MainWindow.userID, MultiLanguage.isChinese());

            // Built from the values that SeekBar.addBookmarkStart and addBookmarkEnd return for
            // the new flags, together with the flags themselves.
            currentBookmark = new videoAnalysis.Bookmark(SeekBarNS.SeekBar.getInstance().addBookmarkStart(sFlag), sFlag,
                                                         SeekBarNS.SeekBar.getInstance().addBookmarkEnd(eFlag), eFlag);

            // The start position is the filled share of the progress bar, so 300 px of an 800 px
            // frame gives 0.375. The end first goes to the end of the bar.
            currentBookmark.startRelativeDisplacement = (SeekBarNS.SeekBar.getInstance().myProgress.Width / SeekBarNS.SeekBar.getInstance().progressFrame.Width);
            currentBookmark.endRelativeDisplacement = 1.0;
            if (videoStageNS.videoStage.getInstance().currentVideo.NaturalDuration.HasTimeSpan)
            {
                double videoTotalTimeMili = videoStageNS.videoStage.getInstance().currentVideo.NaturalDuration.TimeSpan.TotalMilliseconds;
                double posicaoTimeMili = ((SeekBarNS.SeekBar.getInstance().myProgress.Width / SeekBarNS.SeekBar.getInstance().progressFrame.Width) * videoTotalTimeMili);
                // Keeps the start at least 1000 ms before the end of the video. In a 60000 ms
                // video at 0.99, the start of 59400 becomes 59000, relative 0.98333, and the start
                // flag is moved to match.
                if (posicaoTimeMili > videoTotalTimeMili - 1000)
                {
                    posicaoTimeMili = videoTotalTimeMili - 1000;
                    currentBookmark.startRelativeDisplacement = posicaoTimeMili / videoTotalTimeMili;
                    currentBookmark.startTime = posicaoTimeMili;
                    Canvas.SetLeft(currentBookmark.bookmarkStartFlag, ((currentBookmark.startRelativeDisplacement * SeekBarNS.SeekBar.getInstance().progressFrame.Width) - FLAG_WIDTH / 2));
                }
            }

            // Appended and then sorted, so the index found next is the bookmark's place in time
            // order.
            bookmarks.Add(currentBookmark);

            //ordena por comparação personalizada (ver interface IComparable)
            bookmarks.Sort();

            int index = bookmarks.IndexOf(currentBookmark);

            // If a later bookmark exists, the new end is taken from it.
            if (index < bookmarks.Count - 1)
            {
                //se não é o último bookmark, fim será == timestamp do próximo-1png
                Bookmark nextBookmark = bookmarks.ElementAt(index + 1);
                // With more than 1000 ms between the two starts, the end is set 1000 ms before the
                // next start. Otherwise it goes one pixel before the next bookmark's flag, or
                // exactly to the next start when the flags coincide.
                if (nextBookmark.startTime - 1000 > currentBookmark.startTime)
                {
                    currentBookmark.endRelativeDisplacement = (nextBookmark.startTime - 1000) / currentBookmark.endTime;
                    currentBookmark.endTime = nextBookmark.startTime - 1000;
                }
                else if (currentBookmark.startRelativeDisplacement * SeekBarNS.SeekBar.getInstance().progressFrame.Width < nextBookmark.startRelativeDisplacement * SeekBarNS.SeekBar.getInstance().progressFrame.Width)
                {
                    currentBookmark.endRelativeDisplacement = ((nextBookmark.startRelativeDisplacement * SeekBarNS.SeekBar.getInstance().progressFrame.Width) - 1) / SeekBarNS.SeekBar.getInstance().progressFrame.Width;
                    currentBookmark.endTime = currentBookmark.endRelativeDisplacement * currentBookmark.endTime;
                }
                else
                {
                    currentBookmark.endRelativeDisplacement = nextBookmark.startRelativeDisplacement;
                    currentBookmark.endTime = nextBookmark.startTime;
                }
                // The end flag is centred on its new position without the clamping used in
                // updateBookmarks.
                Canvas.SetLeft(currentBookmark.bookmarkEndFlag, (currentBookmark.endRelativeDisplacement * SeekBarNS.SeekBar.getInstance().progressFrame.Width) - FLAG_WIDTH / 2);
            }
            else
            {
                // For the last bookmark, the end is aimed 100 px right of the start. On an 800 px
                // bar, a start at 0.25 (200 px) gives 300 px, or 0.375. If that point is past the
                // bar or the time check fails, the end goes to relative 1 with the flag at the
                // right edge.
                double novoPosicional = (currentBookmark.startRelativeDisplacement * SeekBarNS.SeekBar.getInstance().progressFrame.Width) + 100;
                if (novoPosicional < SeekBarNS.SeekBar.getInstance().progressFrame.Width)
                {
                    if (((novoPosicional / SeekBarNS.SeekBar.getInstance().progressFrame.Width) * currentBookmark.endTime) < (currentBookmark.endTime - 1000))
                    {
                        currentBookmark.endRelativeDisplacement = novoPosicional / SeekBarNS.SeekBar.getInstance().progressFrame.Width;
                        currentBookmark.endTime = currentBookmark.endRelativeDisplacement * currentBookmark.endTime;

                        Canvas.SetLeft(currentBookmark.bookmarkEndFlag, (currentBookmark.endRelativeDisplacement * SeekBarNS.SeekBar.getInstance().progressFrame.Width) - FLAG_WIDTH / 2);
                        Console.WriteLine("FIM 100px a frente do start: " + currentBookmark.startTime + " " + currentBookmark.startRelativeDisplacement + " " + currentBookmark.endTime + " " + currentBookmark.endRelativeDisplacement);
                    }
                    else
                    {
                        currentBookmark.endRelativeDisplacement = 1;
                        Canvas.SetLeft(currentBookmark.bookmarkEndFlag, (SeekBarNS.SeekBar.getInstance().progressFrame.Width) - FLAG_WIDTH);
                        Console.WriteLine("FIM no final do video: " + currentBookmark.startTime + " " + currentBookmark.startRelativeDisplacement + " " + currentBookmark.endTime + " " + currentBookmark.endRelativeDisplacement);
                    }
                }
                else
                {
                    currentBookmark.endRelativeDisplacement = 1;
                    Canvas.SetLeft(currentBookmark.bookmarkEndFlag, (SeekBarNS.SeekBar.getInstance().progressFrame.Width) - FLAG_WIDTH);
                    Console.WriteLine("FIM no final do video: " + currentBookmark.startTime + " " + currentBookmark.startRelativeDisplacement + " " + currentBookmark.endTime + " " + currentBookmark.endRelativeDisplacement);
                }
            }

            // Reaching 99 bookmarks disables the add button.
            if (bookmarks.Count > 98)
            {
                this.btnAddBookmark.IsEnabled = false;
                this.btnAddBookmark.Opacity = 0.5;
            }
            // The new index and the current video ID are passed to the playlist before the
            // bookmark is selected.
            SidebarPlaylistNS.SidebarPlaylist.getInstance().UpdateBookmakIndex(bookmarks.IndexOf(currentBookmark), ProjectLibrary.getInstance().currentVideoID);
            // Selects the new bookmark without seeking, playing or showing the overlay, so
            // playback is not disturbed. This call also refreshes the label and the buttons.
            changeToBookmark(bookmarks.IndexOf(currentBookmark), false, false, false, false);

            if (txtBookmark.Visibility == Visibility.Visible)
            {
                Keyboard.Focus(txtBookmark);
                txtBookmark.CaretIndex = txtBookmark.Text.Length;
            }

            SeekBarNS.SeekBar.getInstance().showCollapsedMarkers();
        }

        /// <summary>
        /// With AutoReset false, this runs once, 2500 ms after the timer starts, on a thread-pool
        /// thread, and ends the double-press window.
        /// </summary>
        private void t_Elapsed(Object sender, ElapsedEventArgs e)
        {
            freshClick = false;
            freshClickTimer.Dispose();
        }

        /// <summary>
        /// A first press, or a press after the window has closed, restarts the current bookmark
        /// from its start. A second press within 2.5 s steps back one bookmark.
        /// </summary>
        public void changeToPrevBookmark()
        {
            cancelShowInfo();
            // The previous timer is stopped and disposed, so only the window of the newest press
            // counts.
            if (freshClickTimer != null)
            {
                freshClickTimer.Stop();
                freshClickTimer.Dispose();
            }
            freshClickTimer = new System.Timers.Timer(2500);
            freshClickTimer.Elapsed += t_Elapsed;
            freshClickTimer.AutoReset = false;
            freshClickTimer.Start();
            List<Bookmark> bookmarks = ((videoThumbnailNS.videoThumbnail)ProjectLibrary.getInstance().stkpanelProjectLibrary.Children[ProjectLibrary.getInstance().currentVideoID]).videoBookmarkList;

            // At the first bookmark the press always restarts it. With nothing selected, IndexOf
            // gives -1, and both -1 and -1 - 1 end up clearing the selection.
            if (freshClick == false || bookmarks.IndexOf(currentBookmark) == 0)
            {
                // advance is true, so the call seeks. It plays when the play button is checked and
                // shows the overlay according to MainWindow.showChapterTitleOSD.
                changeToBookmark(bookmarks.IndexOf(currentBookmark), true, BottomControlsNS.BottomControls.getInstance().btnPlay_isChecked, MainWindow.showChapterTitleOSD, false);
            }
            else
            {
                changeToBookmark(bookmarks.IndexOf(currentBookmark) - 1, true, BottomControlsNS.BottomControls.getInstance().btnPlay_isChecked, MainWindow.showChapterTitleOSD, false);
            }
            // Set after the call, so the next press within 2500 ms steps back.
            freshClick = true;

            if (txtBookmark.Visibility == Visibility.Visible)
            {
                Keyboard.Focus(txtBookmark);
                txtBookmark.CaretIndex = txtBookmark.Text.Length;
            }
            // Ink drawn on the video is cleared on each bookmark navigation.
            inkList.getInstance().RemoveAllInkFromCanvas();
        }

        /// <summary>
        /// Ends the double-press window so a later previous press restarts its bookmark, then
        /// selects the following bookmark. With nothing selected this is index 0; at the last
        /// bookmark the index is out of range and the selection stays.
        /// </summary>
        public void changeToNextBookmark()
        {
            cancelShowInfo();

            if (freshClickTimer != null)
            {
                freshClick = false;
                freshClickTimer.Stop();
                freshClickTimer.Dispose();
            }

            List<Bookmark> bookmarks = ((videoThumbnailNS.videoThumbnail)ProjectLibrary.getInstance().stkpanelProjectLibrary.Children[ProjectLibrary.getInstance().currentVideoID]).videoBookmarkList;
            changeToBookmark(bookmarks.IndexOf(currentBookmark) + 1, true, BottomControlsNS.BottomControls.getInstance().btnPlay_isChecked, MainWindow.showChapterTitleOSD, false);

            if (txtBookmark.Visibility == Visibility.Visible)
            {
                Keyboard.Focus(txtBookmark);
                txtBookmark.CaretIndex = txtBookmark.Text.Length;
            }

            inkList.getInstance().RemoveAllInkFromCanvas();
        }

        /// <summary>
        /// Clears the selection and disables every bookmark button. Add is dimmed to 0.3 here,
        /// lower than the 0.5 used at the bookmark limit.
        /// </summary>
        public void videoRemoved()
        {
            this.currentBookmark = null;
            txtBookmark.Text = "";
            this.btnAddBookmark.IsEnabled = false;
            this.btnAddBookmark.Opacity = 0.3;
            this.btnRemoveBookmark.IsEnabled = false;
            this.btnRemoveBookmark.Opacity = 0.3;
            this.btnInfoBookmark_Uncheck();
            this.btnInfoBookmark.IsEnabled = false;
            this.btnInfoBookmark.Opacity = 0.3;
            this.btnPrevBookmark.IsEnabled = false;
            this.btnPrevBookmark.Opacity = 0.3;
            this.btnNextBookmark.Source = new BitmapImage(new Uri("pack://application:,,,/VideoAnalysis;component/res/btnNextBookmark_released.png"));
            this.btnNextBookmark.IsEnabled = false;
            this.btnNextBookmark.Opacity = 0.3;
            this.btnBookmarkEndTime.IsEnabled = false;
            this.btnBookmarkEndTime.Opacity = 0.3;
            this.txtBookmark.IsReadOnly = true;
            lblBookmarkIndex.Content = "0/0";
        }

        private void txtBookmark_GotFocus(object sender, RoutedEventArgs e)
        {
            // isEditingText stays true while the comment box has focus. The info toggle sets and
            // clears it as well.
            MainWindow.isEditingText = true;
        }

        private void txtBookmark_LostFocus(object sender, RoutedEventArgs e)
        {
            // Leaving the box saves the comment and redraws the playlist. The CommentBookmark
            // event is logged on every focus loss with a selection, even when the text is
            // unchanged.
            if (currentBookmark != null)
            {
                GoogleAnalyticsHelper.LogEvent("CommentBookmark", MainWindow.userID, MultiLanguage.isChinese());
                currentBookmark.comment = txtBookmark.Text;
                SidebarPlaylistNS.SidebarPlaylist.getInstance().updatePlaylist();
            }
            MainWindow.isEditingText = false;
        }

        private void button_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // sender is a Canvas whose second child is the button image; the glow is applied only
            // when that image is enabled.
            if (!((Canvas)sender).Children[1].IsEnabled)
            {
                return;
            }
            ((Canvas)sender).Effect = og;
        }

        private void button_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            ((Canvas)sender).Effect = null;
        }

        private void btnAddBookmark_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Shared button pattern: the mouse is captured on press so the release reaches this
            // button even if the pointer has moved off, and the pressed image is shown while the
            // action runs at once. The release handler restores the image only if this button
            // still holds the capture.
            if (btnAddBookmark != null)
            {
                Mouse.Capture(btnAddBookmark);
                ((Image)sender).Source = new BitmapImage(new Uri("pack://application:,,,/VideoAnalysis;component/res/btnAddBookmark_down.png"));
                addBookmark();
            }
        }

        private void btnAddBookmark_MouseUp(object sender, MouseButtonEventArgs e)
        {
            if (btnAddBookmark != null && Mouse.Captured != null && Mouse.Captured.Equals(btnAddBookmark))
            {
                ((Image)sender).Source = new BitmapImage(new Uri("pack://application:,,,/VideoAnalysis;component/res/btnAddBookmark_released.png"));
                Mouse.Capture(null);
            }
        }

        private void btnBookmarkEndTime_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (btnBookmarkEndTime != null)
            {
                Mouse.Capture(btnBookmarkEndTime);
                ((Image)sender).Source = new BitmapImage(new Uri("pack://application:,,,/VideoAnalysis;component/res/btnBookmarkEndTime_down.png"));
                setBookmarkEnd();
            }
        }

        /// <summary>
        /// Moves the selected bookmark's end to the current playback position and redraws its end
        /// flag.
        /// </summary>
        private void setBookmarkEnd()
        {
            if (currentBookmark != null)
            {
                TimeSpan t = videoStageNS.videoStage.getInstance().getMediaElementDuration();
                // Skipped when the duration is zero, which avoids dividing by a zero duration; the
                // markers are still refreshed.
                if (t != TimeSpan.Zero)
                {
                    // The position is in ticks and is divided by TicksPerMillisecond (10000):
                    // 153,000,000 ticks give 15300 ms, which is 0.255 of a 60000 ms video.
                    currentBookmark.endTime = videoStageNS.videoStage.getInstance().getVideoPosition() / TimeSpan.TicksPerMillisecond;
                    currentBookmark.endRelativeDisplacement = currentBookmark.endTime / t.TotalMilliseconds;

                    Canvas.SetLeft(currentBookmark.bookmarkEndFlag, (currentBookmark.endRelativeDisplacement * SeekBarNS.SeekBar.getInstance().progressFrame.Width) - FLAG_WIDTH / 2);
                }
                SeekBarNS.SeekBar.getInstance().showCollapsedMarkers();
            }
        }

        private void btnBookmarkEndTime_MouseUp(object sender, MouseButtonEventArgs e)
        {
            if (btnBookmarkEndTime != null && Mouse.Captured != null && Mouse.Captured.Equals(btnBookmarkEndTime))
            {
                ((Image)sender).Source = new BitmapImage(new Uri("pack://application:,,,/VideoAnalysis;component/res/btnBookmarkEndTime_released.png"));
                Mouse.Capture(null);
            }
        }

        private void btnPrevBookmark_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (btnPrevBookmark != null)
            {
                Mouse.Capture(btnPrevBookmark);
                ((Image)sender).Source = new BitmapImage(new Uri("pack://application:,,,/VideoAnalysis;component/res/btnPrevBookmark_down.png"));
                changeToPrevBookmark();
            }
        }

        private void btnPrevBookmark_MouseUp(object sender, MouseButtonEventArgs e)
        {
            if (btnPrevBookmark != null && Mouse.Captured != null && Mouse.Captured.Equals(btnPrevBookmark))
            {
                ((Image)sender).Source = new BitmapImage(new Uri("pack://application:,,,/VideoAnalysis;component/res/btnPrevBookmark_released.png"));
                Mouse.Capture(null);
            }
        }

        private void btnNextBookmark_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (btnNextBookmark != null)
            {
                Mouse.Capture(btnNextBookmark);
                ((Image)sender).Source = new BitmapImage(new Uri("pack://application:,,,/VideoAnalysis;component/res/btnNextBookmark_down.png"));
                changeToNextBookmark();
            }
        }

        private void btnNextBookmark_MouseUp(object sender, MouseButtonEventArgs e)
        {
            if (btnNextBookmark != null && Mouse.Captured != null && Mouse.Captured.Equals(btnNextBookmark))
            {
                ((Image)sender).Source = new BitmapImage(new Uri("pack://application:,,,/VideoAnalysis;component/res/btnNextBookmark_released.png"));
                Mouse.Capture(null);
            }
        }

        private void btnRemoveBookmark_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (btnRemoveBookmark != null)
            {
                Mouse.Capture(btnRemoveBookmark);
                ((Image)sender).Source = new BitmapImage(new Uri("pack://application:,,,/VideoAnalysis;component/res/btnRemoveBookmark_down.png"));
                // Removes the selected bookmark's flags from the canvas, removes it from the list,
                // re-enables add below the limit, informs the playlist, and selects the bookmark
                // before it.
                if (currentBookmark != null)
                {
                    List<Bookmark> bookmarks = ((videoThumbnailNS.videoThumbnail)ProjectLibrary.getInstance().stkpanelProjectLibrary.Children[ProjectLibrary.getInstance().currentVideoID]).videoBookmarkList;
                    // Index of the bookmark before the removed one. Removing index 3 selects index
                    // 2; removing the first gives -1 and clears the selection. index + 1 is the
                    // removed bookmark's original position for the playlist.
                    int index = bookmarks.IndexOf(currentBookmark) - 1;
                    currentBookmark.SetWhiteFlag();
                    SeekBarNS.SeekBar.getInstance().progressCanvas.Children.Remove(currentBookmark.bookmarkStartFlag);
                    SeekBarNS.SeekBar.getInstance().progressCanvas.Children.Remove(currentBookmark.bookmarkEndFlag);

                    GoogleAnalyticsHelper.LogEvent("RemoveBookmark", MainWindow.userID, MultiLanguage.isChinese());

                    bookmarks.Remove(currentBookmark);
                    // Fewer than 99 bookmarks remain, so adding is allowed again.
                    if (bookmarks.Count < 99)
                    {
                        this.btnAddBookmark.IsEnabled = true;
                        this.btnAddBookmark.Opacity = 1;
                    }

                    SidebarPlaylistNS.SidebarPlaylist.getInstance().playlist.removeBookmark(index + 1, ProjectLibrary.getInstance().currentVideoID);

                    changeToBookmark(index, false, false, false, false);
                }
            }
        }

        private void btnRemoveBookmark_MouseUp(object sender, MouseButtonEventArgs e)
        {
            if (btnRemoveBookmark != null && Mouse.Captured != null && Mouse.Captured.Equals(btnRemoveBookmark))
            {
                ((Image)sender).Source = new BitmapImage(new Uri("pack://application:,,,/VideoAnalysis;component/res/btnRemoveBookmark_released.png"));
                Mouse.Capture(null);
            }
        }

        private void btnInfoBookmark_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Toggles the comment panel based on whether the text box is currently visible.
            if (txtBookmark.Visibility == Visibility.Hidden)
            {
                btnInfoBookmark_Check();
            }
            else
            {
                btnInfoBookmark_Uncheck();
            }
        }

        /// <summary>
        /// Hides the text box and both comment panel images. If text was being edited, focus moves
        /// on and isEditingText is cleared.
        /// </summary>
        public void btnInfoBookmark_Uncheck()
        {
            this.btnInfoBookmark.Source = new BitmapImage(new Uri("pack://application:,,,/VideoAnalysis;component/res/btnInfoBookmark_released.png"));
            txtBookmark.Visibility = Visibility.Hidden;
            SeekBarNS.SeekBar.getInstance().imgBookmarkCommentsPanelTitle.Visibility = Visibility.Hidden;
            SeekBarNS.SeekBar.getInstance().imgBookmarkCommentsPanel.Visibility = Visibility.Hidden;
            if (MainWindow.isEditingText)
            {
                txtBookmark.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                MainWindow.isEditingText = false;
            }
        }

        /// <summary>
        /// Shows the comment panel after closing the project library and playlist panels through
        /// TopToolbar, then focuses the text box with the caret at the end.
        /// </summary>
        public void btnInfoBookmark_Check()
        {
            this.btnInfoBookmark.Source = new BitmapImage(new Uri("pack://application:,,,/VideoAnalysis;component/res/btnInfoBookmark_down.png"));
            TopToolbarNS.TopToolbar.getInstance().btnProjectLibrary_Uncheck();
            TopToolbarNS.TopToolbar.getInstance().btnPlaylist_Uncheck(true);
            txtBookmark.Visibility = Visibility.Visible;
            Keyboard.Focus(txtBookmark);
            txtBookmark.CaretIndex = txtBookmark.Text.Length;
            SeekBarNS.SeekBar.getInstance().imgBookmarkCommentsPanel.Visibility = Visibility.Visible;
            SeekBarNS.SeekBar.getInstance().imgBookmarkCommentsPanelTitle.Visibility = Visibility.Visible;
            MainWindow.isEditingText = true;
        }

        /// <summary>
        /// Tooltips for the index label and its rectangle are set when the grid loads; the button
        /// tooltips are set in the constructor.
        /// </summary>
        private void bottomBookmarksGrid_Loaded(object sender, EventArgs e)
        {
            recBookmarkIndex.ToolTip = MultiLanguage.getInstance().getText((int)textID.searchwindows_label3);
            lblBookmarkIndex.ToolTip = MultiLanguage.getInstance().getText((int)textID.searchwindows_label3);
        }
    }
}
