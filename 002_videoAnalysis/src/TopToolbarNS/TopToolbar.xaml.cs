/*
 * Runs the toolbar across the top of the main window. It lays out its canvases from the window
 * size and toggles two panels, a video library list and a playlist, which close each other when
 * opened. It also opens the settings and export windows as modal dialogs. Before a panel or dialog
 * takes over, whether playback was paused is stored in prevPaused, and that value decides whether
 * playback resumes when the panel or dialog closes. Other controls are reached through their
 * static getInstance accessors, and the last constructed toolbar is exposed the same way.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Windows.Media.Imaging;
using videoStageNS;
using System.Windows.Threading;
using Microsoft.Win32;
using videoAnalysis;
using BottomControlsNS;
using SidebarPlaylistNS;

namespace TopToolbarNS
{
    /// <summary>
    /// Logique d'interaction pour TopToolbar.xaml
    /// </summary>
    public partial class TopToolbar : UserControl
    {
        /// <summary>
        /// Set by the constructor, so each new TopToolbar replaces it; getInstance returns null
        /// until one has been built.
        /// </summary>
        private static TopToolbar singletonInstance = null;
        /// <summary>
        /// Used only by the playlist fade-out; the fade-in in btnPlaylist_Check uses a fixed 200
        /// ms.
        /// </summary>
        private const int PLAYLIST_SHOW_ANIM_DURATION = 100;
        /// <summary>
        /// The Check and Uncheck methods test this flag first, so a second Check or Uncheck in a
        /// row does nothing.
        /// </summary>
        public bool btnProjectLibrary_IsChecked = false;
        public bool btnPlaylist_IsChecked = false;

        /// <summary>
        /// One effect instance is shared by every canvas that uses the hover handlers, configured
        /// in the constructor.
        /// </summary>
        private DropShadowEffect og = new DropShadowEffect();
        private Storyboard myStoryboard = null;

        private VideoSettings settingsWindow = null;
        private Export exportWindow = null;

        /// <summary>
        /// Shared by the library, playlist, settings and export paths; whichever opened last
        /// decides whether its close resumes playback.
        /// </summary>
        private Boolean prevPaused = false;

        public delegate void btnOpenReenableDelegate();

        public TopToolbar()
        {
            InitializeComponent();
            singletonInstance = this;
            // Zero depth with a blur radius gives an even glow around the element instead of an
            // offset shadow.
            og.ShadowDepth = 0;
            og.Color = Color.FromRgb(156, 188, 3);
            og.BlurRadius = 10;
        }


        public static TopToolbar getInstance()
        {
            return singletonInstance;
        }

        public void updateTopToolbarWidth()
        {
            topToolbarGrid.Width = MainWindow.mainWindowWidth;
            // Centres a 484-wide title: at width 1000 the left is (1000-484)/2 = 258; at 800 or
            // less it stays at 158.
            Canvas.SetLeft(cvVideoTitle, Math.Max(158, (topToolbarGrid.Width - 484) / 2));
            // At width 1000 this gives (1000-530)/2+20 = 255; below width 788 the minimum of 149
            // applies.
            Canvas.SetLeft(cvPlaylist, Math.Max(149, (topToolbarGrid.Width - 530) / 2 + 20));
            // Not clamped: at width 1000 the offset is 516/4-22 = 107, and it goes negative below
            // width 572.
            Canvas.SetRight(btnExport, (topToolbarGrid.Width - 484) / 4 - 22) ;

            cvPlaylist.Height = MainWindow.mainWindowHeight - 166;
            // An open playlist is closed and reopened so it picks up the new height. Its content
            // is refreshed and the fade-in replays. Playback may resume during the close and be
            // paused again during the open.
            if (btnPlaylist_IsChecked)
            {
                btnPlaylist_Uncheck(true);
                btnPlaylist_Check();
            }
            videoList.Width = MainWindow.mainWindowWidth;

            if (settingsWindow != null)
            {
                // Centres a 350 by 380 dialog on the primary screen. The field is never cleared,
                // so this also repositions a settings window that has already closed.
                settingsWindow.Top = Math.Max(0, (SystemParameters.PrimaryScreenHeight - 380) / 2);
                // When the screen is 350 or narrower, the else branch sets a left of zero or
                // below.
                if (SystemParameters.PrimaryScreenWidth - 350 > 0)
                {
                    settingsWindow.Left = (SystemParameters.PrimaryScreenWidth - 350) / 2;
                }
                else
                {
                    settingsWindow.Left = SystemParameters.PrimaryScreenWidth - 350;
                }
            }

            if (exportWindow != null)
            {
                exportWindow.Top = Math.Max(0, (SystemParameters.PrimaryScreenHeight - 380) / 2);

                if (SystemParameters.PrimaryScreenWidth - 350 > 0)
                {
                    exportWindow.Left = (SystemParameters.PrimaryScreenWidth - 350) / 2;
                }
                else
                {
                    exportWindow.Left = SystemParameters.PrimaryScreenWidth - 350;
                }
                // Runs after Top and Left are set, so the export window can place its child dialog
                // relative to its new position.
                exportWindow.updateChildDialogPosition();
            }
        }
        
        /// <summary>
        /// Stores the toggle state before asking the stage to refit its output.
        /// </summary>
        private void btnSecondMonitor_Checked(object sender, RoutedEventArgs e)
        {
            MainWindow.useSecondDisplay = btnSecondMonitor.IsChecked.Value;
            videoStage.getInstance().bestFit();
        }

        /// <summary>
        /// Only the window is closed here; the stage reference is left as it is.
        /// </summary>
        private void btnSecondMonitor_Unchecked(object sender, RoutedEventArgs e)
        {
            MainWindow.useSecondDisplay =btnSecondMonitor.IsChecked.Value;
            if (videoStage.getInstance().extendedMonitorWindow != null)
            {
                videoStage.getInstance().extendedMonitorWindow.Close();
            }
        }

        /// <summary>
        /// Stops playback and closes both media before the three toolbars clear their video state,
        /// then closes the main window.
        /// </summary>
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            videoStage.getInstance().MediaStop();
            videoStage.getInstance().currentVideo.Close();
            videoStage.getInstance().currentAudio.Close();
            TopToolbar.getInstance().videoRemoved();
            videoStage.getInstance().videoRemoved();
            BottomToolbarNS.BottomToolbar.getInstance().videoRemoved();
            MainWindow.getInstance().Close();
        }

        public void videoRemoved()
        {
            txtVideoTitle.Text = "";
        }

        public void mediaOpened()
        {
            txtVideoTitle.IsEnabled = true;
        }

        private void topToolbar_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Dragging is blocked in full screen and for any button other than the left one.
            if (!MainWindow.isFullScreen && e.LeftButton == MouseButtonState.Pressed)
            {
                MainWindow.getInstance().DragMove();
            }
        }

        /// <summary>
        /// The playing index is zero-based, and -1 hides the badge; index 2 is shown as "3".
        /// </summary>
        public void updatePlaylistItemNb()
        {
            int index = SidebarPlaylist.getInstance().currentPlaylistItemPlaying  ;
            if (index == -1)
            {
                cvPlaylistItemNb.Visibility = Visibility.Hidden;
            }
            else
            {
                cvPlaylistItemNb.Visibility = Visibility.Visible;
                lblPlaylistItemNb.Content = Convert.ToString(index + 1);
            }
        }

        /// <summary>
        /// Hover handlers for canvases; the cast throws if they are attached to any other element
        /// type.
        /// </summary>
        private void cv_MouseEnter(object sender, MouseEventArgs e)
        {
            ((Canvas)sender).Effect = og;
        }

        private void cv_MouseLeave(object sender, MouseEventArgs e)
        {
            ((Canvas)sender).Effect = null;
        }
        private void lblProjectLibraryVideoCount_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (btnProjectLibrary_IsChecked)
            {
                btnProjectLibrary_Uncheck();
            }
            else
            {
                btnProjectLibrary_Check();
            }
        }

        /// <summary>
        /// Closes both panels and the bookmark info, then pauses only when the speed index is above
        /// 0. In that case prevPaused records whether play was off. Otherwise prevPaused is true,
        /// so this dialog alone will not resume playback.
        /// </summary>
        private void btnSettings_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            btnProjectLibrary_Uncheck();
            btnPlaylist_Uncheck(true);
            BottomBookmarksNS.BottomBookmarks.getInstance().btnInfoBookmark_Uncheck();
            btnSettings.IsChecked = true;
            if (BottomControlsNS.BottomControls.getInstance().videoSpeedIndex > 0)
            {
                prevPaused = !BottomControlsNS.BottomControls.getInstance().btnPlay_isChecked;
                BottomControlsNS.BottomControls.getInstance().pause();
            }else
            {
                prevPaused = true;
            }

            BottomBookmarksNS.BottomBookmarks.getInstance().cancelShowInfo();
            settingsWindow = new VideoSettings();
            settingsWindow.Owner = MainWindow.getInstance();
            // && binds before ||, so playback resumes when the dialog returns false after playing,
            // or whenever the stage reports isPause, whatever the result.
            if (settingsWindow.ShowDialog() == false && prevPaused == false|| videoStage.getInstance().isPause)
            {
                BottomControlsNS.BottomControls.getInstance().btnPlay_Check();
            }
            // ShowDialog blocks until the window closes, so the button stays checked exactly as
            // long as the dialog is open.
            btnSettings.IsChecked = false;
        }
        
        private void lblPlaylistItemCount_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (btnPlaylist_IsChecked)
            {
                btnPlaylist_Uncheck(true);
            }
            else
            {
                btnPlaylist_Check();
            }
        }

        private void btnExport_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            btnProjectLibrary_Uncheck();
            btnPlaylist_Uncheck(true);
            BottomBookmarksNS.BottomBookmarks.getInstance().btnInfoBookmark_Uncheck();
            btnExport.IsChecked = true;
            if (BottomControlsNS.BottomControls.getInstance().videoSpeedIndex >0)
            {
                prevPaused = !BottomControlsNS.BottomControls.getInstance().btnPlay_isChecked;
                BottomControlsNS.BottomControls.getInstance().pause();
            }else
            {
                prevPaused = true;
            }
            BottomBookmarksNS.BottomBookmarks.getInstance().cancelShowInfo();
            exportWindow = new Export();
            exportWindow.Owner = MainWindow.getInstance();
            // Unlike settings, both resume conditions here need the dialog to return false.
            if (exportWindow.ShowDialog() == false)
            {
                if(prevPaused == false || videoStage.getInstance().isPause) BottomControlsNS.BottomControls.getInstance().btnPlay_Check();
            }
            btnExport.IsChecked = false;
        }

        /// <summary>
        /// Opens the library list: swaps the icon, closes the playlist, and slides the list to the
        /// top. prevPaused is recorded only when a video is loaded, but the play button is
        /// unchecked in every case.
        /// </summary>
        internal void btnProjectLibrary_Check()
        {
            if (!btnProjectLibrary_IsChecked)
            {
                btnProjectLibrary.Source = new BitmapImage(new Uri("pack://application:,,,/VideoAnalysis;component/res/btnVideoLibrary_down.png"));
                btnProjectLibrary_IsChecked = true;
                BottomBookmarksNS.BottomBookmarks.getInstance().cancelShowInfo();
                // The playlist close may resume playback before prevPaused is read below, so the
                // stored state reflects playback after that step.
                btnPlaylist_Uncheck(true);

                Canvas.SetTop(videoList, 0);
                videoList.Visibility = System.Windows.Visibility.Visible;

                if (videoStage.getInstance().videoIsLoaded)
                {
                    prevPaused = !BottomControlsNS.BottomControls.getInstance().btnPlay_isChecked;
                }
                BottomControlsNS.BottomControls.getInstance().btnPlay_Uncheck(true);
                BottomBookmarksNS.BottomBookmarks.getInstance().btnInfoBookmark_Uncheck();
            }
        }

        internal void btnProjectLibrary_Uncheck()
        {
            if(btnProjectLibrary_IsChecked)
            {
                btnProjectLibrary.Source = new BitmapImage(new Uri("pack://application:,,,/VideoAnalysis;component/res/btnVideoLibrary_released.png"));
                btnProjectLibrary_IsChecked = false;

                // Moving the list to -250 puts it above the visible area as well as hiding it.
                Canvas.SetTop(videoList, -250);
                videoList.Visibility = System.Windows.Visibility.Hidden;
                if (videoStage.getInstance().videoIsLoaded )
                {
                    if (prevPaused == false || videoStage.getInstance().isPause)
                    {
                        BottomControlsNS.BottomControls.getInstance().btnPlay_Check();
                    }
                }
                // If the title was being edited, focus moves on and the flag is cleared so the
                // edit ends with the panel.
                if (MainWindow.isEditingText)
                {
                    txtVideoTitle.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                    MainWindow.isEditingText = false;
                }
            }
        }

        /// <summary>
        /// Opens the playlist. It refreshes the list, leaves its edit mode and closes the library.
        /// It pauses only if playback was running, then fades the canvas from opacity 0 to 1.
        /// </summary>
        internal void btnPlaylist_Check()
        {
            if (!btnPlaylist_IsChecked)
            {
                btnPlaylistTool.Source = new BitmapImage(new Uri("pack://application:,,,/VideoAnalysis;component/res/playlistToolSelected.png"));
                btnPlaylist_IsChecked = true;
                SidebarPlaylist.getInstance().updatePlaylist();
                BottomBookmarksNS.BottomBookmarks.getInstance().cancelShowInfo();
                SidebarPlaylist.getInstance().btnEditPlaylist.IsChecked = false;
                btnProjectLibrary_Uncheck();
                BottomBookmarksNS.BottomBookmarks.getInstance().btnInfoBookmark_Uncheck();

                cvPlaylist.Visibility = System.Windows.Visibility.Visible;
                
                if (videoStage.getInstance().videoIsLoaded)
                {
                    prevPaused = !BottomControlsNS.BottomControls.getInstance().btnPlay_isChecked;
                    if (prevPaused == false )
                    {

                        BottomControlsNS.BottomControls.getInstance().btnPlay_Uncheck(true);
                    }
                }
                myStoryboard = new Storyboard();
                // A fresh name scope each time lets RegisterName succeed on repeated calls;
                // registering the same name twice in one scope throws.
                NameScope.SetNameScope(this, new NameScope());

                DoubleAnimation elementAnimation = new DoubleAnimation(0, 1, TimeSpan.FromMilliseconds(200));
                this.RegisterName(cvPlaylist.Name, cvPlaylist);
                Storyboard.SetTargetName(elementAnimation, cvPlaylist.Name);
                Storyboard.SetTargetProperty(elementAnimation, new PropertyPath(UserControl.OpacityProperty));
                myStoryboard.Children.Add(elementAnimation);
                // HoldEnd keeps the final opacity after the animation ends, instead of reverting
                // to the earlier value.
                myStoryboard.FillBehavior = FillBehavior.HoldEnd;
                myStoryboard.Begin(this);
            }
        }

        /// <summary>
        /// With play set to false, playback resumes here only if the stage reports isPause.
        /// </summary>
        internal void btnPlaylist_Uncheck(bool play)
        {
            if (btnPlaylist_IsChecked)
            {
                btnPlaylistTool.Source = new BitmapImage(new Uri("pack://application:,,,/VideoAnalysis;component/res/playlistTool.png"));
                btnPlaylist_IsChecked = false;

                cvPlaylist.Visibility = System.Windows.Visibility.Hidden;
                if (videoStage.getInstance().videoIsLoaded)
                {
                    // A loaded video resumes when it was playing before the panel opened and
                    // resume is allowed, or when the stage is paused.
                    if ((prevPaused == false && play) || videoStage.getInstance().isPause)
                    {
                        BottomControlsNS.BottomControls.getInstance().btnPlay_Check();
                    }
                }
                myStoryboard = new Storyboard();
                NameScope.SetNameScope(this, new NameScope());

                DoubleAnimation elementAnimation = new DoubleAnimation(1, 0, TimeSpan.FromMilliseconds(PLAYLIST_SHOW_ANIM_DURATION));
                this.RegisterName(cvPlaylist.Name, cvPlaylist);
                Storyboard.SetTargetName(elementAnimation, cvPlaylist.Name);
                Storyboard.SetTargetProperty(elementAnimation, new PropertyPath(UserControl.OpacityProperty));
                myStoryboard.Children.Add(elementAnimation);
                myStoryboard.FillBehavior = FillBehavior.HoldEnd;
                myStoryboard.Begin(this);
            }
        }

        /// <summary>
        /// Runs when the grid loads: it sets localized tooltips by text id and syncs the monitor
        /// toggle with the setting. It then opens the library panel at start-up and applies the
        /// layout.
        /// </summary>
        private void topToolbarGrid_Loaded(object sender, RoutedEventArgs e)
        {
            btnSecondMonitor.ToolTip = MultiLanguage.getInstance().getText(64);
            cvBtnProjectLibrary.ToolTip = MultiLanguage.getInstance().getText(113);
            btnSettings.ToolTip = MultiLanguage.getInstance().getText(112);
            cvPlaylistTool.ToolTip = MultiLanguage.getInstance().getText(135);
            btnExport.ToolTip = MultiLanguage.getInstance().getText(105);
            btnClose.ToolTip = MultiLanguage.getInstance().getText(114);
            // Assigning IsChecked raises the Checked or Unchecked handler when the value changes,
            // so a true setting also triggers the stage refit.
            btnSecondMonitor.IsChecked = MainWindow.useSecondDisplay;
            btnProjectLibrary_Check();
            updateTopToolbarWidth();

        }
    }
}
