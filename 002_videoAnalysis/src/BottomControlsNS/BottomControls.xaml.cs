using BottomBookmarksNS;
using SeekBarNS;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Media.Imaging;
using TopToolbarNS;
using videoAnalysis;
using videoStageNS;

namespace BottomControlsNS
{
    public partial class BottomControls : UserControl
    {
        /// <summary>
        /// Set by each constructor call, so getInstance returns the most recently built control and
        /// null before any is built.
        /// </summary>
        static BottomControls singletonInstance = null; // Holds the singleton instance

        public delegate void timerOSDdelegate();

        /// <summary>
        /// Set by every playback-rate selection change and never cleared in this class.
        /// </summary>
        public bool speedChanged = false;
       
        // Contains the video speed values
        private List<double> videoSpeedValues = new List<double>(8);
        // Timer to hide the OSD of Bottom Controls.
        private System.Timers.Timer timerOSD = new System.Timers.Timer();

        // Glow effect for buttons under the mouse pointer
        private DropShadowEffect og = new DropShadowEffect();

        /// <summary>
        /// Holds the current selected video speed values index
        ///  0 = Paused
        ///  1 = 1/8 x
        ///  2 = 1/4 x
        ///  3 = 1/2 x
        ///  4 = 3/4 x
        ///  5 = 1 x
        ///  6 = 1.5 x
        ///  7 = 2 x
        /// </summary>
        public int videoSpeedIndex = 5;

        /// <summary>
        /// Tracks play/pause for btnPlay_MouseDown; btnPlay_Check sets it and btnPlay_Uncheck
        /// clears it.
        /// </summary>
        public bool btnPlay_isChecked = false;

        public BottomControls()
        {
            // Timer to hide the Playrate status OSD
            timerOSD.Elapsed += new System.Timers.ElapsedEventHandler(timerOSD_Elapsed);

            // Creates video speed values
            videoSpeedValues.Add(0);        // Paused
            // Entry order must match videoSpeedIndex: index 0 is pause and indices 1 to 7 map to
            // combo box entries 0 to 6, so combo index = speed index - 1 (e.g. combo 4 "1.0X" is
            // speed index 5, rate 1).
            videoSpeedValues.Add(0.125);    // 1/8
            videoSpeedValues.Add(0.25);     // 1/4
            videoSpeedValues.Add(0.5);      // 1/2
            videoSpeedValues.Add(0.75);     // 3/4
            videoSpeedValues.Add(1);        // 1
            videoSpeedValues.Add(1.5);      // 1.5
            videoSpeedValues.Add(2);        // 2

            // The speed table is filled before InitializeComponent, so it is already complete if
            // the combo box's initial SelectedIndex raises cbbPlayrate_SelectionChanged during
            // XAML loading.
            InitializeComponent();

            // Register this instance as the singleton
            singletonInstance = this;
            
            // Zero depth spreads the shadow evenly as a glow; RGB 156,188,3 is the same colour as
            // the volume bar fill #9CBC03.
            og.ShadowDepth = 0;
            og.Color = Color.FromRgb(156, 188, 3);
            og.BlurRadius = 10;

            // Set TooTips
            btnRewind.ToolTip = MultiLanguage.getInstance().getText((int)MultiLanguage.textID.BottomControls_btnRewind);
            // Tooltips come from the language table once, at construction time.
            btnSlower.ToolTip = MultiLanguage.getInstance().getText((int)MultiLanguage.textID.BottomControls_btnSlower);
            btnPlay.ToolTip = MultiLanguage.getInstance().getText((int)MultiLanguage.textID.BottomControls_btnPlay);
            btnFaster.ToolTip = MultiLanguage.getInstance().getText((int)MultiLanguage.textID.BottomControls_btnFaster);
            btnVolume.ToolTip = MultiLanguage.getInstance().getText((int)MultiLanguage.textID.BottomControls_btnVolume);
        }

        /// <summary>
        /// Returns the existing BottomControls instance
        /// </summary>
        public static BottomControls getInstance()
        {
            // Return the BottomControls instance
            return singletonInstance;
        }

        /// <summary>
        /// Will be called by the VideoStage when a video is loaded and ready to play
        /// </summary>
        public void mediaOpened()
        {
            // Enable play button after opening video
            btnPlay.IsEnabled = true;
            // Slower and faster stay disabled here; only changeSpeedRatio enables them.
            btnPlay.Opacity = 1;

            // Enable rewind button after opening video
            btnRewind.IsEnabled = true;
            btnRewind.Opacity = 1;

            // Enable loudspeaker button after opening video
            btnVolume.IsEnabled = true;
        }

        /// <summary>
        /// videoID is used as a child index into the project library panel, so an index outside its
        /// children throws, and a child that is not a videoThumbnail fails the cast.
        /// </summary>
        public void loadVideoInfo(int videoID)
        {
            // Refresh bookmarks after video was opened
            BottomBookmarks.getInstance().updateBookmarks();

            // Update meta data of current opened video
            TopToolbar.getInstance().txtVideoTitle.Text = ((videoThumbnailNS.videoThumbnail)projectLibraryNS.ProjectLibrary.getInstance().stkpanelProjectLibrary.Children[videoID]).videoName.ToUpper();
        }

        /// <summary>
        /// Returns the current video speed value
        /// </summary>
        public double getVideoSpeed()
        {
            // Throws for an index outside 0 to 7, the size of the speed table.
            return videoSpeedValues[videoSpeedIndex];
        }

        /// <summary>
        /// Starts video playback with current video speed
        /// </summary>
        public void play()
        {
            // Applies the rate selected in the combo box, not videoSpeedIndex, which pausing
            // leaves at 0.
            btnPlay_Check();
        }
        /// <summary>
        /// Use to stop the playing of the actual video
        /// </summary>
        public void pause(bool sleep)
        {    
            // Pausing always ends with videoSpeedIndex at 0 and the slower and faster buttons
            // disabled.
            btnPlay_Uncheck(sleep);
        }
        public void pause()
        {
            // The parameterless overload passes true.
            btnPlay_Uncheck(true);
        }

        /// <summary>
        /// Call this method if the video playback needs to stop: changing bookmarks or deletion of videos
        /// </summary>
        public void stop(Boolean changeVideo)
        {
            // Video has stopped, sound can be turned off for smooth jumps.
            SeekBar.getInstance().videoWasPlaying = false;

            // Makes sure the player exists and is in a state capable of pausing.
            videoStage video = videoStage.getInstance();
            // Without a current video, the speed reset, ink removal, seek and pause are skipped,
            // but bookmarks and the seek bar are still reset.
            if (video.currentVideo != null)
            {
                // Make sure the video is not in 1/8 speed for smooth jumps to bookmarks
                if (video.currentVideo.SpeedRatio != 1)
                {
                    // Returns to normal speed and blocks the UI thread for 500 ms before the seek,
                    // so the jump is not made at a slowed rate.
                    video.currentVideo.SpeedRatio = 1;
                    System.Threading.Thread.Sleep(500);
                }

                // Delete all ink
                inkList.getInstance().RemoveAllInkFromCanvas();
                
                // Set video time to start position
                video.setMediaPosition(TimeSpan.Zero);

                // Pauses after the seek to zero, so the stopped video shows its first frame.
                pause();
            }

            // Reset bookmarks
            BottomBookmarks.getInstance().changeToBookmark(-2, false, false, false, false);

            // Update the SeekBar
            SeekBar.getInstance().updateVideoSeekbar(0);
        }

        /// <summary>
        /// Also raised when the slower and faster buttons set SelectedIndex; selecting the entry
        /// that is already selected raises nothing.
        /// </summary>
        private void cbbPlayrate_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Set on every selection change and never reset here.
            speedChanged = true;

            // Pauses first and blocks the UI thread for 500 ms before the new rate is applied.
            changeSpeedRatio(0);
            System.Threading.Thread.Sleep(500);            

            // If stopped, btnPlay_Check applies the combo rate and starts playback; if already
            // playing, only the rate changes.
            if (!btnPlay_isChecked)
            {
                btnPlay_Check();
            }
            else
            {
                // Combo index + 1 gives the speed index, e.g. combo 6 "2.0X" becomes index 7, rate
                // 2.
                changeSpeedRatio(cbbPlayrate.SelectedIndex + 1);
            }


            // Playback resumes after any selection change, even when it was paused before.
            videoStage.getInstance().MediaPlay();
        }


        /// <summary>
        /// Changes the current video playback speed
        /// </summary>
        public void changeSpeedRatio(int index)
        {
            // Set new speed index
            videoSpeedIndex = index;

            // Pause
            if (videoSpeedIndex == 0)
            {
                // Index 0 pauses the media and leaves SpeedRatio unchanged.
                if (videoStage.getInstance() != null)
                {
                    videoStage.getInstance().MediaPause();
                }
            }
            // 0 – 3/4
            else if (videoSpeedIndex < 5)
            {
                // Indices 1 to 4 set rates 0.125 to 0.75; only the stage instance is null-checked,
                // not currentVideo.
                if (videoStage.getInstance() != null)
                {
                    videoStage.getInstance().currentVideo.SpeedRatio = getVideoSpeed();
                }
            }
            // 1 
            else if (videoSpeedIndex == 5)
            {
                if (videoStage.getInstance() != null)
                {
                    videoStage.getInstance().currentVideo.SpeedRatio = getVideoSpeed();
                }
            }
            // 1 – more
            else if (videoSpeedIndex > 5)
            {
                // Rates above normal wait 100 ms on the UI thread before being applied.
                System.Threading.Thread.Sleep(100);

                if (videoStage.getInstance() != null)
                {
                    videoStage.getInstance().currentVideo.SpeedRatio = getVideoSpeed();
                }
            }

            // Both buttons are enabled first and only the end of the range disables one, so in the
            // middle of the range both stay usable.
            btnSlower.IsEnabled = true;
            btnSlower.Opacity = 1;

            btnFaster.IsEnabled = true;
            btnFaster.Opacity = 1;

            // Prevent too low speed
            if (videoSpeedIndex == 1)
            {
                // Index 1, the slowest rate, has no slower step, so the button is reset to its
                // released image and greyed out.
                btnSlower.Source = new BitmapImage(new Uri("pack://application:,,,/VideoAnalysis;component/res/btnSlow_released.png"));
                btnSlower.IsEnabled = false;
                btnSlower.Opacity = 0.3;
            }
            // Prevent too fast speed
            if (videoSpeedIndex == 7)
            {
                // Index 7, the fastest rate, has no faster step, so the button is reset to its
                // released image and greyed out.
                btnFaster.Source = new BitmapImage(new Uri("pack://application:,,,/VideoAnalysis;component/res/btnFast_released.png"));
                btnFaster.IsEnabled = false;
                btnFaster.Opacity = 0.3;
            }

            // Every rate change, including pause, refreshes the on-video rate label.
            updatePlaySpeedInfo();
        }


        /// <summary>
        /// Does nothing before the video stage exists.
        /// </summary>
        public void updatePlaySpeedInfo()
        {
            if (videoStage.getInstance() != null)
            {
                String playSpeed = "";

                // Hide
                videoStage.getInstance().cvPlayrateOSD.Visibility = Visibility.Hidden;

                // Reset the hide timer
                timerOSD.Interval = 3000;
                // Stopping before a possible restart makes each update begin a fresh 3 second
                // countdown instead of continuing an earlier one.
                timerOSD.Stop();

                // Only pause and 1.0X start the hide timer; any other rate keeps its label shown
                // until the next update.
                switch (videoSpeedIndex)
                {
                    case 0:
                        // Only the pause text is translated; rate labels are fixed strings.
                        playSpeed = MultiLanguage.getInstance().getText((int)MultiLanguage.textID.VideoStage_PLAYBACK_PAUSED); // "Playback paused"
                        timerOSD.Start(); break;
                    case 1:
                        playSpeed = "1/8X"; break;
                    case 2:
                        playSpeed = "1/4X"; break;
                    case 3:
                        playSpeed = "1/2X"; break;
                    case 4:
                        playSpeed = "3/4X"; break;
                    case 5:
                        playSpeed = "1.0X"; timerOSD.Start(); break;
                    case 6:
                        playSpeed = "1.5X"; break;
                    case 7:
                        playSpeed = "2.0X"; break;
                    // Indices 8 and 9 have labels, but getVideoSpeed only accepts indices 0 to 7.
                    case 8:
                        playSpeed = "3.0X"; break;
                    case 9:
                        playSpeed = "4.0X"; break;
                }

                // Show
                videoStage.getInstance().cvPlayrateOSD.Visibility = Visibility.Visible;

                // Update playback rate
                videoStage.getInstance().lblPlayrate.Content = playSpeed;

                // Update label size
                FormattedText formattedText = new FormattedText(
                    videoStage.getInstance().lblPlayrate.Content.ToString(),
                    System.Globalization.CultureInfo.CurrentCulture,
                    FlowDirection.LeftToRight,
                    new Typeface(TopToolbar.getInstance().txtVideoTitle.FontFamily,
                        videoStage.getInstance().lblPlayrate.FontStyle,
                        videoStage.getInstance().lblPlayrate.FontWeight,
                        videoStage.getInstance().lblPlayrate.FontStretch),
                    20,
                    Brushes.White);

                // Measured at 20 px in the title's font plus 10 px of padding, with a 50 px
                // minimum: 30 px of text gives 50, and 80 px of text gives 90.
                videoStage.getInstance().cvPlayrateOSD.Width = Math.Max(50, formattedText.WidthIncludingTrailingWhitespace + 10);
                // The background rectangle and the label follow the canvas width, so all three
                // stay aligned.
                videoStage.getInstance().rectPlayrateOSD.Width = videoStage.getInstance().cvPlayrateOSD.Width;
                videoStage.getInstance().lblPlayrate.Width = videoStage.getInstance().cvPlayrateOSD.Width;
            }
        }

        /// <summary>
        /// Hides the Playrate OSD after being shown temporarily
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void timerOSD_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // System.Timers.Timer raises Elapsed on a thread-pool thread, so hiding the label has
            // to be dispatched to the UI thread.
            Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new timerOSDdelegate(videoStage.getInstance().cvPlayrateOSDHide));
            
            // Stopping makes the timer fire once per start instead of every 3 seconds.
            if (timerOSD.Enabled)
            {
                timerOSD.Stop();
            }
        }



        private void btnVolume_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Without an audio track, clicking does nothing.
            if (videoStage.getInstance().doesMediaHaveAudioTrack())
            {
                // If video has sound "track" activated
                if (videoStage.getInstance().isMediaMuted())
                {
                    // Disable muted mode
                    videoStage.getInstance().setMediaMuted(false);

                    // change bar to old volume                    
                    videoVolume.Height = videoStage.getInstance().getMediaVolume() * 100;

                    // Show unmuted "speaker" image
                    if (volumePanel.Visibility == Visibility.Visible)
                    {
                        // Panel-mode active
                        imgVolumeSpeakerDown.Visibility = Visibility.Visible;
                        // The "down" images show while the pop-up panel is open and the plain
                        // images show otherwise, matching the hover handlers.
                        imgVolumeSpeakerMutedDown.Visibility = Visibility.Hidden;
                    }
                    else
                    {
                        // Normal-mode
                        imgVolumeSpeaker.Visibility = Visibility.Visible;
                        imgVolumeSpeakerMuted.Visibility = Visibility.Hidden;
                    }
                }
                else
                {
                    // Enable muted mode
                    videoStage.getInstance().setMediaMuted(true);

                    // change bar to none
                    videoVolume.Height = 0;

                    // Show "speaker is muted" image
                    if (volumePanel.Visibility == Visibility.Visible)
                    {
                        // Panel-mode active
                        imgVolumeSpeakerDown.Visibility = Visibility.Hidden;
                        // The bar drops to zero while muted; the stored volume is kept and
                        // restored on unmute.
                        imgVolumeSpeakerMutedDown.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        // Normal-mode
                        imgVolumeSpeaker.Visibility = Visibility.Hidden;
                        imgVolumeSpeakerMuted.Visibility = Visibility.Visible;
                    }
                }
            }
        }

        /// <summary>
        /// Shared by the panel, button, frame and bar, so moving between them hides the pop-up on
        /// leave and shows it again on the next enter.
        /// </summary>
        private void volume_MouseEnter(object sender, MouseEventArgs e)
        {
            // Media without audio never shows the slider or the "down" speaker images.
            if (videoStage.getInstance().doesMediaHaveAudioTrack())
            {
                volumePanel.Visibility = Visibility.Visible;
                volumeFrame.Visibility = Visibility.Visible;
                videoVolume.Visibility = Visibility.Visible;

                if (videoStage.getInstance().isMediaMuted())
                {
                    // "Speaker is muted" image
                    imgVolumeSpeakerMuted.Visibility = Visibility.Hidden;
                    imgVolumeSpeakerMutedDown.Visibility = Visibility.Visible;
                }
                else
                {
                    // "Speaker is unmuted" image
                    imgVolumeSpeaker.Visibility = Visibility.Hidden;
                    imgVolumeSpeakerDown.Visibility = Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// Hides without checking for audio, so leaving is also safe for media with no audio track.
        /// </summary>
        private void volume_MouseLeave(object sender, MouseEventArgs e)
        {
            volumePanel.Visibility = Visibility.Hidden;
            volumeFrame.Visibility = Visibility.Hidden;
            videoVolume.Visibility = Visibility.Hidden;

            if (videoStage.getInstance().isMediaMuted())
            {
                // "Speaker is muted" image
                imgVolumeSpeakerMuted.Visibility = Visibility.Visible;
                imgVolumeSpeakerMutedDown.Visibility = Visibility.Hidden;
            }
            else
            {
                // "Speaker is unmuted" image
                imgVolumeSpeaker.Visibility = Visibility.Visible;
                imgVolumeSpeakerDown.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Y is measured from the top of the 100 px frame, and the bar grows upward from its bottom
        /// edge.
        /// </summary>
        private void volume_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Clicks on the green bar are also measured relative to the frame, so both give the
            // same scale.
            Point point_collision_VideoVolume = e.GetPosition(volumeFrame);

            // Limit height values of volume bar
            if (point_collision_VideoVolume.Y > 99)
            {
                // Clamping Y at 99 makes the lowest point give height 0 and volume 0; Y = 0 gives
                // height 99 and volume 0.99.
                point_collision_VideoVolume.Y = 99;
            }

            // Change bar size
            videoVolume.Height = (int)(100 - point_collision_VideoVolume.Y) - 1; // -1 = Pixel correction

            // Change volume
            videoStage.getInstance().setMediaVolume(((100 - point_collision_VideoVolume.Y - 1) / 100)); // -1 = Pixel correction

            // If speaker is muted, unmute it
            if (videoStage.getInstance().isMediaMuted())
            {
                // Disable muted mode
                videoStage.getInstance().setMediaMuted(false);

                // change bar to old volume                    
                videoVolume.Height = videoStage.getInstance().getMediaVolume() * 100;

                // Show unmuted "speaker" image
                if (volumePanel.Visibility == Visibility.Visible)
                {
                    // Panel-mode active
                    imgVolumeSpeakerDown.Visibility = Visibility.Visible;
                    // Clicking the slider also unmutes, showing the bar at the stored volume that
                    // was just set.
                    imgVolumeSpeakerMutedDown.Visibility = Visibility.Hidden;
                }
                else
                {
                    // Normal-mode
                    imgVolumeSpeaker.Visibility = Visibility.Visible;
                    imgVolumeSpeakerMuted.Visibility = Visibility.Hidden;
                }
            }
        }

        /// <summary>
        /// Dragging with the left button held updates the volume continuously, using the same
        /// mapping as a click.
        /// </summary>
        private void volume_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.LeftButton == System.Windows.Input.MouseButtonState.Pressed)
            {
                Point point_collision_VideoVolume = e.GetPosition(volumeFrame);

                // Limit height values of volume bar
                if (point_collision_VideoVolume.Y > 99)
                {
                    // Same clamp as volume_MouseDown: Y = 99 gives volume 0.
                    point_collision_VideoVolume.Y = 99;
                }

                // Change bar size
                videoVolume.Height = (int)(100 - point_collision_VideoVolume.Y) - 1; // -1 = Pixel correction

                // Change volume
                videoStage.getInstance().setMediaVolume(((100 - point_collision_VideoVolume.Y - 1) / 100)); // -1 = Pixel correction

                // If speaker is muted, unmute it
                if (videoStage.getInstance().isMediaMuted())
                {
                    // Disable muted mode
                    videoStage.getInstance().setMediaMuted(false);

                    // change bar to old volume                    
                    videoVolume.Height = videoStage.getInstance().getMediaVolume() * 100;

                    // Show unmuted "speaker" image
                    if (volumePanel.Visibility == Visibility.Visible)
                    {
                        // Panel-mode active
                        imgVolumeSpeakerDown.Visibility = Visibility.Visible;
                        // Dragging also unmutes, like a click on the slider.
                        imgVolumeSpeakerMutedDown.Visibility = Visibility.Hidden;
                    }
                    else
                    {
                        // Normal-mode
                        imgVolumeSpeaker.Visibility = Visibility.Visible;
                        imgVolumeSpeakerMuted.Visibility = Visibility.Hidden;
                    }
                }
            }
        }

        /// <summary>
        /// Sets the bottom control bar and all it's buttons to inactive state
        /// To prevent double clicks and action spam
        /// </summary>
        public void videoRemoved()
        {
            // All off
            btnRewind.IsEnabled = false;
            // Pausing also disables slower and faster; volume stays enabled.
            btnRewind.Opacity = 0.3;
            btnPlay_Uncheck(true);

            btnPlay.IsEnabled = false;
            // The play button remains disabled until mediaOpened runs again.
            btnPlay.Opacity = 0.3;

            // Already 0 after btnPlay_Uncheck; set again so the removed state is paused.
            videoSpeedIndex = 0;
        }

        /// <summary>
        /// Adds glow effect when pointer is moved over button
        /// To provide the user visual feedback that button is interactive
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button_MouseEnter(object sender, MouseEventArgs e)
        {
            ((Image)sender).Effect = og;
        }

        /// <summary>
        /// Removes glow effect when pointer is moved out of button's area
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button_MouseLeave(object sender, MouseEventArgs e)
        {
            ((Image)sender).Effect = null;
        }

        // Rewind/
        private void btnRewind_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Capturing the mouse makes sure MouseUp reaches this button, so it gets its released
            // image even if the pointer leaves it.
            if (btnRewind != null)
            {
                // Play "Down" animation
                // Captures mouse if the button captured it

                Mouse.Capture(btnRewind);
                ((Image)sender).Source = new BitmapImage(new Uri("pack://application:,,,/VideoAnalysis;component/res/btnRewind_down.png"));

                // With no video loaded, the button still shows pressed and then released, but
                // nothing else happens.
                if (!videoStage.getInstance().videoIsLoaded)
                {
                    // Exit method if no video is loaded
                    return;
                }

                // Stop playback and rewind
                stop(false);
            }
        }

        private void btnRewind_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // Only a press that began on this button resets it, since MouseDown took the capture.
            if (btnRewind != null && Mouse.Captured != null && Mouse.Captured.Equals((btnRewind)))
            {
                // Play "Released" animation
                ((Image)sender).Source = new BitmapImage(new Uri("pack://application:,,,/VideoAnalysis;component/res/btnRewind_released.png"));
                // Releases captured mouse if the button captured it
                Mouse.Capture(null);
            }
        }

        // Slow/
        private void btnSlower_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Capture makes sure the matching MouseUp restores the released image.
            if (btnSlower != null)
            {
                // Play "Down" animation
                // Captures mouse if the button captured it
                Mouse.Capture(btnSlower);
                ((Image)sender).Source = new BitmapImage(new Uri("pack://application:,,,/VideoAnalysis;component/res/btnSlow_down.png"));

                // Index 1 is the lowest rate; the guard also keeps the combo index from dropping
                // below 0.
                if (videoSpeedIndex > 1)
                {
                    // Setting SelectedIndex raises cbbPlayrate_SelectionChanged, which applies the
                    // new rate.
                    videoSpeedIndex--;

                    // Workaround: If video speed is Pause
                    cbbPlayrate.SelectedIndex = videoSpeedIndex - 1;
                }
            }
        }

        private void btnSlower_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // Only a press that began on this button resets it.
            if (btnSlower != null && Mouse.Captured != null && Mouse.Captured.Equals((btnSlower)))
            {
                // Play "Released" animation
                ((Image)sender).Source = new BitmapImage(new Uri("pack://application:,,,/VideoAnalysis;component/res/btnSlow_released.png"));
                // Releases captured mouse if the button captured it
                Mouse.Capture(null);
            }
        }

        // Faster/
        private void btnFaster_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Capture makes sure the matching MouseUp restores the released image.
            if (btnFaster != null)
            {
                // Play "Down" animation
                // Captures mouse if the button captured it
                Mouse.Capture(btnFaster);
                ((Image)sender).Source = new BitmapImage(new Uri("pack://application:,,,/VideoAnalysis;component/res/btnFast_down.png"));

                // Workaround: If most speed fast or pause
                if (videoSpeedIndex < 7 && videoSpeedIndex != 0)
                {
                    // Blocked at index 7, and at index 0 (paused), which would otherwise select
                    // combo entry 0, the slowest rate.
                    videoSpeedIndex++;

                    // Workaround: If video speed is Pause
                    cbbPlayrate.SelectedIndex = videoSpeedIndex - 1;
                }
            }
        }

        private void btnFaster_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // Only a press that began on this button resets it.
            if (btnFaster != null && Mouse.Captured != null && Mouse.Captured.Equals((btnFaster)))
            {
                // Play "Released" animation
                ((Image)sender).Source = new BitmapImage(new Uri("pack://application:,,,/VideoAnalysis;component/res/btnFast_released.png"));
                // Releases captured mouse if the button captured it
                Mouse.Capture(null);
            }
        }

        /// <summary>
        /// If user pressed play   
        /// </summary>
        public void btnPlay_Check()
        {
            // Set before anything else, so the flag already reads as playing while the rest of
            // this method runs.
            btnPlay_isChecked = true;

            // The pressed image marks the playing state.
            btnPlay.Source = new BitmapImage(new Uri("pack://application:,,,/VideoAnalysis;component/res/btnPlay_down.png"));
            
            // Unmarks bookmarks
            if (BottomBookmarks.getInstance() != null)
            {
                // Bookmark info is dismissed when playback starts.
                BottomBookmarks.getInstance().cancelShowInfo();
            }

            // The combo box holds the chosen rate, so resuming after a pause restores it.
            changeSpeedRatio(cbbPlayrate.SelectedIndex + 1);

            // Closes Project Library if open
            if (TopToolbar.getInstance() != null)
            {
                // Starting playback closes the project library and the playlist.
                TopToolbar.getInstance().btnProjectLibrary_Uncheck();
                TopToolbar.getInstance().btnPlaylist_Uncheck(true);
            }

            if (videoStage.getInstance() != null)
            {
                // Media playback starts last, after the rate is applied and the panels are closed.
                videoStage.getInstance().MediaPlay();
            }
        }

        public void btnPlay_Uncheck(bool sleep)
        {
            // Set before anything else, so the flag already reads as stopped while the rest of
            // this method runs.
            btnPlay_isChecked = false;

            // Everything off
            btnPlay.Source = new BitmapImage(new Uri("pack://application:,,,/VideoAnalysis;component/res/btnPlay_released.png"));

            // Pauses, waits 500 ms on the UI thread, then sets normal speed and pauses again, so
            // the player is left paused at rate 1.
            changeSpeedRatio(0);

            // Click from 1x speed down 2x to prevent white screen bug

            System.Threading.Thread.Sleep(500);
            
            // Speed index 5 sets SpeedRatio to 1 before the final pause; that pause leaves
            // SpeedRatio unchanged.
            changeSpeedRatio(5);
            changeSpeedRatio(0);

            // Must come after the changeSpeedRatio calls, which enable both buttons; while paused,
            // slower and faster stay disabled.
            btnFaster.IsEnabled = false;
            btnFaster.Opacity = 0.3;

            btnSlower.IsEnabled = false;
            btnSlower.Opacity = 0.3;
        }

        private void btnPlay_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Toggles on the stored flag, not on the image shown.
            if (btnPlay_isChecked)
            {
                btnPlay_Uncheck(true);
            }
            else
            {
                btnPlay_Check();
            }
        }
    }
}
