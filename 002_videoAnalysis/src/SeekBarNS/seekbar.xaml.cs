/*
 * Drives a WPF video seek bar. A DispatcherTimer polls the current video every 100 ms to size the
 * progress fill, move the position marker and set the H:MM:SS label. While the video plays, the
 * same tick selects the bookmark that contains the position, can pause just past the selected
 * bookmark's end, and advances the sidebar playlist. Bookmark start and end flags sit on
 * progressCanvas at child index 7 and above, behind seven fixed children, and are placed from each
 * bookmark's time divided by the video duration. The bar is 23 pixels high with full flags while
 * the mouse is over it, and collapses to 6 pixels with thin markers two seconds after the mouse
 * leaves. A mouse-down captures the mouse and pauses playback, mouse-moves drag the selected
 * bookmark's flags or scrub the video, and the mouse-up commits the new bookmark time or seek
 * position and reselects a bookmark.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Shapes;
using System.Windows.Threading;
using videoAnalysis;
using SidebarPlaylistNS;
using BottomControlsNS;
using projectLibraryNS;
using videoThumbnailNS;
using videoStageNS;
using BottomBookmarksNS;

namespace SeekBarNS
{
    public partial class SeekBar : UserControl
    {

        /// <summary>
        /// Set by the constructor, so getInstance returns the most recently built control; it is
        /// null until one is constructed, which is why the static recent-seek tick handler checks
        /// it.
        /// </summary>
        private static SeekBar singletonInstance = null;

        //Used to update the seekbar while the video is playing
        public DispatcherTimer timer_updateVideoSeekBar = new DispatcherTimer();
        //Used to hide seekbar flags if mouse isn't over them
        private DispatcherTimer timerHide = new DispatcherTimer();
        //Used to add shadow when dots change color
        private DropShadowEffect og = new DropShadowEffect();

        /// <summary>
        /// When true, the update tick pauses playback once the position is between 0 and 200 ms
        /// past the selected bookmark's end time.
        /// </summary>
        public static bool pauseAtRedFlags = false;
        /// <summary>
        /// Latch for that pause. The tick sets it when it pauses, so the same end is not paused
        /// twice. progress_MouseUp clears it first and sets it again only after an end flag is
        /// dropped, so the tick does not pause right after that seek to the bookmark's end.
        /// </summary>
        public static bool redFlagPause = false;

        //used for recently followed seek, when seekbar is used while video is playing
        private bool recentSeek = false;
        /// <summary>
        /// Clears recentSeek 500 ms after a scrubbing seek, so dragging across the bar sets the
        /// video position at most about twice a second; its tick handler stops it again, so it
        /// fires once per seek.
        /// </summary>
        private DispatcherTimer timerRecentSeek = new DispatcherTimer();


        /// <summary>
        /// Recorded on mouse-down, because that press pauses the video; the mouse-up uses it to
        /// resume after a scrub, or passes it on when another bookmark's flag is clicked.
        /// </summary>
        public bool videoWasPlaying = false;

        //Size of the bookmark flags
        private const int FLAG_WIDTH = 23;
        /// <summary>
        /// FLAG_WIDTH / 2 is integer division and gives 11; the flag code uses it to center a
        /// 23-pixel flag on a pixel or to clamp it near an edge.
        /// </summary>
        private const int FLAG_HEIGHT = 26;

        //Current flag position, used when bookmark being edited is outside of a video bounds
        private int flagPosition = -1;


        /// <summary>
        /// The update timer starts here and ticks for the life of the control. The hide and
        /// recent-seek timers are only started by mouse events.
        /// </summary>
        public SeekBar()
        {
            this.InitializeComponent();
            singletonInstance = this;

            // A zero shadow depth makes the green-tinted blur of radius 10 spread evenly around an
            // element, so it reads as a glow rather than a drop shadow.
            og.ShadowDepth = 0;
            og.Color = Color.FromRgb(156, 188, 3);
            og.BlurRadius = 10.0;

            //Initialize timerHide
            timerHide.Interval = TimeSpan.FromMilliseconds(2000);
            timerHide.Tick += new EventHandler(this.timerHide_Tick);

            //Initialize timerRecentSeek
            timerRecentSeek.Interval = TimeSpan.FromMilliseconds(500);
            timerRecentSeek.Tick += new EventHandler(timerRecentSeek_Tick);

            //Initialize videoSeekbar
            timer_updateVideoSeekBar.Interval = TimeSpan.FromMilliseconds(100);
            timer_updateVideoSeekBar.Tick += new EventHandler(timer_updateVideoSeekBar_Tick);
            // No separate start on video load is needed, because each tick does nothing unless the
            // play button is checked and the video's duration is known.
            timer_updateVideoSeekBar.Start();
        }

        public static SeekBar getInstance()
        {
            return singletonInstance;
        }

        private void seekBarGrid_Loaded(object sender, RoutedEventArgs e)
        {
            // Only "English" and "Portuguese" change the title image and its left offset; any
            // other language leaves both as they were, and the width update runs in every case.
            if (MultiLanguage.getInstance().getLanguage().CompareTo("English") == 0)
            {
                Canvas.SetLeft(imgBookmarkCommentsPanelTitle, 259);
                imgBookmarkCommentsPanelTitle.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/VideoAnalysis;component/res/bookmarkCommentsPanel_title_enus.png"));
            }
            else if (MultiLanguage.getInstance().getLanguage().CompareTo("Portuguese") == 0)
            {
                Canvas.SetLeft(imgBookmarkCommentsPanelTitle, 230);
                imgBookmarkCommentsPanelTitle.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/VideoAnalysis;component/res/bookmarkCommentsPanel_title_ptbr.png"));
            }
            this.updateSeekbarWidth();
        }

        /// <summary>
        /// Stretches the grid, canvas and frame to the main window width. A height of 6 marks the
        /// collapsed bar, whose marker x positions are computed from this width, so they are
        /// rebuilt. Full flags are placed again by showFlags when the bar expands.
        /// </summary>
        public void updateSeekbarWidth()
        {
            seekBarGrid.Width = MainWindow.mainWindowWidth;
            progressCanvas.Width = MainWindow.mainWindowWidth;
            progressFrame.Width = MainWindow.mainWindowWidth;

            if (progressFrame.Height == 6)
            {
                cvCollapsedMarkers.Children.Clear();
                this.showCollapsedMarkers();
            }
        }

        /// <summary>
        /// Drops a start flag at the current playback position, as drawn by the progress fill, and
        /// returns that position in milliseconds. The caller is expected to keep the returned time
        /// with the flag it passed in.
        /// </summary>
        public double addBookmarkStart(Image bookmarkFlag)
        {

            double currentTime = videoStage.getInstance().currentVideo.Position.TotalMilliseconds;
            // The fill width is the pixel of the current position, because updateVideoSeekbar
            // sizes myProgress as position divided by duration times the frame width.
            int imgWMiddle = (int)myProgress.Width;

            // Three placements, shown for an 800-pixel frame: a fill under 11 pixels puts the flag
            // at 0; a fill over 787 (800 - 2 - 11) pins it at 775 (800 - 23 - 2); otherwise a fill
            // of 400 puts its left edge at 389, so the flag is centered on the position.
            if (imgWMiddle < FLAG_WIDTH / 2)
            {
                Canvas.SetLeft(bookmarkFlag, 0);
            }
            else if (imgWMiddle > progressFrame.Width - 2 - FLAG_WIDTH / 2)
            {
                Canvas.SetLeft(bookmarkFlag, progressFrame.Width - FLAG_WIDTH - 2);
            }
            else
            {
                Canvas.SetLeft(bookmarkFlag, imgWMiddle - FLAG_WIDTH / 2);
            }

            Canvas.SetBottom(bookmarkFlag, 0);
            // Inserting at index 7 puts the flag right after the seven fixed children, where
            // hideFlags, showFlags and removeAllFlags expect flags. A new flag goes before older
            // flags in the child order, so WPF draws it beneath them.
            progressCanvas.Children.Insert(7, bookmarkFlag);

            // In the collapsed bar the flag is added hidden; showFlags makes it visible when the
            // mouse enters and the bar expands.
            if (progressFrame.Height == 6)
            {
                bookmarkFlag.Visibility = Visibility.Hidden;
            }

            return currentTime;
        }

        /// <summary>
        /// Places an end flag flush with the right edge, for example at 777 on an 800-pixel frame.
        /// It returns the video duration in milliseconds as the end time, or -1 when the duration
        /// is not known yet.
        /// </summary>
        public double addBookmarkEnd(Image bookmarkFlag)
        {
            Canvas.SetLeft(bookmarkFlag, progressFrame.Width - FLAG_WIDTH);
            Canvas.SetBottom(bookmarkFlag, 0);
            progressCanvas.Children.Insert(7, bookmarkFlag);

            if (progressFrame.Height == 6)
            {
                bookmarkFlag.Visibility = Visibility.Hidden;
            }

            if (!videoStage.getInstance().currentVideo.NaturalDuration.HasTimeSpan)
                return -1;
            return videoStage.getInstance().currentVideo.NaturalDuration.TimeSpan.TotalMilliseconds;
        }

        /// <summary>
        /// Draws the collapsed bar's markers. It fills in each bookmark's relative start and end
        /// from its times, draws a 3-pixel white tick at every bookmark start, and then draws a
        /// green start tick and a red end tick for the selected bookmark on top. It does nothing
        /// unless the bar is collapsed to height 6.
        /// </summary>
        public void showCollapsedMarkers()
        {
            if (progressFrame.Height == 6)
            {
                cvCollapsedMarkers.Children.Clear();
                //Updates seekbar flag
                int index = ProjectLibrary.getInstance().currentVideoID;
                // Only a currentVideoID that indexes an existing library thumbnail has a bookmark
                // list to draw; otherwise only the selected bookmark's ticks are drawn.
                if (index > -1 && index < ProjectLibrary.getInstance().stkpanelProjectLibrary.Children.Count)
                {
                    videoThumbnail videoNode = (videoThumbnail)ProjectLibrary.getInstance().stkpanelProjectLibrary.Children[index];
                    List<Bookmark> bookmarkList = videoNode.videoBookmarkList;
                    if (videoStage.getInstance().currentVideo.NaturalDuration.HasTimeSpan)
                    {
                        double duration = videoStage.getInstance().currentVideo.NaturalDuration.TimeSpan.TotalMilliseconds;
                        foreach (Bookmark entry in bookmarkList)
                        {
                            // Relative displacement is time over duration, capped at 1. For
                            // example, a start of 30000 ms in a 120000 ms video gives 0.25, which
                            // is x = 200 on an 800-pixel frame.
                            entry.startRelativeDisplacement = entry.startTime / duration;
                            entry.endRelativeDisplacement = entry.endTime / duration;
                            if (entry.startRelativeDisplacement > 1)
                            {
                                entry.startRelativeDisplacement = 1;
                            }
                            if (entry.endRelativeDisplacement > 1)
                            {
                                entry.endRelativeDisplacement = 1;
                            }
                        }
                    }

                    // When the duration is not known, the ticks use whatever displacements the
                    // bookmarks already hold.
                    for (int i = 0; i < bookmarkList.Count; i++)
                    {
                        Rectangle bookmarkLineSmallScreen = new Rectangle();
                        bookmarkLineSmallScreen.Fill = Brushes.White;
                        bookmarkLineSmallScreen.Height = 6;
                        bookmarkLineSmallScreen.Width = 3;
                        cvCollapsedMarkers.Children.Add(bookmarkLineSmallScreen);
                        int imgWMiddle = (int)(bookmarkList[i].startRelativeDisplacement * progressFrame.Width);
                        // Keeps the whole 3-pixel tick inside the frame: a displacement of 1 on an
                        // 800-pixel frame gives 800, which is pulled back to 797.
                        if (imgWMiddle > (int)progressFrame.Width - 3)
                        {
                            imgWMiddle = (int)progressFrame.Width - 3;
                        }
                        Canvas.SetLeft(bookmarkLineSmallScreen, imgWMiddle);
                    }
                }

                // The selected bookmark's ticks are added after the white ones, so they are drawn
                // over them. They reuse the displacements computed above, or the earlier stored
                // values when the duration is not known.
                if (BottomBookmarks.getInstance().currentBookmark != null)
                {
                    Rectangle bookmarkLineStartSmallScreen = new Rectangle();
                    bookmarkLineStartSmallScreen.Fill = Brushes.Green;
                    bookmarkLineStartSmallScreen.Height = 6;
                    bookmarkLineStartSmallScreen.Width = 3;
                    cvCollapsedMarkers.Children.Add(bookmarkLineStartSmallScreen);
                    int imgWMiddleStart = (int)(BottomBookmarks.getInstance().currentBookmark.startRelativeDisplacement * progressFrame.Width);
                    if (imgWMiddleStart > (int)progressFrame.Width - 3)
                    {
                        imgWMiddleStart = (int)progressFrame.Width - 3;
                    }
                    Canvas.SetLeft(bookmarkLineStartSmallScreen, imgWMiddleStart);

                    Rectangle bookmarkEndStartSmallScreen = new Rectangle();
                    bookmarkEndStartSmallScreen.Fill = Brushes.Red;
                    bookmarkEndStartSmallScreen.Height = 6;
                    bookmarkEndStartSmallScreen.Width = 3;
                    cvCollapsedMarkers.Children.Add(bookmarkEndStartSmallScreen);
                    int imgWMiddleEnd = (int)(BottomBookmarks.getInstance().currentBookmark.endRelativeDisplacement * progressFrame.Width);
                    if (imgWMiddleEnd > (int)progressFrame.Width - 3)
                    {
                        imgWMiddleEnd = (int)progressFrame.Width - 3;
                    }
                    Canvas.SetLeft(bookmarkEndStartSmallScreen, imgWMiddleEnd);
                }
            }
        }

        /// <summary>
        /// Hides every flag at child index 7 and above and puts the thin markers in their place. It
        /// is called when the bar collapses.
        /// </summary>
        public void hideFlags()
        {
            for (int i = 7; i < progressCanvas.Children.Count; i++)
            {
                progressCanvas.Children[i].Visibility = Visibility.Hidden;
            }
            showCollapsedMarkers();
        }

        /// <summary>
        /// Recomputes each bookmark's relative start and end and puts both flags at those positions
        /// before making every flag visible again. The flags are placed again each time because the
        /// window width may have changed while they were hidden.
        /// </summary>
        public void showFlags()
        {
            if (videoStage.getInstance().currentVideo.NaturalDuration.HasTimeSpan)
            {
                double duration = videoStage.getInstance().currentVideo.NaturalDuration.TimeSpan.TotalMilliseconds;
                // When the duration is known, currentVideoID is expected to index an existing
                // thumbnail in the library panel.
                videoThumbnail videoNode = (videoThumbnail)ProjectLibrary.getInstance().stkpanelProjectLibrary.Children[ProjectLibrary.getInstance().currentVideoID];
                List<Bookmark> bookmarkList = videoNode.videoBookmarkList;
                foreach (Bookmark entry in bookmarkList)
                {
                    entry.startRelativeDisplacement = entry.startTime / duration;
                    entry.endRelativeDisplacement = entry.endTime / duration;
                    if (entry.startRelativeDisplacement > 1)
                    {
                        entry.startRelativeDisplacement = 1;
                    }
                    if (entry.endRelativeDisplacement > 1)
                    {
                        entry.endRelativeDisplacement = 1;
                    }
                    // The flag is centered on its time and clamped to the frame. On an 800-pixel
                    // frame an end displacement of 1 gives 800 - 11 = 789, which is limited to 777
                    // so the flag stays inside, and a displacement of 0 gives -11, which is raised
                    // to 0.
                    Canvas.SetLeft(entry.bookmarkEndFlag, Math.Min(Math.Max(0, (entry.endRelativeDisplacement * SeekBar.getInstance().progressFrame.Width - FLAG_WIDTH / 2)), SeekBar.getInstance().progressFrame.Width - FLAG_WIDTH));
                    Canvas.SetBottom(entry.bookmarkEndFlag, 0);
                    Canvas.SetLeft(entry.bookmarkStartFlag, Math.Min(Math.Max(0, (entry.startRelativeDisplacement * SeekBar.getInstance().progressFrame.Width - FLAG_WIDTH / 2)), SeekBar.getInstance().progressFrame.Width - FLAG_WIDTH));
                    Canvas.SetBottom(entry.bookmarkStartFlag, 0);
                }
            }

            for (int i = 7; i < progressCanvas.Children.Count; i++)
            {
                progressCanvas.Children[i].Visibility = Visibility.Visible;
            }

            // The thin markers are only for the collapsed bar; the full flags replace them here.
            cvCollapsedMarkers.Children.Clear();
        }

        /// <summary>
        /// Removing index 7 again and again deletes every flag and keeps the seven fixed children.
        /// </summary>
        public void removeAllFlags()
        {
            while (progressCanvas.Children.Count > 7)
            {
                progressCanvas.Children.RemoveAt(7);
            }
            cvCollapsedMarkers.Children.Clear();
        }

        /// <summary>
        /// Shows position t, in milliseconds, on the bar: fill width, marker position and the time
        /// label. A t of zero or less also moves the video itself to the start. A positive t
        /// changes nothing while the duration is not known.
        /// </summary>
        public void updateVideoSeekbar(double t)
        {

            if (t <= 0)
            {
                myProgress.Width = 0;

                Canvas.SetLeft(positionMarker, 0);
                //Update timer
                BottomControls.getInstance().lblProgress.Content = "0:00:00";
                // Only a loaded video that has a video stream is rewound; the visual reset happens
                // even without one.
                if (!(videoStage.getInstance().currentVideo == null) && videoStage.getInstance().currentVideo.HasVideo)
                {
                    videoStage.getInstance().currentVideo.Position = TimeSpan.Zero;
                }
            }
            else
            {
                TimeSpan totalTime;

                if (videoStage.getInstance().currentVideo.NaturalDuration.HasTimeSpan)
                {
                    totalTime = videoStage.getInstance().currentVideo.NaturalDuration.TimeSpan;
                    // A ratio above 1, from a position past the reported duration, fills the whole
                    // frame. The label shows hours unpadded, then two-digit minutes and seconds: t
                    // = 3725000 gives 1:02:05.
                    double timeRatio = t / totalTime.TotalMilliseconds;
                    if (timeRatio > 1)
                    {
                        myProgress.Width = progressFrame.Width;
                    }
                    else
                    {

                        myProgress.Width = timeRatio * progressFrame.Width;

                    }

                    // The marker is 25 pixels wide and is centered by subtracting 12. Fills under
                    // 12 keep it at 0, and fills over width - 13 pin it at width - 25; on an
                    // 800-pixel frame a fill of 400 puts it at 388.
                    if (myProgress.Width < 12)
                    {
                        Canvas.SetLeft(positionMarker, 0);
                    }
                    else if (myProgress.Width > progressFrame.Width - 13)
                    {
                        Canvas.SetLeft(positionMarker, progressFrame.Width - 25);
                    }
                    else
                    {
                        Canvas.SetLeft(positionMarker, (myProgress.Width - 12));
                    }

                    //Update timer
                    BottomControls.getInstance().lblProgress.Content = ((int)t / (1000 * 3600)) + ":" + ((int)((t / (1000 * 60)) % 60)).ToString("D2") + ":" + (((int)t / 1000) % 60).ToString("D2");
                }
            }
        }

        /// <summary>
        /// Runs every 100 ms while the control exists, but acts only during playback with a known
        /// duration. With no playlist item playing, it stops at the end, applies the red-flag pause
        /// and selects the bookmark under the position. With a playlist item playing, it advances
        /// the playlist near the video's end or just past the item's bookmark end.
        /// </summary>
        public void timer_updateVideoSeekBar_Tick(Object sender, EventArgs args)
        {

            if (BottomControls.getInstance().btnPlay_isChecked && videoStage.getInstance().currentVideo.NaturalDuration.HasTimeSpan)
            {
                TimeSpan totalTime = videoStage.getInstance().currentVideo.NaturalDuration.TimeSpan;

                double currentTimeInMilliSec = videoStage.getInstance().currentVideo.Position.TotalMilliseconds;
                double currentPlayback = currentTimeInMilliSec / totalTime.TotalMilliseconds;

                updateVideoSeekbar(currentTimeInMilliSec);

                int currentSideBarPlaylistItem = SidebarPlaylist.getInstance().currentPlaylistItemPlaying;

                // A negative index means no sidebar playlist item is playing, so the video runs
                // freely.
                if (currentSideBarPlaylistItem < 0)
                {
                    // At or past the end, playback stops and the ink list state is reset.
                    if (currentPlayback >= 1)
                    {
                        BottomControls.getInstance().stop(false);
                        inkList.getInstance().ResetInkListState();
                    }
                    else
                    {
                        if (ProjectLibrary.getInstance().currentVideoID > -1 && ProjectLibrary.getInstance().currentVideoID < ProjectLibrary.getInstance().stkpanelProjectLibrary.Children.Count)
                        {
                            Bookmark currentBookmark = BottomBookmarks.getInstance().currentBookmark;
                            List<Bookmark> bookmarkList = ((videoThumbnail)ProjectLibrary.getInstance().stkpanelProjectLibrary.Children[ProjectLibrary.getInstance().currentVideoID]).videoBookmarkList;
                            int indexEnteredBookmark = -1;

                            // The window of 0 to 200 ms past the end is twice the 100 ms tick, so
                            // a tick normally lands in it. redFlagPause keeps the pause from
                            // firing again until the next mouse-up on the bar clears it.
                            if (pauseAtRedFlags && currentBookmark != null && currentTimeInMilliSec - currentBookmark.endTime > 0 && currentTimeInMilliSec - currentBookmark.endTime < 200 && !redFlagPause)
                            {
                                BottomControls.getInstance().pause();
                                redFlagPause = true;
                            }

                            // Scans from the last bookmark down, so when bookmarks overlap the one
                            // with the highest index that strictly contains the position wins. The
                            // selection changes only when that bookmark is not already selected,
                            // and a position inside no bookmark leaves the selection as it is.
                            for (indexEnteredBookmark = bookmarkList.Count - 1; indexEnteredBookmark > -1; indexEnteredBookmark--)
                            {
                                Bookmark b = bookmarkList.ElementAt(indexEnteredBookmark);

                                if (b.startTime < currentTimeInMilliSec && b.endTime > currentTimeInMilliSec)
                                {
                                    if (currentBookmark == null || (currentBookmark != null && !currentBookmark.Equals(b)))
                                    {
                                        BottomBookmarks.getInstance().changeToBookmark(bookmarkList.IndexOf(b), false, false, MainWindow.showChapterTitleOSD, false);
                                    }
                                    break;
                                }
                            }
                        }
                    }
                }
                else
                {
                    // The playlist advances once the position is within one update interval of the
                    // duration or past it.
                    if (currentTimeInMilliSec >= totalTime.TotalMilliseconds - timer_updateVideoSeekBar.Interval.TotalMilliseconds)
                    {
                        // On the last playlist item, playback is stopped and the ink list is
                        // reset; playNextOnList is still called afterwards.
                        if (SidebarPlaylist.getInstance().playlist.playlistItems.Count == SidebarPlaylist.getInstance().currentPlaylistItemPlaying + 1)
                        {
                            BottomControls.getInstance().stop(false);
                            inkList.getInstance().ResetInkListState();
                        }
                        SidebarPlaylist.getInstance().playNextOnList();
                    }
                    else if (currentSideBarPlaylistItem < SidebarPlaylist.getInstance().playlist.playlistItems.Count)
                    {
                        // bookmarkNumber indexes the current video's bookmark list; an item with
                        // -1 has no bookmark end to watch and moves on only through the near-end
                        // check above.
                        int indexEnteredBookmark = SidebarPlaylist.getInstance().playlist.playlistItems[currentSideBarPlaylistItem].bookmarkNumber;
                        if (!(indexEnteredBookmark == -1))
                        {
                            Bookmark b = ((videoThumbnail)ProjectLibrary.getInstance().stkpanelProjectLibrary.Children[ProjectLibrary.getInstance().currentVideoID]).videoBookmarkList.ElementAt(indexEnteredBookmark);

                            // Advances once the position is between 0 and 1000 ms past the
                            // bookmark's end. This window is wider than the red-flag window, so a
                            // slow tick still catches it; on the last item playback is also
                            // stopped.
                            if (b.endTime - currentTimeInMilliSec < 0 && b.endTime - currentTimeInMilliSec > -1000)
                            {
                                if (SidebarPlaylist.getInstance().playlist.playlistItems.Count == SidebarPlaylist.getInstance().currentPlaylistItemPlaying + 1)
                                {
                                    BottomControls.getInstance().stop(false);
                                }
                                SidebarPlaylist.getInstance().playNextOnList();
                            }
                        }

                    }
                }

            }
        }

        /// <summary>
        /// Stopping a pending hide timer keeps the bar from collapsing while the mouse is back over
        /// it. The frame and fill grow to 23 pixels, the marker gets its 25-pixel width, and the
        /// flags are placed and shown.
        /// </summary>
        private void progressFrame_MouseEnter(Object sender, System.Windows.Input.MouseEventArgs e)
        {

            if (timerHide.IsEnabled)
            {
                timerHide.Stop();
            }

            progressFrame.Height = 23;
            myProgress.Height = 23;
            positionMarker.Width = 25;
            showFlags();
        }

        /// <summary>
        /// Collapsing waits 2000 ms; entering again within that time stops the timer in the enter
        /// handler, so the bar stays expanded.
        /// </summary>
        private void progressFrame_MouseLeave(Object sender, System.Windows.Input.MouseEventArgs e)
        {
            timerHide.Start();
            canvGotoTime.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Collapses the bar to 6 pixels, hides all three time labels and the marker (width 0), and
        /// swaps the flags for thin markers. The timer is stopped so it fires once per mouse-leave.
        /// </summary>
        private void timerHide_Tick(Object sender, EventArgs e)
        {
            canvGotoTime.Visibility = Visibility.Hidden;
            canvGotoRedFlag.Visibility = Visibility.Hidden;
            canvGotoGreenFlag.Visibility = Visibility.Hidden;

            progressFrame.Height = 6;
            myProgress.Height = 6;
            positionMarker.Width = 0;
            hideFlags();
            timerHide.Stop();
        }

        /// <summary>
        /// Resets the label, fill and marker after the video is removed; it does not touch flags or
        /// the video position.
        /// </summary>
        public void videoRemoved()
        {
            BottomControls.getInstance().lblProgress.Content = "0:00:00";
            positionMarker.Width = 0;
            myProgress.Width = 0;
        }

        /// <summary>
        /// Capturing the mouse on the pressed element routes later moves and the release to it,
        /// even outside the bar. Playback is paused for the drag, and videoWasPlaying records
        /// whether it had been running.
        /// </summary>
        public void seekbarPreviewMouseDown(Object sender, MouseButtonEventArgs e)
        {
            Mouse.Capture((UIElement)sender);
            if (BottomControls.getInstance().btnPlay_isChecked)
            {
                videoWasPlaying = true;
                BottomControls.getInstance().btnPlay_Uncheck(true);
            }
            else
            {
                videoWasPlaying = false;
            }
        }

        /// <summary>
        /// Chooses what a mouse move does. While the left button is held with the mouse captured
        /// and a video loaded, it drags the selected bookmark's start or end flag, ignores other
        /// flag images, or scrubs the video. Without a capture it only shows the hover time label.
        /// </summary>
        public void seekbarPreviewMouseMove(Object sender, System.Windows.Input.MouseEventArgs e)
        {
            //if mouse capture not null e left button is pressed
            if (Mouse.Captured != null && e.LeftButton == MouseButtonState.Pressed && videoStage.getInstance().videoIsLoaded)
            {
                Bookmark currentBookmark = BottomBookmarks.getInstance().currentBookmark;
                // Only the selected bookmark's two flags can be dragged.
                if (currentBookmark != null && (sender.Equals(currentBookmark.bookmarkStartFlag) || sender.Equals(currentBookmark.bookmarkEndFlag)))
                {
                    if (sender.Equals(currentBookmark.bookmarkStartFlag))
                    {
                        // The mouse x is clamped to the frame, 0 through its width, before it is
                        // turned into a ratio of the duration.
                        double location = Math.Max(0, Math.Min(e.GetPosition(progressFrame).X, progressFrame.Width));
                        double locationRatio = location / progressFrame.Width;

                        canvGotoGreenFlag.Visibility = Visibility.Visible;
                        canvGotoTime.Visibility = Visibility.Hidden;

                        if (videoStage.getInstance().currentVideo.NaturalDuration.HasTimeSpan)
                        {
                            double totalDuration = videoStage.getInstance().currentVideo.NaturalDuration.TimeSpan.TotalMilliseconds;
                            double newTimePosition = locationRatio * totalDuration;
                            // A start must be at least one second before the video's end. With a
                            // 60000 ms video on a 600-pixel frame, any x past 590 is pulled back
                            // to 590, which is 59000 ms.
                            if (newTimePosition > totalDuration - 1000)
                            {
                                location = (totalDuration - 1000) / totalDuration * progressFrame.Width;
                                locationRatio = location / progressFrame.Width;
                            }
                        }

                        // The start flag moves only while it stays left of the end flag.
                        // flagPosition keeps the flag's left edge, or for the right clamp a
                        // centered value, so the mouse-up can turn it back into a time.
                        if (locationRatio < currentBookmark.endRelativeDisplacement)
                        {
                            // Near the left edge the flag stays at 0 and flagPosition is 0, which
                            // the mouse-up turns into x = 11. Near the right edge flagPosition is
                            // width - 13 while the flag is drawn at width - 25.
                            if (location < FLAG_WIDTH / 2)
                            {
                                Canvas.SetLeft(currentBookmark.bookmarkStartFlag, 0);
                                flagPosition = 0;
                            }

                            else if (location > progressFrame.Width - 2 - FLAG_WIDTH / 2)
                            {
                                flagPosition = (int)progressFrame.Width - 2 - FLAG_WIDTH / 2;
                                Canvas.SetLeft(currentBookmark.bookmarkStartFlag, progressFrame.Width - FLAG_WIDTH - 2);
                            }


                            else
                            {
                                flagPosition = (int)location - FLAG_WIDTH / 2;
                                Canvas.SetLeft(currentBookmark.bookmarkStartFlag, flagPosition);
                            }

                            // The green time label is centered on the pointer but clamped so it
                            // never leaves the frame.
                            if (location < canvGotoGreenFlag.Width / 2)
                            {
                                Canvas.SetLeft(canvGotoGreenFlag, 0);
                            }

                            else if (location > progressFrame.Width - canvGotoGreenFlag.Width / 2)
                            {
                                Canvas.SetLeft(canvGotoGreenFlag, progressFrame.Width - canvGotoGreenFlag.Width);
                            }


                            else
                            {
                                Canvas.SetLeft(canvGotoGreenFlag, location - canvGotoGreenFlag.Width / 2);
                            }

                            if (videoStage.getInstance().currentVideo.NaturalDuration.HasTimeSpan)
                            {
                                TimeSpan totalTime = videoStage.getInstance().currentVideo.NaturalDuration.TimeSpan;
                                locationRatio *= totalTime.TotalMilliseconds;
                                // locationRatio is reused here as a time in milliseconds and
                                // formatted as H:MM:SS, like the main progress label.
                                this.lblGotoGreenFlag.Content = ((int)locationRatio / (1000 * 3600)) + ":" + ((int)((locationRatio / (1000 * 60)) % 60)).ToString("D2") + ":" + (((int)locationRatio / 1000) % 60).ToString("D2");
                            }
                        }

                        else
                        {
                            // Dragging past the end flag pins the start flag 2 pixels left of the
                            // end flag's left edge, so the start cannot cross the end.
                            flagPosition = (int)Canvas.GetLeft(currentBookmark.bookmarkEndFlag) - 2;
                            Canvas.SetLeft(currentBookmark.bookmarkStartFlag, flagPosition);

                        }
                    }
                    else if (sender.Equals(currentBookmark.bookmarkEndFlag))
                    {
                        // The end flag follows the same steps as the start flag, mirrored to its
                        // side of the bar.
                        double location = Math.Max(0, Math.Min(e.GetPosition(progressFrame).X, progressFrame.Width));
                        double locationRatio = location / progressFrame.Width;

                        canvGotoRedFlag.Visibility = Visibility.Visible;
                        canvGotoTime.Visibility = Visibility.Hidden;

                        if (videoStage.getInstance().currentVideo.NaturalDuration.HasTimeSpan)
                        {
                            double totalDuration = videoStage.getInstance().currentVideo.NaturalDuration.TimeSpan.TotalMilliseconds;
                            double newTimePosition = locationRatio * totalDuration;
                            // Any point in the last second snaps the end flag to the frame's last
                            // pixel with a ratio of 1, so an end can be dragged all the way to the
                            // video's end.
                            if (newTimePosition > totalDuration - 1000)
                            {
                                location = progressFrame.Width - 1;
                                locationRatio = 1;
                            }
                        }

                        if (locationRatio > currentBookmark.startRelativeDisplacement)
                        {
                            // Near the left edge the end flag sits at 2. Near the right edge
                            // flagPosition is width - 11 while the flag is drawn at width - 23, so
                            // the mouse-up reads x as the full width.
                            if (location < FLAG_WIDTH / 2)
                            {
                                Canvas.SetLeft(currentBookmark.bookmarkEndFlag, 2);
                                flagPosition = 2;
                            }

                            else if (location > progressFrame.Width - FLAG_WIDTH / 2)
                            {
                                flagPosition = (int)progressFrame.Width - FLAG_WIDTH / 2;
                                Canvas.SetLeft(currentBookmark.bookmarkEndFlag, progressFrame.Width - FLAG_WIDTH);
                            }


                            else
                            {
                                flagPosition = (int)location - FLAG_WIDTH / 2;
                                Canvas.SetLeft(currentBookmark.bookmarkEndFlag, flagPosition);
                            }

                            if (location < canvGotoRedFlag.Width / 2)
                            {
                                Canvas.SetLeft(canvGotoRedFlag, 0);
                            }

                            else if (location > progressFrame.Width - canvGotoRedFlag.Width / 2)
                            {
                                Canvas.SetLeft(canvGotoRedFlag, progressFrame.Width - canvGotoRedFlag.Width);
                            }


                            else
                            {
                                Canvas.SetLeft(canvGotoRedFlag, location - canvGotoRedFlag.Width / 2);
                            }

                            if (videoStage.getInstance().currentVideo.NaturalDuration.HasTimeSpan)
                            {
                                TimeSpan totalTime = videoStage.getInstance().currentVideo.NaturalDuration.TimeSpan;
                                locationRatio *= totalTime.TotalMilliseconds;
                                this.lblGotoRedFlag.Content = ((int)locationRatio / (1000 * 3600)) + ":" + ((int)((locationRatio / (1000 * 60)) % 60)).ToString("D2") + ":" + (((int)locationRatio / 1000) % 60).ToString("D2");
                            }
                        }

                        else
                        {
                            // Dragging left of the start flag pins the end flag 2 pixels right of
                            // the start flag's left edge.
                            flagPosition = (int)Canvas.GetLeft(currentBookmark.bookmarkStartFlag) + 2;
                            Canvas.SetLeft(currentBookmark.bookmarkEndFlag, flagPosition);
                        }
                    }
                }

                else if ((sender != null && Mouse.Captured != null && Mouse.Captured.Equals(sender) && sender.GetType().ToString().CompareTo("System.Windows.Controls.Image") == 0))
                {
                    //flags of other bookmarks are not dragged
                }

                else
                {
                    //shows goto time label
                    canvGotoTime.Visibility = Visibility.Visible;

                    // Scrubbing: the label and marker follow the pointer and the fill grows to it,
                    // while the video is moved to the pointer's time at most once per recent-seek
                    // period.
                    if (videoStage.getInstance().currentVideo.NaturalDuration.HasTimeSpan)
                    {

                        // The position is kept at least one second before the end, so a scrub to
                        // the far right lands 1000 ms short of the duration.
                        double location = Math.Max(0, Math.Min(e.GetPosition(progressFrame).X, progressFrame.Width));
                        TimeSpan totalTime = videoStage.getInstance().currentVideo.NaturalDuration.TimeSpan;

                        double locationInvert = location / progressFrame.Width;
                        locationInvert *= totalTime.TotalMilliseconds;

                        //keeps the time at least 1s before the end of the video
                        if (locationInvert > videoStage.getInstance().currentVideo.NaturalDuration.TimeSpan.TotalMilliseconds - 1000) locationInvert = videoStage.getInstance().currentVideo.NaturalDuration.TimeSpan.TotalMilliseconds - 1000;


                        // The first move seeks and starts the 500 ms timer; moves during that time
                        // update only the label and marker, and the final position is applied on
                        // mouse-up.
                        if (!recentSeek)
                        {
                            videoStage.getInstance().currentVideo.Position = new TimeSpan((long)locationInvert * TimeSpan.TicksPerMillisecond);
                            recentSeek = true;
                            timerRecentSeek.Start();
                        }

                        // The label shows the capped time, so it matches the position actually
                        // sent to the video.
                        this.lblGotoTime.Content = ((int)locationInvert / (1000 * 3600)) + ":" + ((int)((locationInvert / (1000 * 60)) % 60)).ToString("D2") + ":" + (((int)locationInvert / 1000) % 60).ToString("D2");

                        if (location < canvGotoTime.Width / 2)
                        {
                            Canvas.SetLeft(canvGotoTime, 0);
                        }

                        else if (location > progressFrame.Width - canvGotoTime.Width / 2)
                        {
                            Canvas.SetLeft(canvGotoTime, progressFrame.Width - canvGotoTime.Width);
                        }


                        else
                        {
                            Canvas.SetLeft(canvGotoTime, location - canvGotoTime.Width / 2);
                        }

                        // The marker is centered on the pointer using its current width, which is
                        // 25 when expanded, and clamped at both edges.
                        if (location < positionMarker.Width / 2)
                        {
                            Canvas.SetLeft(positionMarker, 0);
                        }

                        else if (location > progressFrame.Width - positionMarker.Width / 2)
                        {
                            Canvas.SetLeft(positionMarker, progressFrame.Width - positionMarker.Width);
                        }


                        else
                        {
                            Canvas.SetLeft(positionMarker, location - positionMarker.Width / 2);
                        }

                        // The fill follows the raw pointer x, not the capped time, so in the last
                        // second it can run ahead of the seek position.
                        myProgress.Width = location;

                    }
                }

            }

            else if (videoStage.getInstance().videoIsLoaded)
            {
                //shows goto time label
                canvGotoTime.Visibility = Visibility.Visible;

                if (videoStage.getInstance().currentVideo.NaturalDuration.HasTimeSpan)
                {

                    // Hover preview only: it shows the time under the pointer without seeking, and
                    // without the one-second cap used when scrubbing.
                    double location = Math.Max(0, Math.Min(e.GetPosition(progressFrame).X, progressFrame.Width));
                    TimeSpan totalTime = videoStage.getInstance().currentVideo.NaturalDuration.TimeSpan;

                    double locationInvert = location / progressFrame.Width;
                    locationInvert *= totalTime.TotalMilliseconds;

                    this.lblGotoTime.Content = ((int)locationInvert / (1000 * 3600)) + ":" + ((int)((locationInvert / (1000 * 60)) % 60)).ToString("D2") + ":" + (((int)locationInvert / 1000) % 60).ToString("D2");

                    if (location < canvGotoTime.Width / 2)
                    {
                        Canvas.SetLeft(canvGotoTime, 0);
                    }

                    else if (location > progressFrame.Width - canvGotoTime.Width / 2)
                    {
                        Canvas.SetLeft(canvGotoTime, progressFrame.Width - canvGotoTime.Width);
                    }


                    else
                    {
                        Canvas.SetLeft(canvGotoTime, location - canvGotoTime.Width / 2);
                    }

                }
            }
        }

        /// <summary>
        /// Static so it can be wired in the constructor; it reaches the control through getInstance
        /// and skips the reset when none exists.
        /// </summary>
        private static void timerRecentSeek_Tick(object sender, EventArgs e)
        {

            if (SeekBar.getInstance() != null)
            {
                SeekBar.getInstance().recentSeek = false;
            }

            //stops timer
            ((DispatcherTimer)sender).Stop();
        }

        /// <summary>
        /// Commits whatever the press and drag did. A dropped start flag sets the start time and
        /// re-sorts the list, a dropped end flag sets the end time and seeks there, a click on
        /// another flag selects that bookmark, and a plain click or scrub seeks and selects a
        /// bookmark from the new position. The capture is always released at the end.
        /// </summary>
        public void progress_MouseUp(Object sender, MouseButtonEventArgs e)
        {
            inkList.getInstance().clearVisibleProperty();

            // The red-flag latch is cleared so the next pass over a bookmark end can pause again;
            // the end-flag branch sets it back.
            redFlagPause = false;

            Bookmark currentBookmark = BottomBookmarks.getInstance().currentBookmark;
            double location = Math.Max(0, Math.Min(e.GetPosition(progressFrame).X, progressFrame.Width));
            // Ink is removed only when a press on this bar captured the mouse; a release without
            // capture only releases capture and marks the event handled.
            if (Mouse.Captured != null)
            {
                inkList.getInstance().RemoveAllInkFromCanvas();
                // The start time is taken from the flag's final spot, not from where the mouse was
                // released.
                if (currentBookmark != null && currentBookmark.bookmarkStartFlag != null && Mouse.Captured.Equals(currentBookmark.bookmarkStartFlag))
                {
                    if (!(flagPosition == -1))
                    {
                        // flagPosition + 11 turns the flag's left edge back into its center: a
                        // flag left at 389 gives x = 400. The sentinel is reset to -1 so a later
                        // release does not reuse it.
                        location = flagPosition + FLAG_WIDTH / 2;
                        flagPosition = -1;
                    }

                    //updates startpoint according to seekbar flag
                    if (videoStage.getInstance().currentVideo.NaturalDuration.HasTimeSpan)
                    {
                        double duration = videoStage.getInstance().currentVideo.NaturalDuration.TimeSpan.TotalMilliseconds;
                        double timeRate = location / progressFrame.Width * duration;
                        // As when dragging, the start time stays one second before the end: in a
                        // 60000 ms video any later drop becomes 59000 ms.
                        if (timeRate > videoStage.getInstance().currentVideo.NaturalDuration.TimeSpan.TotalMilliseconds - 1000)
                        {
                            timeRate = duration - 1000;
                        }
                        // The displacement is set from the uncapped x, while the time is capped,
                        // so the two can differ inside the last second.
                        currentBookmark.startRelativeDisplacement = location / progressFrame.Width;
                        currentBookmark.startTime = timeRate;
                    }


                    List<Bookmark> bookmarkList = ((videoThumbnail)ProjectLibrary.getInstance().stkpanelProjectLibrary.Children[ProjectLibrary.getInstance().currentVideoID]).videoBookmarkList;

                    int oldIndex = bookmarkList.IndexOf(currentBookmark);

                    // Changing a start time can change the bookmark's place under Bookmark's own
                    // comparison. Its index is read before and after the sort, so the sidebar
                    // playlist can move its references from the old index to the new one before
                    // the playlist is refreshed.
                    bookmarkList.Sort();

                    if (oldIndex != bookmarkList.IndexOf(currentBookmark))
                    {
                        SidebarPlaylist.getInstance().UpdateBookmarkAfterSort(oldIndex, bookmarkList.IndexOf(currentBookmark), ProjectLibrary.getInstance().currentVideoID);
                        SidebarPlaylist.getInstance().updatePlaylist();
                    }

                    //Shows different flags
                    BottomBookmarks.getInstance().changeToBookmark(bookmarkList.IndexOf(currentBookmark), true, BottomControls.getInstance().btnPlay_isChecked, MainWindow.showChapterTitleOSD, false);

                    // The bookmark is reselected at its new index with the current play state, so
                    // the flags and panels reflect the edit, and then the green drag label is
                    // hidden.
                    canvGotoGreenFlag.Visibility = Visibility.Hidden;
                }

                else if (currentBookmark != null && currentBookmark.bookmarkEndFlag != null && Mouse.Captured.Equals(currentBookmark.bookmarkEndFlag))
                {
                    // flagPosition turns the end flag back into an x position in the same way as
                    // for the start flag.
                    if (!(flagPosition == -1))
                    {
                        location = flagPosition + FLAG_WIDTH / 2;
                        flagPosition = -1;
                    }

                    bool maxBoundUsingShowFlags = false;

                    //updates endpoint according to seekbar flag
                    if (videoStage.getInstance().currentVideo.NaturalDuration.HasTimeSpan)
                    {
                        double duration = videoStage.getInstance().currentVideo.NaturalDuration.TimeSpan.TotalMilliseconds;
                        double timeRate = location / progressFrame.Width * duration;
                        // Dropping in the last second sets the end to the full duration.
                        // maxBoundUsingShowFlags then makes the seek land 1000 ms before it, so
                        // the video is not positioned at its very end.
                        if (timeRate > videoStage.getInstance().currentVideo.NaturalDuration.TimeSpan.TotalMilliseconds - 1000)
                        {
                            timeRate = duration;
                            maxBoundUsingShowFlags = true;
                        }
                        currentBookmark.endRelativeDisplacement = location / progressFrame.Width;
                        currentBookmark.endTime = timeRate;
                    }

                    // The video is moved to the new end, or one second before it, so the frame at
                    // the bookmark's end can be seen.
                    if (maxBoundUsingShowFlags)
                    {
                        //moves video to 1s before the end of the bookmark
                        videoStage.getInstance().setMediaPosition(TimeSpan.FromMilliseconds(currentBookmark.endTime - 1000));
                    }
                    else
                    {
                        //moves video to the end of the bookmark
                        videoStage.getInstance().setMediaPosition(TimeSpan.FromMilliseconds(currentBookmark.endTime));
                    }

                    List<Bookmark> bookmarkList = ((videoThumbnail)ProjectLibrary.getInstance().stkpanelProjectLibrary.Children[ProjectLibrary.getInstance().currentVideoID]).videoBookmarkList;

                    // The bar is redrawn at the end time itself, even when the video was
                    // positioned one second earlier.
                    updateVideoSeekbar(currentBookmark.endTime);

                    canvGotoRedFlag.Visibility = Visibility.Hidden;
                    // Set after seeking to the bookmark's end so the tick's 0 to 200 ms check does
                    // not pause right away; the next mouse-up clears it.
                    redFlagPause = true;
                }

                else if (sender != null && Mouse.Captured.Equals(sender) && sender.GetType().ToString().CompareTo("System.Windows.Controls.Image") == 0)
                {
                    // A click on an image that is not one of the selected bookmark's flags is
                    // matched against each bookmark's start flag. The first match is selected, and
                    // the play state from before the press is passed on.
                    List<Bookmark> bookmarkList = ((videoThumbnail)ProjectLibrary.getInstance().stkpanelProjectLibrary.Children[ProjectLibrary.getInstance().currentVideoID]).videoBookmarkList;
                    {

                        for (var f = 0; f < bookmarkList.Count; f++)
                        {
                            if (bookmarkList.ElementAt(f).bookmarkStartFlag.Equals(sender))
                            {
                                BottomBookmarks.getInstance().changeToBookmark(f, true, videoWasPlaying, MainWindow.showChapterTitleOSD, false);
                                break;
                            }
                        }
                    }
                }

                else if (videoStage.getInstance().videoIsLoaded)
                {
                    // A plain click or scrub on the bar: it computes the time under the pointer,
                    // keeps it one second before the end of the shorter media, seeks, rebuilds the
                    // ink index for that time, and selects a bookmark.
                    BottomBookmarks.getInstance().cancelShowInfo();
                    if (videoStage.getInstance().currentVideo.NaturalDuration.HasTimeSpan)
                    {
                        bool maxBound = false;
                        double maxBoundThreshold = -1;

                        // The time is the click ratio times the video duration; the one-second cap
                        // applied during scrubbing is applied again below.
                        TimeSpan pos = TimeSpan.FromMilliseconds(location / progressFrame.Width * videoStage.getInstance().currentVideo.NaturalDuration.TimeSpan.TotalMilliseconds);
                        if (videoStage.getInstance().currentAudio.NaturalDuration.HasTimeSpan)
                        {
                            // A separate audio track with a known duration can set the limit.
                            // Reaching its last second marks the limit at the audio duration.
                            if (pos.TotalMilliseconds >= videoStage.getInstance().currentAudio.NaturalDuration.TimeSpan.TotalMilliseconds - 1000)
                            {
                                maxBound = true;
                                maxBoundThreshold = videoStage.getInstance().currentAudio.NaturalDuration.TimeSpan.TotalMilliseconds;
                            }
                        }

                        if (videoStage.getInstance().currentVideo.NaturalDuration.HasTimeSpan)
                        {
                            // The video's own last second also marks the limit. With an audio file
                            // the video duration is used only when it is shorter than the audio,
                            // so the limit ends up at the shorter of the two; without one the
                            // video duration is used.
                            if (pos.TotalMilliseconds >= videoStage.getInstance().currentVideo.NaturalDuration.TimeSpan.TotalMilliseconds - 1000)
                            {
                                maxBound = true;
                                if (videoStage.getInstance().mediaHasAudioFile && videoStage.getInstance().currentAudio.NaturalDuration.HasTimeSpan)
                                {
                                    if (videoStage.getInstance().currentVideo.NaturalDuration.TimeSpan.TotalMilliseconds < videoStage.getInstance().currentAudio.NaturalDuration.TimeSpan.TotalMilliseconds)
                                    {
                                        maxBoundThreshold = videoStage.getInstance().currentVideo.NaturalDuration.TimeSpan.TotalMilliseconds;
                                    }
                                }
                                else
                                {
                                    maxBoundThreshold = videoStage.getInstance().currentVideo.NaturalDuration.TimeSpan.TotalMilliseconds;
                                }

                            }
                        }


                        // The position becomes limit - 1000. For example, with video 60000, audio
                        // 55000 and a click at 59500, the audio check sets the limit to 55000, the
                        // video is not shorter so it stays, and the seek goes to 54000.
                        if (maxBound)
                        {
                            pos = TimeSpan.FromMilliseconds(maxBoundThreshold - 1000);
                        }

                        updateVideoSeekbar(pos.TotalMilliseconds);
                        videoStage.getInstance().setMediaPosition(pos);
                        inkList.getInstance().ResetInkListState();

                        // Ink is reset and then reindexed with the new position in ticks, since
                        // the seek may have jumped forward or back past ink entries.
                        inkList.getInstance().RecalculateIndexes(pos.Ticks);

                        //Update timer
                        BottomControls.getInstance().lblProgress.Content = ((int)(pos.TotalMilliseconds) / (1000 * 3600)) + ":" + ((int)((pos.TotalMilliseconds / (1000 * 60)) % 60)).ToString("D2") + ":" + (((int)pos.TotalMilliseconds / 1000) % 60).ToString("D2");

                        //Updates bookmark
                        if (ProjectLibrary.getInstance().currentVideoID > -1 && ProjectLibrary.getInstance().currentVideoID < ProjectLibrary.getInstance().stkpanelProjectLibrary.Children.Count)
                        {
                            // Both scans run from the last bookmark down. The first finds the
                            // highest index that starts before the position; the second finds the
                            // highest index that contains it, or -1.
                            Bookmark selectedBookmark = BottomBookmarks.getInstance().currentBookmark;
                            List<Bookmark> bookmarkList = ((videoThumbnail)ProjectLibrary.getInstance().stkpanelProjectLibrary.Children[ProjectLibrary.getInstance().currentVideoID]).videoBookmarkList;


                            int indexEnteredBookmarkEnd = -1;
                            int indexEnteredBookmarkWithBounds = -1;

                            for (indexEnteredBookmarkEnd = bookmarkList.Count - 1; indexEnteredBookmarkEnd > -1; indexEnteredBookmarkEnd--)
                            {
                                Bookmark b = bookmarkList.ElementAt(indexEnteredBookmarkEnd);

                                if (b.startTime < pos.TotalMilliseconds)
                                {
                                    indexEnteredBookmarkWithBounds = indexEnteredBookmarkEnd;
                                    break;
                                }
                            }

                            for (indexEnteredBookmarkEnd = bookmarkList.Count - 1; indexEnteredBookmarkEnd > -1; indexEnteredBookmarkEnd--)
                            {
                                Bookmark b = bookmarkList.ElementAt(indexEnteredBookmarkEnd);

                                if (b.startTime < pos.TotalMilliseconds && b.endTime > pos.TotalMilliseconds)
                                {
                                    break;
                                }
                            }

                            // A bookmark that contains the position also starts before it, so when
                            // both are found the smaller index is the containing one. For example,
                            // with [0: 1000-5000, 1: 8000-9000], 8500 selects 1 and 6000 selects
                            // 0.
                            if (indexEnteredBookmarkEnd != -1 && indexEnteredBookmarkWithBounds != -1)
                            {
                                BottomBookmarks.getInstance().changeToBookmark(Math.Min(indexEnteredBookmarkWithBounds, indexEnteredBookmarkEnd), false, false, false, false);
                            }
                            else if (!(indexEnteredBookmarkWithBounds == -1))
                            {
                                BottomBookmarks.getInstance().changeToBookmark(indexEnteredBookmarkWithBounds, false, false, false, false);
                            }
                            else if (!(indexEnteredBookmarkEnd == -1))
                            {
                                BottomBookmarks.getInstance().changeToBookmark(indexEnteredBookmarkEnd, false, false, false, false);
                            }

                            else if (selectedBookmark != null && indexEnteredBookmarkEnd == -1 && indexEnteredBookmarkWithBounds == -1)
                            {
                                // A position before every bookmark start clears the selection, and
                                // only when a bookmark was selected.
                                BottomBookmarks.getInstance().changeToBookmark(-1, false, false, false, false);
                            }

                            // Playback resumes only here, after a scrub with a valid current
                            // video; the other branches leave the video paused.
                            if (videoWasPlaying)
                            {
                                BottomControls.getInstance().btnPlay_Check();
                            }
                        }
                    }
                }

                // The scrub label is hidden for every captured release, whichever branch ran.
                canvGotoTime.Visibility = Visibility.Hidden;
            }
            // Releasing the capture ends the drag started in seekbarPreviewMouseDown, and marking
            // the event handled stops it from routing further.
            Mouse.Capture(null);
            e.Handled = true;
        }
    }
}
