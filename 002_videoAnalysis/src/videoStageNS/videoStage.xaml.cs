/*
 * Plays a video through one WPF MediaPlayer, with an optional separate audio player kept in step,
 * and lays time-stamped ink over it. Ink appears and fades as playback reaches each stroke's start
 * time. Mouse and stylus handlers on the ink overlay build freehand strokes, lines, arrows, shapes
 * and text boxes, stamp each with the current video position, and store them in the shared
 * inkList. A background thread started in the constructor polls the position about every 40 ms and
 * renders, fades and removes due strokes on the UI thread through Dispatcher.Invoke; it can also
 * pause playback, and a one-shot timer later resumes it. bestFit sizes the video and overlay to
 * the window, rescales existing ink, and mirrors everything on a borderless window on a
 * non-primary monitor when a second display is in use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Ink;
using System.Windows.Controls.Primitives;
using SeekBarNS;
using projectLibraryNS;
using System.Threading;
using BottomPenToolsNS;
using System.Windows.Media.Animation;
using videoThumbnailNS;
using BottomBookmarksNS;
using TopToolbarNS;
using BottomControlsNS;
using BottomToolbarNS;
using videoAnalysis;
using videoAnalysis.Utils;
using Microsoft.Win32;
using System.Runtime.InteropServices;
using System.Timers;
namespace videoStageNS
{
    /// <summary>
    /// Interaction logic for videoStage.xaml
    /// </summary>
    public partial class videoStage : UserControl
    {
        /// <summary>
        /// Set by the constructor, so getInstance returns the most recently built stage, or null
        /// before one exists.
        /// </summary>
        private static videoStage singletonInstance = null;

        /// <summary>
        /// Background loop that runs DrawStrokes until exit is set; it reads the video position
        /// only through the dispatcher, because the player belongs to the UI thread.
        /// </summary>
        public Thread m_drawStrokesThread;
        public const int LASER_FADEOUT_SPEED = 15;
        /// <summary>
        /// Angle of each arrowhead barb from the shaft, 30 degrees; it is also used to rotate the
        /// shaft for the placeholder points added on mouse down.
        /// </summary>
        public static double ARROW_ANGLE = Math.PI / 6;
        /// <summary>
        /// Lower and upper bounds on arrowhead length, passed to GetArrow together with
        /// ARROW_ANGLE.
        /// </summary>
        public static double MIN_ARROWLENGTH_INPIXELSPACE = 18.4;
        public static double MAX_ARROWLENGTH_INPIXELSPACE = 30;

        /// <summary>
        /// Bookmark text overlay for the second monitor; bestFit creates these three only the first
        /// time the secondary overlay has no children, so they stay null until a second display has
        /// been set up.
        /// </summary>
        public Canvas cvOSDBookmarkText2ndMonitor;
        public System.Windows.Shapes.Rectangle OSDBookmarkText2ndMonitor;
        public System.Windows.Controls.TextBlock txtOSDBookmarkText2ndMonitor;

        /// <summary>
        /// Shape in progress in Circle and Rectangle modes: created on mouse down, resized on mouse
        /// move, converted to strokes on mouse up.
        /// </summary>
        public videoAnalysis.Utils.ShapeUtils shapeUtils;
        /// <summary>
        /// Holds the current video's text boxes; media_is_opened points its list at the thumbnail's
        /// list, and DrawStrokes asks it to show or hide boxes by time.
        /// </summary>
        public videoAnalysis.TBManager m_tbManager;
        /// <summary>
        /// One-shot timer whose Elapsed handler calls tickerPlay on a thread-pool thread;
        /// createPause and externalPauseForChangeBookmark each assign a new instance.
        /// </summary>
        private System.Timers.Timer playTimer;
        private bool canCheckForPause = true;

        /// <summary>
        /// Image on the second monitor; bestFit makes it paint the same MediaPlayer as the main
        /// display.
        /// </summary>
        private Image secondVideoDisplay = new Image();

        private System.Windows.Media.Effects.DropShadowEffect og = new System.Windows.Media.Effects.DropShadowEffect();

        /// <summary>
        /// Video position in ticks at mouse down; new strokes and text boxes take it as their start
        /// time, so ink keeps the moment of the press rather than the release.
        /// </summary>
        private long tsStrokeBegin = 0;
        /// <summary>
        /// Monitor count seen by the previous bestFit; when it was above one, the secondary strokes
        /// are scaled back by the old factors before the new factors are applied.
        /// </summary>
        private int numDisplays = 0;
        /// <summary>
        /// Volume reapplied by media_is_opened when the speaker icons show that audio is not muted.
        /// </summary>
        public double lastVolume = 90;
        bool circle = false;
        /// <summary>
        /// Display size from the last bestFit, or -1 before the first; a change in either is used
        /// to rescale existing strokes on both overlays.
        /// </summary>
        public double previousVideoWidth = -1;
        public double previousVideoHeight = -1;
        /// <summary>
        /// Second-monitor overlay; the constructor makes the main overlay send its ink here through
        /// SetInkReceiverTarget, and keeps it disabled so it takes no input.
        /// </summary>
        public ReceiverInkCanvas secondaryVideoInkCanvasOverlay = new ReceiverInkCanvas();
        /// <summary>
        /// Borderless window on a non-primary screen; its Closed handler sets this back to null so
        /// the next bestFit builds a new one.
        /// </summary>
        public Window extendedMonitorWindow = null;
        /// <summary>
        /// Single player that feeds both displays through VideoDrawing; the media failure handler
        /// may swap it for a new instance and reattach its handlers.
        /// </summary>
        public MediaPlayer currentVideo = new MediaPlayer();
        /// <summary>
        /// Separate audio track, driven only when mediaHasAudioFile is true; otherwise volume and
        /// mute calls act on the video's own audio.
        /// </summary>
        public MediaPlayer currentAudio = new MediaPlayer();
        public bool mediaHasAudioFile = false;
        /// <summary>
        /// Setting this ends the DrawStrokes loop after its current pass.
        /// </summary>
        public bool exit = false;
        /// <summary>
        /// True from media_is_opened until the video is removed or fails; the ink and stroke
        /// handlers ignore input while it is false.
        /// </summary>
        public bool videoIsLoaded = false;
        /// <summary>
        /// Factors from main-overlay to second-monitor coordinates, recomputed by each bestFit.
        /// </summary>
        public double m_inkScaleX = 1;
        public double m_inkScaleY = 1;
        public int lastIdInserted = 0;
        /// <summary>
        /// True after MediaPause or createPause and cleared by MediaPlay; new strokes record it,
        /// and tickerPlay only resumes while it is set.
        /// </summary>
        public bool isPause = false;
        public bool fromPlayList = true;
        /// <summary>
        /// Line, arrow or shape stroke under construction between mouse down and mouse up; MouseUp
        /// sets it back to null.
        /// </summary>
        public Stroke stkLine = null;

        /// <summary>
        /// Lets the drawing thread run FindStrokeInCanvas on the UI thread and get the stroke back
        /// through Dispatcher.Invoke.
        /// </summary>
        public delegate Stroke FindInkInCanvasDelegate(Stroke s);

        public videoStage()
        {
            InitializeComponent();
            singletonInstance = this;
            // The drawing thread starts before any media is opened; each pass of its loop catches
            // every exception and then sleeps, so passes without media simply do nothing useful.
            m_drawStrokesThread = new Thread(DrawStrokes);
            m_drawStrokesThread.Start();
            // Both handlers have to be attached to each player instance; the failure handler
            // reattaches them whenever it replaces the player.
            currentVideo.MediaFailed += new EventHandler<ExceptionEventArgs>(currentVideo_MediaFailed);
            currentVideo.MediaOpened += new EventHandler(currentVideo_MediaOpened);
            // Scrubbing makes seeks while paused update the shown frame.
            currentVideo.ScrubbingEnabled = true;
            // Strokes drawn on the main overlay are passed on to the second-monitor overlay.
            inkCanvasOverlay.SetInkReceiverTarget(secondaryVideoInkCanvasOverlay);
            secondaryVideoInkCanvasOverlay.IsEnabled = false;
            og.ShadowDepth = 0;
            og.Color = Color.FromRgb(156, 188, 3);
            og.BlurRadius = 10;
            m_tbManager = new TBManager();
        }

        public static videoStage getInstance()
        {
            return singletonInstance;
        }

        /// <summary>
        /// Returns zero while the length is not known, for example before the media has opened.
        /// </summary>
        public TimeSpan getMediaElementDuration()
        {
            if (currentVideo.NaturalDuration.HasTimeSpan)
            {
                return currentVideo.NaturalDuration.TimeSpan;
            }
            else return TimeSpan.Zero;
        }

        public void cvPlayrateOSDHide()
        {
            cvPlayrateOSD.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Fits the video into the window width by window height minus 72, keeping its aspect ratio
        /// and centering it. Example: a 1280 by 792 window gives a 1280 by 720 area of ratio about
        /// 1.78; a 4:3 video is then bound by height at 960 by 720 with a left offset of 160.
        /// Existing ink on both overlays is rescaled to the new size, and the second-monitor scale
        /// and window are updated.
        /// </summary>
        public void bestFit()
        {
            // Reserves 72 pixels of window height, the same amount updateVideoStageWidth
            // subtracts.
            int desiredHeight = MainWindow.mainWindowHeight - 72;
            int desiredWidth = MainWindow.mainWindowWidth;
            float desiredRatio = (float)desiredWidth / (float)desiredHeight;

            float videoRatio;
            // NaturalVideoWidth and Height read 0 until the player knows the frame size, and 0/0
            // as float is NaN, so this polls up to 10 times, 100 ms apart, sleeping on the calling
            // thread for up to about a second.
            int attemps = 10;
            do
            {
                Thread.Sleep(100);
                float width = currentVideo.NaturalVideoWidth;
                float height = currentVideo.NaturalVideoHeight;
                videoRatio = width / height;
                attemps--;

            } while (Single.IsNaN(videoRatio) && attemps > 0);

            // Leaves the layout as it was when the counter has run down to zero.
            if (attemps == 0)
                return;

            // A window shape wider than the video bounds the display by height; otherwise width
            // bounds it and the height follows from the ratio.
            if (desiredRatio > videoRatio)
            {
                mainVideoDisplay.Height = desiredHeight;
                mainVideoDisplay.Width = desiredHeight * videoRatio;
                inkCanvasOverlay.Width = mainVideoDisplay.Width;
                inkCanvasOverlay.Height = mainVideoDisplay.Height;

                Canvas.SetLeft(inkCanvasOverlay, (desiredWidth - mainVideoDisplay.Width) / 2);
                Canvas.SetTop(inkCanvasOverlay, (desiredHeight - mainVideoDisplay.Height) / 2);
             
                // Existing strokes on both overlays are scaled per axis by new size over old size,
                // so ink stays on the same part of the picture. Example: a width change from 960
                // to 1280 multiplies every x by about 1.33.
                if (previousVideoWidth != -1 && previousVideoWidth != mainVideoDisplay.Width)
                {
                    inkCanvasOverlay.Strokes.Transform(new Matrix(mainVideoDisplay.Width / previousVideoWidth, 0, 0, 1, 0, 0), false);
                    secondaryVideoInkCanvasOverlay.Strokes.Transform(new Matrix(mainVideoDisplay.Width / previousVideoWidth, 0, 0, 1, 0, 0), false);
                }
                if (previousVideoHeight != -1 && previousVideoHeight != mainVideoDisplay.Height)
                {
                    inkCanvasOverlay.Strokes.Transform(new Matrix(1, 0, 0, mainVideoDisplay.Height / previousVideoHeight, 0, 0), false);
                    secondaryVideoInkCanvasOverlay.Strokes.Transform(new Matrix(1, 0, 0, mainVideoDisplay.Height / previousVideoHeight, 0, 0), false);
                }

                // Kept for the next call's rescale.
                previousVideoWidth = mainVideoDisplay.Width;
                previousVideoHeight = mainVideoDisplay.Height;
            }
            else
            {
                mainVideoDisplay.Height = (desiredWidth / videoRatio);
                mainVideoDisplay.Width = desiredWidth;
                inkCanvasOverlay.Width = mainVideoDisplay.Width;
                inkCanvasOverlay.Height = mainVideoDisplay.Height;

                Canvas.SetLeft(inkCanvasOverlay, (desiredWidth - mainVideoDisplay.Width) / 2);
                Canvas.SetTop(inkCanvasOverlay, (desiredHeight - mainVideoDisplay.Height) / 2);
                if (previousVideoWidth != -1 && previousVideoWidth != mainVideoDisplay.Width)
                {
                    inkCanvasOverlay.Strokes.Transform(new Matrix(mainVideoDisplay.Width / previousVideoWidth, 0, 0, 1, 0, 0), false);
                    secondaryVideoInkCanvasOverlay.Strokes.Transform(new Matrix(mainVideoDisplay.Width / previousVideoWidth, 0, 0, 1, 0, 0), false);
                }
                if (previousVideoHeight != -1 && previousVideoHeight != mainVideoDisplay.Height)
                {
                    inkCanvasOverlay.Strokes.Transform(new Matrix(1, 0, 0, mainVideoDisplay.Height / previousVideoHeight, 0, 0), false);
                    secondaryVideoInkCanvasOverlay.Strokes.Transform(new Matrix(1, 0, 0, mainVideoDisplay.Height / previousVideoHeight, 0, 0), false);
                }

                previousVideoWidth = mainVideoDisplay.Width;
                previousVideoHeight = mainVideoDisplay.Height;
            }
          
            // The image paints the player through a VideoDrawing sized to the display, which lets
            // the same MediaPlayer also feed the second monitor.
            VideoDrawing drawing = new VideoDrawing() { Rect = new Rect(new Size(mainVideoDisplay.Width, mainVideoDisplay.Height)), Player = this.currentVideo };
            DrawingImage imageSource = new DrawingImage(drawing);
            mainVideoDisplay.Source = imageSource;

            // With several monitors, secondary strokes are first mapped back by the previous
            // factors, when the previous call saw more than one display, and then forward by the
            // new ones.
            if (System.Windows.Forms.SystemInformation.MonitorCount > 1)
            {
                if (numDisplays > 1)
                {
                    secondaryVideoInkCanvasOverlay.Strokes.Transform(new Matrix(1 / m_inkScaleX, 0, 0, 1 / m_inkScaleY, 0, 0), false);
                }

                // Picks the first non-primary screen; the loop leaves i at that index.
                int i;
                for (i = 0; i < System.Windows.Forms.SystemInformation.MonitorCount; i++)
                    if (!System.Windows.Forms.Screen.AllScreens[i].Primary)
                        break;

                int monitorHeight = System.Windows.Forms.Screen.AllScreens[i].Bounds.Height;
                int monitorWidth = System.Windows.Forms.Screen.AllScreens[i].Bounds.Width;
                float monitorRatio = ((float)monitorWidth / (float)monitorHeight);
                // Uses the same fit rule as the main display: a monitor shape wider than the video
                // is bound by height. Example: a 1920 by 1080 monitor, a 16:9 video and a 1280 by
                // 720 overlay give a factor of 1.5 on both axes.
                if (monitorRatio > videoRatio)
                {
                    m_inkScaleY = (monitorHeight) / inkCanvasOverlay.Height;
                    m_inkScaleX = ((monitorHeight) * videoRatio) / inkCanvasOverlay.Width;
                }
                else
                {
                    secondaryVideoInkCanvasOverlay.Width = (monitorWidth);
                    secondaryVideoInkCanvasOverlay.Height = (monitorWidth / videoRatio);
                    m_inkScaleX = (monitorWidth) / inkCanvasOverlay.Width;
                    m_inkScaleY = (monitorWidth / videoRatio) / inkCanvasOverlay.Height;
                }
                secondaryVideoInkCanvasOverlay.Strokes.Transform(new Matrix(m_inkScaleX, 0, 0, m_inkScaleY, 0, 0), false);
            }
            // Stored for the next call, which decides from it whether to undo the secondary scale.
            numDisplays = System.Windows.Forms.SystemInformation.MonitorCount;
            // The second display window is only built when the setting is on and another monitor
            // exists.
            if (MainWindow.useSecondDisplay)
            {
                if (numDisplays > 1)
                {
                    int i;
                    for (i = 0; i < numDisplays; i++)
                        if (!System.Windows.Forms.Screen.AllScreens[i].Primary)
                            break;

                    int monitorHeight = System.Windows.Forms.Screen.AllScreens[i].Bounds.Height;
                    int monitorWidth = System.Windows.Forms.Screen.AllScreens[i].Bounds.Width;
                    float monitorRatio = ((float)monitorWidth / (float)monitorHeight);
                    // The secondary overlay gets the same fit. Example: a 1920 by 1200 monitor
                    // with a 16:9 video gives 1920 by 1080, placed 60 pixels up from the bottom
                    // and 0 from the left.
                    if (monitorRatio > videoRatio)
                    {
                        secondaryVideoInkCanvasOverlay.Height = monitorHeight;
                        secondaryVideoInkCanvasOverlay.Width = (monitorHeight * videoRatio);
                    }
                    else
                    {
                        secondaryVideoInkCanvasOverlay.Width = (monitorWidth);
                        secondaryVideoInkCanvasOverlay.Height = monitorWidth / videoRatio;
                    }
                    // Centers the secondary overlay on the monitor.
                    InkCanvas.SetBottom(secondaryVideoInkCanvasOverlay, (monitorHeight - secondaryVideoInkCanvasOverlay.Height) / 2);
                    InkCanvas.SetLeft(secondaryVideoInkCanvasOverlay, (monitorWidth - secondaryVideoInkCanvasOverlay.Width) / 2);

                    // Replaces the factors computed above with the ratio of the two overlay sizes.
                    m_inkScaleX = secondaryVideoInkCanvasOverlay.Width / inkCanvasOverlay.Width;
                    m_inkScaleY = secondaryVideoInkCanvasOverlay.Height / inkCanvasOverlay.Height;

                    // The window is reused while the field holds it; once it closes, the Closed
                    // handler clears the field and a new window is made here.
                    if (extendedMonitorWindow == null)
                    {
                        extendedMonitorWindow = new Window();
                    }
                    extendedMonitorWindow.Title = "Video Analysis 2nd Display";
                    System.Drawing.Rectangle extendedScreenRect = System.Windows.Forms.Screen.AllScreens[i].Bounds;
                    extendedMonitorWindow.Left = extendedScreenRect.Left;
                    extendedMonitorWindow.Top = extendedScreenRect.Top;
                    extendedMonitorWindow.Width = extendedScreenRect.Width;
                    extendedMonitorWindow.Height = extendedScreenRect.Height;
                    extendedMonitorWindow.Background = Brushes.Black;
                    extendedMonitorWindow.WindowStyle = WindowStyle.None;
                    extendedMonitorWindow.ResizeMode = ResizeMode.NoResize;
                    extendedMonitorWindow.ShowInTaskbar = false;
                    extendedMonitorWindow.Loaded += extendedMonitorWindow_Loaded;
                    extendedMonitorWindow.Closed += extendedMonitorWindow_Closed;
                    // The second image takes the secondary overlay's size and paints the same
                    // player, so both screens show the same frame.
                    secondVideoDisplay.Height = secondaryVideoInkCanvasOverlay.Height;
                    secondVideoDisplay.Width = secondaryVideoInkCanvasOverlay.Width;
                    VideoDrawing drawingSec = new VideoDrawing() { Rect = new Rect(new Size(secondaryVideoInkCanvasOverlay.Width, secondaryVideoInkCanvasOverlay.Height)), Player = this.currentVideo };
                    DrawingImage imageSourceSec = new DrawingImage(drawingSec);
                    secondVideoDisplay.Source = imageSourceSec;
                    // Children are added only on the first build, so the video image and the
                    // bookmark text canvas exist once on this overlay.
                    if (secondaryVideoInkCanvasOverlay.Children.Count == 0)
                    {
                        secondaryVideoInkCanvasOverlay.Children.Add(secondVideoDisplay);
                        cvOSDBookmarkText2ndMonitor = new Canvas();
                        cvOSDBookmarkText2ndMonitor.Visibility = Visibility.Hidden;
                        cvOSDBookmarkText2ndMonitor.Name = "cvOSDBookmarkText2ndMonitor";
                        OSDBookmarkText2ndMonitor = new System.Windows.Shapes.Rectangle();
                        OSDBookmarkText2ndMonitor.Fill = Brushes.Black;
                        
                        txtOSDBookmarkText2ndMonitor = new TextBlock();
                        txtOSDBookmarkText2ndMonitor.Height = monitorHeight * 0.5;
                        txtOSDBookmarkText2ndMonitor.Width = monitorWidth * 0.8;
                        txtOSDBookmarkText2ndMonitor.Foreground = Brushes.White;
                        txtOSDBookmarkText2ndMonitor.FontFamily = TopToolbar.getInstance().txtVideoTitle.FontFamily;
                        // Font size steps up with monitor height: 22 up to 600 pixels, then 24, 26
                        // and 28 up to 720, 768 and 800, and 30 above that.
                        if (monitorHeight <= 600)                    
                            txtOSDBookmarkText2ndMonitor.FontSize = 22;  
                        else if (monitorHeight <= 720)                    
                            txtOSDBookmarkText2ndMonitor.FontSize = 24;        
                        else if (monitorHeight <= 768)   
                            txtOSDBookmarkText2ndMonitor.FontSize = 26;
                        else if (monitorHeight <= 800)
                            txtOSDBookmarkText2ndMonitor.FontSize = 28;
                        else
                            txtOSDBookmarkText2ndMonitor.FontSize =30;
                        
                        txtOSDBookmarkText2ndMonitor.HorizontalAlignment = HorizontalAlignment.Center;
                        txtOSDBookmarkText2ndMonitor.VerticalAlignment = VerticalAlignment.Center;
                        txtOSDBookmarkText2ndMonitor.TextWrapping = TextWrapping.Wrap;
                        cvOSDBookmarkText2ndMonitor.Children.Add(OSDBookmarkText2ndMonitor);
                        cvOSDBookmarkText2ndMonitor.Children.Add(txtOSDBookmarkText2ndMonitor);
                        secondaryVideoInkCanvasOverlay.Children.Add(cvOSDBookmarkText2ndMonitor);
                    }
                    // Content is set once per window; the Closed handler clears it so a later
                    // window can host the same overlay.
                    if (extendedMonitorWindow.Content == null)
                    {
                        extendedMonitorWindow.Content = secondaryVideoInkCanvasOverlay;
                        MainWindow window = MainWindow.getInstance();
                        PresentationSource presentationSource = PresentationSource.FromVisual(window);
                        // Monitor bounds are in device pixels, so the overlay is scaled by the
                        // main window's device-to-DIP factors; at 125 percent display scaling that
                        // factor is 0.8.
                        if (presentationSource != null)
                        {
                            secondaryVideoInkCanvasOverlay.LayoutTransform = new ScaleTransform(presentationSource.CompositionTarget.TransformFromDevice.M11,
                              presentationSource.CompositionTarget.TransformFromDevice.M22);
                        }
                    }
                    extendedMonitorWindow.Show();
                }
            }
        }

        public void disableDisplayVideo()
        {
            this.mainVideoDisplay.Visibility = System.Windows.Visibility.Hidden;
        }

        public void enableDisplayVideo()
        {
            this.mainVideoDisplay.Visibility = System.Windows.Visibility.Visible;
        }

        /// <summary>
        /// Detaches the overlay from the closed window and clears the field, so the next bestFit
        /// builds a new window that can host the overlay again.
        /// </summary>
        void extendedMonitorWindow_Closed(object sender, EventArgs e)
        {
            if (videoStage.getInstance().extendedMonitorWindow != null)
            {
                videoStage.getInstance().extendedMonitorWindow.Content = null;
                videoStage.getInstance().extendedMonitorWindow = null;
            }
        }

        private void currentVideo_MediaOpened(object sender, EventArgs e)
        {
            media_is_opened();
        }

        /// <summary>
        /// Schedules tickerPlay to run once 3.2 seconds from now on a timer thread; it resumes
        /// playback only under the conditions tickerPlay checks.
        /// </summary>
        public void externalPauseForChangeBookmark()
        {
            canCheckForPause = false;
            playTimer = new System.Timers.Timer(3200);
            playTimer.Elapsed += (sender, e) => tickerPlay(sender, e);
            playTimer.AutoReset = false;
            playTimer.Start();
        }

        /// <summary>
        /// Runs on MediaOpened and after a recovered failure: fits the display, tells the toolbars,
        /// restores mute or volume, then binds the current thumbnail's text boxes and records its
        /// size and length before saving the project.
        /// </summary>
        public void media_is_opened()
        {
            bestFit();
            BottomControls.getInstance().mediaOpened();
            TopToolbar.getInstance().mediaOpened();
            BottomBookmarks.getInstance().mediaOpened();
            BottomToolbar.getInstance().videoLoaded();
            // Switching IsEnabled off and then on leaves the overlay enabled, also after
            // videoRemoved had disabled it.
            inkCanvasOverlay.IsEnabled = false;
            inkCanvasOverlay.IsEnabled = true;


            videoIsLoaded = true;
            // Mute state follows which speaker icon the bottom controls show rather than a stored
            // flag.
            if (BottomControls.getInstance().imgVolumeSpeakerMuted.Visibility == Visibility.Visible || BottomControls.getInstance().imgVolumeSpeakerMutedDown.Visibility == Visibility.Visible)
            {
                setMediaMuted(true);
            }
            else
            {
                setMediaVolume(lastVolume);
                setMediaMuted(false);
            }

            // Takes the child at currentVideoID in the library panel as the current video's
            // thumbnail.
            videoThumbnail tb = ProjectLibrary.getInstance().stkpanelProjectLibrary.Children[ProjectLibrary.getInstance().currentVideoID] as videoThumbnail;
            inkList.getInstance().clearVisibleProperty();
            // The manager shares the thumbnail's list, so boxes added through either one are seen
            // by both.
            m_tbManager.m_tbList = tb.m_textBoxList;           
            tb.videoWidth = this.currentVideo.NaturalVideoWidth;
            tb.videoHeight = this.currentVideo.NaturalVideoHeight;
            // A length that is not yet known is stored as 0.
            if (currentVideo.NaturalDuration.HasTimeSpan)         
                tb.videoLength = this.currentVideo.NaturalDuration.TimeSpan.TotalMilliseconds;
            else tb.videoLength = 0;
            MainWindow.getInstance().saveProject();
        }

        /// <summary>
        /// Timer callback on a thread-pool thread, so each UI value is read through
        /// Dispatcher.Invoke. Playback resumes only while paused, with the playlist, project
        /// library, export and settings panels all closed, and with the position not at zero.
        /// </summary>
        private void tickerPlay(object source, ElapsedEventArgs e, TimeSpan? startTime = null)
        {            
            bool exportChecked = false;
            this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, (System.Threading.ThreadStart)delegate()
            {
                if (TopToolbar.getInstance().btnExport.IsChecked.HasValue)
                    exportChecked = TopToolbar.getInstance().btnExport.IsChecked.Value;
            });

            bool timeSpanZero = false;
            this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, (System.Threading.ThreadStart)delegate()
            {
                if (currentVideo.Position == TimeSpan.Zero)
                    timeSpanZero = true;
            });

            bool videoSettingsChecked = false;
            this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, (System.Threading.ThreadStart)delegate()
            {
                if (TopToolbar.getInstance().btnSettings.IsChecked.HasValue)
                    videoSettingsChecked = TopToolbar.getInstance().btnSettings.IsChecked.Value;
            });
            // The timer lambdas call this without startTime, so it stays null and
            // ExternalMediaPlay resumes from the current position.
            if (isPause && !TopToolbar.getInstance().btnPlaylist_IsChecked && !exportChecked && !timeSpanZero && !videoSettingsChecked
                && !TopToolbar.getInstance().btnProjectLibrary_IsChecked)
            {
                ExternalMediaPlay(startTime);
            }

        }

        void extendedMonitorWindow_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            ((Window)sender).WindowState = WindowState.Maximized;
        }

        /// <summary>
        /// Moves the video and keeps the separate audio in step, clamped to the audio length.
        /// Example: seeking to 95 s with 90 s of audio puts the audio at 90 s; audio whose length
        /// is not yet known goes to 0.
        /// </summary>
        public void setMediaPosition(TimeSpan ts)
        {
            Console.WriteLine("Set Media Position");
            currentVideo.Position = ts;
            if (currentAudio != null)
            {
                if (currentAudio.NaturalDuration.HasTimeSpan)
                {
                    if (currentAudio.NaturalDuration.TimeSpan.Ticks >= currentVideo.Position.Ticks)
                        currentAudio.Position = new TimeSpan(currentVideo.Position.Ticks);
                    else currentAudio.Position = new TimeSpan(currentAudio.NaturalDuration.TimeSpan.Ticks);
                }
                else
                {
                    currentAudio.Position = new TimeSpan(0);
                }
            }
        }

        /// <summary>
        /// Clears the overlay's ink and resets inkList's state and indexes for the new time, so
        /// after a seek the strokes due at that time are drawn again by the drawing thread.
        /// </summary>
        public void resetAndRecalculateInk(TimeSpan ts)
        {
            inkList.getInstance().RemoveAllInkFromCanvas();
            inkList.getInstance().ResetInkListState();
            inkList.getInstance().RecalculateIndexes(ts.Ticks);
        }

        /// <summary>
        /// A separate audio file counts even when the video itself has no audio track.
        /// </summary>
        public bool doesMediaHaveAudioTrack()
        {
            if (mediaHasAudioFile)
            {
                return true;
            }
            else if (currentVideo != null && currentVideo.HasAudio)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// A separate audio file wins over the video's own track. Without any audio (also before
        /// the first video opens), the audio player's volume is returned.
        /// </summary>
        public double getMediaVolume()
        {
            if (mediaHasAudioFile)
            {
                return currentAudio.Volume;
            }
            else if (currentVideo != null && currentVideo.HasAudio)
            {
                return currentVideo.Volume;
            }
            return currentAudio.Volume;
        }

        /// <summary>
        /// Does nothing when neither source has audio; lastVolume is what media_is_opened reapplies
        /// later.
        /// </summary>
        public void setMediaVolume(double v)
        {
            if (mediaHasAudioFile)
            {
                currentAudio.Volume = v;
            }
            else if (currentVideo != null && currentVideo.HasAudio)
            {
                currentVideo.Volume = v;
            }
        }

        public void setMediaMuted(bool m)
        {
            if (mediaHasAudioFile)
            {
                currentAudio.IsMuted = m;
            }
            else if (currentVideo != null && currentVideo.HasAudio)
            {
                currentVideo.IsMuted = m;
            }
        }

        /// <summary>
        /// Reports muted when there is no audio at all.
        /// </summary>
        public bool isMediaMuted()
        {
            if (mediaHasAudioFile)
            {
                return currentAudio.IsMuted;
            }
            else if (currentVideo != null && currentVideo.HasAudio)
            {
                return currentVideo.IsMuted;
            }
            return true;
        }

        /// <summary>
        /// Linear search of the main overlay for the stroke with the same id as s; returns null
        /// when none matches. Must run on the UI thread, which is why the drawing thread calls it
        /// through FindInkInCanvasDelegate.
        /// </summary>
        public Stroke FindStrokeInCanvas(Stroke s)
        {
            Stroke resultStroke = null;
            // GetPropertyData throws when s has no id, unlike the check in
            // FindStrokeInSecondCanvas.
            int desiredId = (int)s.GetPropertyData(inkList.GUID_strokeId);
            foreach (Stroke st in inkCanvasOverlay.Strokes)
            {
                int id = 0;
                try
                {
                    id = (int)st.GetPropertyData(inkList.GUID_strokeId);
                }
                catch (Exception e)
                {
                }
                if (id == desiredId)
                {
                    resultStroke = st;
                    break;
                }
            }
            return resultStroke;
        }

        /// <summary>
        /// Called from the drawing thread; the scan of the second overlay runs on the UI thread.
        /// With a null or id-less input, desiredId stays -1. Strokes without an id met before the
        /// match are removed from the second overlay, but only once a match is found.
        /// </summary>
        public Stroke FindStrokeInSecondCanvas(Stroke s)
        {
            Stroke resultStroke = null;
            int desiredId = -1;
            if (s != null)
                if (s.ContainsPropertyData(inkList.GUID_strokeId))
                {
                    desiredId = (int)s.GetPropertyData(inkList.GUID_strokeId);
                }
            StrokeCollection strokesToRemove = new StrokeCollection();
            this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, (System.Threading.ThreadStart)delegate()
            {
                foreach (Stroke st in this.secondaryVideoInkCanvasOverlay.Strokes)
                {
                    if (st.ContainsPropertyData(inkList.GUID_strokeId))
                    {
                        int id = (int)st.GetPropertyData(inkList.GUID_strokeId);
                        if (id == desiredId)
                        {
                            resultStroke = st;
                            for (int i = 0; i < strokesToRemove.Count; i++)
                                this.secondaryVideoInkCanvasOverlay.Strokes.Remove(strokesToRemove.ElementAt(i));
                            break;
                        }
                    }
                    else strokesToRemove.Add(st);
                }
            });
            return resultStroke;
        }
        /// <summary>
        /// Puts a copy of s on the main overlay once currentTime is within its start time and
        /// finalTime, marks s as on the canvas, and returns the copy; if s is already marked, it
        /// looks the copy up by id instead. Outside that window, or with ink history off, it
        /// returns null.
        /// </summary>
        private Stroke RenderAnimatedStroke(Stroke s, int i, long currentTime, long finalTime)
        {
            long startTime;            
            Stroke canvasStroke = null;
            // Start times are video positions in ticks.
            startTime = (long)s.GetPropertyData(inkList.GUID_startTime);
            if (currentTime >= startTime && currentTime <= finalTime)
            {
                bool renderedStroke = (bool)s.GetPropertyData(inkList.GUID_strokeInCanvas);
                if (renderedStroke == false)
                {
                    // With ink history off nothing is drawn and the in-canvas flag stays false.
                    if (VideoSettings.inkHistory) //draw the stroke
                    {
                        // A copy goes on the canvas, so fading its colour later leaves the stored
                        // stroke unchanged.
                        Stroke clone = s.Clone();
                        // A stroke may record the overlay width it was drawn at; when that differs
                        // from the current width, both axes scale by the same factor. Example:
                        // drawn at 960 wide and shown at 1280, each point is multiplied by about
                        // 1.33.
                        if (s.ContainsPropertyData(inkList.GUID_resolution))
                        {
                            double videoWidth = 0;
                            this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, (System.Threading.ThreadStart)delegate()
                            {
                                videoWidth = videoStage.getInstance().inkCanvasOverlay.Width;
                            });
                            double res = Convert.ToDouble(s.GetPropertyData(inkList.GUID_resolution));
                            if (res != videoWidth)
                            {
                                float perc = ((float)videoWidth / (float)res);
                                StylusPointCollection s_newStk = new StylusPointCollection();
                                foreach (StylusPoint p in s.StylusPoints)
                                {
                                    s_newStk.Add(new StylusPoint(p.X * perc, p.Y * perc));
                                }
                                Stroke newStk = new System.Windows.Ink.Stroke(s_newStk);
                                newStk.DrawingAttributes = s.DrawingAttributes.Clone();
                                inkList.CopyStrokeAttributes(newStk, s);
                                clone = newStk;
                            }
                        }
                        try
                        {

                            // Strokes of the overlay can only be changed on the UI thread.
                            this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, (System.Threading.ThreadStart)delegate()
                            {
                                inkCanvasOverlay.Strokes.Add(clone);
                            });
                            // With the pause setting on, a stroke drawn while paused pauses
                            // playback when it appears, unless playback is already paused.
                            if (VideoSettings.pauseVideo && s.ContainsPropertyData(inkList.GUID_isPause))
                            {
                                if ((bool)s.GetPropertyData(inkList.GUID_isPause) && !isPause)
                                {
                                    createPause(VideoSettings.stLaserDuration);
                                }
                            }
                        }
                        catch (Exception e)
                        {

                        }
                        // Set after the try, so a stroke whose add failed is also counted as
                        // drawn.
                        s.AddPropertyData(inkList.GUID_strokeInCanvas, true);
                        canvasStroke = clone;
                    }
                }
                else
                    canvasStroke = (Stroke)this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new FindInkInCanvasDelegate(FindStrokeInCanvas), s);
            }
            return canvasStroke;
        }

        /// <summary>
        /// Runs for every stored stroke on each pass of DrawStrokes. The stroke is drawn at full
        /// opacity for the laser duration after its start time, then its alpha falls linearly to
        /// zero over the fade-out time; after that both canvas copies are removed and the stroke is
        /// marked off the canvas, so it can be drawn again after a seek back. With the pause
        /// setting on, the full-opacity part is zero and fading starts at once.
        /// </summary>
        private void DrawLaserStroke(Stroke s, int i, long currentTime)
        {
            try
            {
                double fadeoutTime = VideoSettings.stLaserFadeOutDuration;
                if (VideoSettings.pauseVideo)
                {
                    if (fadeoutTime == 0)
                        fadeoutTime = 0.5;
                }
                long startTime = (long)s.GetPropertyData(inkList.GUID_startTime);
                // The passed time is replaced by a fresh read of the position on the UI thread.
                currentTime = (long)this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, (Func<object, long>)((_) => videoStage.getInstance().getVideoPosition()), null);
                // Example: start at 10 s, laser duration 2 s, fade-out 1 s, pause setting off:
                // fading starts at 12 s and the stroke ends at 13 s, all in ticks of 10,000,000
                // per second.
                long fullLifeTime = startTime + (long)((VideoSettings.pauseVideo)? 0:VideoSettings.stLaserDuration * TimeSpan.TicksPerSecond) + (long)(fadeoutTime * TimeSpan.TicksPerSecond);
                long startFadeOutTime = startTime + (long)((VideoSettings.pauseVideo) ? 0 : VideoSettings.stLaserDuration * TimeSpan.TicksPerSecond);

                Stroke canvasStroke = RenderAnimatedStroke(s, i, currentTime, fullLifeTime);

                // Fading is handled only once the fade start is reached, which is never before the
                // start time.
                if (currentTime >= startTime && currentTime >= startFadeOutTime)
                {
                    if ((bool)s.GetPropertyData(inkList.GUID_strokeInCanvas))
                    {
                        if(canvasStroke == null)
                            canvasStroke = (Stroke)this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new FindInkInCanvasDelegate(FindStrokeInCanvas), s);
                        if (canvasStroke != null)
                        {
                            // Looked up before entering the UI-thread block, since
                            // FindStrokeInSecondCanvas does its own dispatch.
                            Stroke secondCanvasStroke = FindStrokeInSecondCanvas(s);
                            this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, (System.Threading.ThreadStart)delegate()
                            {
                                byte alpha;
                                if (fadeoutTime == 0)
                                {
                                    // A zero fade-out fades over 0.1 s instead. Example with a 1 s
                                    // fade: 0.25 s into fading gives 255 - 63 = 192; the Min and
                                    // Max keep alpha within 0 to 255.
                                    alpha = (byte)Math.Min(255, Math.Max(255 - (int)(((currentTime - startFadeOutTime) / (10000000.0 * 0.1f)) * 255),0));
                                }
                                else
                                {
                                    alpha = (byte)Math.Min(255, Math.Max(255 - (int)(((currentTime - startFadeOutTime) / (10000000.0 * fadeoutTime)) * 255),0));
                                }
                                byte colorR = canvasStroke.DrawingAttributes.Color.R;
                                byte colorG = canvasStroke.DrawingAttributes.Color.G;
                                byte colorB = canvasStroke.DrawingAttributes.Color.B;
                                if (alpha < 0)
                                    alpha = 0;
                                // The second-monitor copy gets the same alpha, so both screens
                                // fade together.
                                canvasStroke.DrawingAttributes.Color = Color.FromArgb(alpha, colorR, colorG, colorB);
                                if(secondCanvasStroke != null)
                                     secondCanvasStroke.DrawingAttributes.Color = Color.FromArgb(alpha, colorR, colorG, colorB);
 
                                // Past its full life, both copies leave the canvases and the flag
                                // resets, so a later pass can draw the stroke again if the
                                // position moves back before its start.
                                if (currentTime > fullLifeTime)
                                {
                                    inkCanvasOverlay.Strokes.Remove(canvasStroke);
                                    secondaryVideoInkCanvasOverlay.Strokes.Remove(secondCanvasStroke);
                                    s.AddPropertyData(inkList.GUID_strokeInCanvas, false);
                                    
                                }
                            });
                        }
                    }
                }
            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// Pauses for the laser duration when the caller reports a text pause, or when any stroke
        /// is inside its start-to-erase window, not yet drawn, flagged as a pause stroke, with ink
        /// history on.
        /// </summary>
        private void CheckPause(List<Stroke> a_strokeList, long currentTime, bool textPause)
        {
            bool pauseVideo = false;
            if (textPause)
            {
                pauseVideo = true;
            }
            else
            {
                Dictionary<object, List<Stroke>> linhasAgrupadas = a_strokeList.GroupBy(x => x.GetPropertyData(inkList.GUID_sameLine))
                        .ToDictionary(g => g.Key, g => g.ToList());

                for (int i = 0; i < a_strokeList.Count; i++)
                {
                    if (a_strokeList[i].ContainsPropertyData(inkList.GUID_isPause))
                    {
                        long startTime = (long)a_strokeList[i].GetPropertyData(inkList.GUID_startTime);
                        long eraseTime = (long)a_strokeList[i].GetPropertyData(inkList.GUID_eraseTime);
                        bool renderedStroke = (bool)a_strokeList[i].GetPropertyData(inkList.GUID_strokeInCanvas);
                        if (currentTime >= startTime && currentTime <= eraseTime && !(bool)a_strokeList[i].GetPropertyData(inkList.GUID_strokeInCanvas) && VideoSettings.inkHistory && ((bool)a_strokeList[i].GetPropertyData(inkList.GUID_isPause)))
                        {
                            pauseVideo = true;
                            break;
                        }
                    }
                }
            }
            if (pauseVideo)
            {
                createPause(VideoSettings.stLaserDuration * 1000);
            }

        }

        /// <summary>
        /// Each full time is compared in milliseconds, within ±2 ms. Example:
        /// 7.503 s matches 7.502 s.
        /// </summary>
        public bool checkForStrokeAndTextPause()
        {
            bool found = false;
            // Reads the position through the dispatcher, so callers off the UI thread get it too.
            long currentTime = (long)this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, (Func<object, long>)((_) => getVideoPosition()), null);
            if (inkList.getInstance().m_strokesList.Count > 0)
            {
                for (int i = 0; i < inkList.getInstance().m_strokesList.Count; i++)
                {
                    double ms1 = TimeSpan.FromTicks((long)inkList.getInstance().m_strokesList[i].GetPropertyData(inkList.GUID_startTime)).TotalMilliseconds;
                    double ms2 = TimeSpan.FromTicks(currentTime).TotalMilliseconds;
                    if (ms2 <= ms1 + 2 && ms2 >= ms1 - 2)
                    {
                        found = true;
                        break;
                    }
                }
            }
            // Text box start times are only checked when no stroke start matched.
            if (!found)
            {
                if (m_tbManager != null && m_tbManager.m_tbList != null && m_tbManager.m_tbList.Count > 0)
                {
                    for (int i = 0; i < m_tbManager.m_tbList.Count; i++)
                    {
                        double ms1 = TimeSpan.FromTicks(m_tbManager.m_tbList[i].m_startTime).TotalMilliseconds;
                        double ms2 = TimeSpan.FromTicks(currentTime).TotalMilliseconds;
                        if (ms2 <= ms1 + 2 && ms2 >= ms1 - 2)
                        {
                            found = true;
                            break;
                        }
                    }
                }
            }
            return found;
        }

        /// <summary>
        /// Body of the drawing thread. About every 40 ms it reads the position on the UI thread,
        /// updates inkList for that time, lets the text box manager show or hide boxes on the UI
        /// thread, and runs DrawLaserStroke for every stored stroke. Any exception in a pass is
        /// swallowed and the next pass follows the sleep.
        /// </summary>
        private void DrawStrokes()
        {
            while (!exit)
            {
                try
                {
                    long currentVideoPosition = (long)this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, (Func<object, long>)((_) => getVideoPosition()), null);
                    inkList.getInstance().updateStrokeList(currentVideoPosition);
                    int i;
                    int startIndex = inkList.getInstance().m_strokesList.Count;
                    // Text boxes are shown or hidden for this time on the UI thread.
                    if (m_tbManager.m_tbList != null && m_tbManager.m_tbList.Count > 0)
                    {
                        if (m_tbManager != null && m_tbManager.m_tbList != null)
                        this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, (Func<object, object>)((_) =>
                        {
                            m_tbManager.removeOrAddInCanvas(currentVideoPosition);
                            return null;
                        }), null);
                    }
                    if (inkList.getInstance().m_strokesList.Count > 0)
                    {
                        inkList.getInstance().updateStartIndex(currentVideoPosition);
                        inkList.getInstance().updateEndIndex(currentVideoPosition);
                        int sIndex = inkList.getInstance().m_sIndex;
                        int eIndex = inkList.getInstance().m_eIndex;
                        for (i = 0; i < inkList.getInstance().m_strokesList.Count; i++)
                        {
                            DrawLaserStroke(inkList.getInstance().m_strokesList[i], i, currentVideoPosition);
                        }
                    }
                }
                catch
                {
                }
                // About 25 passes a second, plus the time each pass takes.
                Thread.Sleep(40);
            }
        }
        /// <summary>
        /// Pauses through the bottom controls and starts a timer that calls tickerPlay after
        /// pauseTime seconds, multiplied by 1000 into the timer's milliseconds; 2 gives a 2000 ms
        /// timer. Zero means no pause. isPause is set before the dispatch, so RenderAnimatedStroke,
        /// which checks it, does not start a second pause while this one is being set up.
        /// </summary>
        public void createPause(double pauseTime)
        {
            if (pauseTime == 0)
                return;
            pauseTime = pauseTime * 1000;
            isPause = true;
            this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, (System.Threading.ThreadStart)delegate()
            {
                BottomControls.getInstance().pause(false);
                Console.WriteLine("Pausing at: " + currentVideo.Position);
                TimeSpan currentTime = currentVideo.Position;

                playTimer = new System.Timers.Timer(pauseTime);
                playTimer.Elapsed += (sender, e) => tickerPlay(sender, e);
                playTimer.AutoReset = false;
                playTimer.Start();
            });

        }

        void currentVideo_MediaEnded(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Sizes the stage, overlay and bookmark text canvas to the window width by height minus
        /// 72, the area bestFit fits the video into. The text block takes 80 percent of the width
        /// and 50 percent of the height at 10 percent left and 25 percent top, which centers it.
        /// Example: a 1280 by 792 window gives a 1024 by 360 block at (128, 180).
        /// </summary>
        public void updateVideoStageWidth()
        {
            int desiredWidth = MainWindow.mainWindowWidth;
            int mainWindowHeight = MainWindow.mainWindowHeight;
            mainVideoAndInkCanvas.Width = desiredWidth;
            inkCanvasOverlay.Width = desiredWidth;
            cvOSDBookmarkText.Width = desiredWidth;
            txtOSDBookmarkText.Width = desiredWidth * 0.8;
            mainWindowHeight -= 72;                        
            mainVideoAndInkCanvas.Height = mainWindowHeight;
            inkCanvasOverlay.Height = mainWindowHeight;
            cvOSDBookmarkText.Height = (mainWindowHeight);
            txtOSDBookmarkText.Height = (mainWindowHeight * 0.5);
            Canvas.SetLeft(txtOSDBookmarkText, (desiredWidth * 0.1));
            Canvas.SetTop(txtOSDBookmarkText, (mainWindowHeight * 0.25));
        }

        private void videoStageGrid_Loaded(object sender, RoutedEventArgs e)
        {
            updateVideoStageWidth();
        }

        /// <summary>
        /// Turns a freehand stroke the InkCanvas just collected into stored, time-stamped ink. With
        /// Bezier smoothing on, the raw stroke is replaced by a smoothed one. In dashed mode the
        /// stroke is split into segments that share one line id; otherwise it gets a line id of its
        /// own. Each stored stroke gets its properties from AddStrokeProperties with the current
        /// position, the mouse-down time and the pause flag, and then goes into inkList.
        /// </summary>
        private void inkCanvasOverlay_StrokeCollected(object sender, InkCanvasStrokeCollectedEventArgs e)
        {
            if (getInstance().videoIsLoaded)
            {
                
                Stroke s = e.Stroke;
                VideoStageUtils vsu = new VideoStageUtils();
                if (VideoSettings.sBezierCurve)
                {
                    Stroke bezierStroke = vsu.GetBezierStroke(s);
                    bezierStroke.DrawingAttributes = inkCanvasOverlay.DefaultDrawingAttributes.Clone();
                    inkCanvasOverlay.Strokes.Remove(s);
                    secondaryVideoInkCanvasOverlay.removeLastStroke();
                    s = bezierStroke;
                }

                long videoPosition = getVideoPosition();
                if (BottomPenTools.btnDashed_isChecked)
                {
                    VAInkUtils vainku = new VAInkUtils();
                    inkCanvasOverlay.Strokes.Remove(s);
                    secondaryVideoInkCanvasOverlay.removeLastStroke();

                    bool arrowFormated = (BottomPenTools.writingMode == BottomPenTools.WritingMode.Arrows) ? true : false;

                    List<List<Point>> arrowPoints;
                    List<Stroke> strokes = vainku.StrokeTearDown(s, out arrowPoints, arrowFormated);

               
                    // One line id for all dash segments of this stroke.
                    Guid guid = Guid.NewGuid();
                    if (BottomPenTools.btnArrowHead_isChecked)
                    {
                        // The arrowhead is built on the last segment, from its first to its last
                        // point, and only when there are more than two segments.
                        if (strokes.Count > 2)
                        {
                            
                            Stroke strk = strokes[strokes.Count - 1];

                            Point startPoint = new Point(strk.StylusPoints[0].X, strk.StylusPoints[0].Y);
                            Point endPoint = new Point(strk.StylusPoints[strk.StylusPoints.Count - 1].X, strk.StylusPoints[strk.StylusPoints.Count - 1].Y);

                            vsu.GetArrow(startPoint, endPoint, ARROW_ANGLE, MAX_ARROWLENGTH_INPIXELSPACE, MIN_ARROWLENGTH_INPIXELSPACE, strk.StylusPoints);

                        }
           
                    }

                    foreach (Stroke strk in strokes)
                    {
                        vsu.AddStrokeProperties(strk, videoPosition, tsStrokeBegin, isPause);
                        strk.AddPropertyData(inkList.GUID_sameLine, (object)guid.ToString());
                        inkList.getInstance().addStrokeToList(strk);
                    }

                    // The segments go on screen here, after the torn-down stroke was removed from
                    // the overlays above.
                    vsu.PutStrokesOnScreenTransformed(strokes, inkCanvasOverlay, secondaryVideoInkCanvasOverlay);
                    
                }
                else
                {
                    if (BottomPenTools.btnArrowHead_isChecked)
                    {
                        // Needs at least three points.
                        if (s.StylusPoints.Count > 2)
                        {
                            
                            Point endPoint = new Point(s.StylusPoints[s.StylusPoints.Count - 1].X, s.StylusPoints[s.StylusPoints.Count - 1].Y);

                            // Walks back from the tip until a point lies 20 pixels or more away,
                            // or the points run out, so the head follows the line over that
                            // stretch rather than only its last two points. Example: points at 5,
                            // 8 and 25 pixels from the tip: the third is used.
                            int n = 2;
                            Point startPoint;
                            double dotAux = 0;
                            do
                            {
                                startPoint = new Point(s.StylusPoints[s.StylusPoints.Count - n].X, s.StylusPoints[s.StylusPoints.Count - n].Y);
                                n++;
                                dotAux = Math.Sqrt(Math.Pow(endPoint.X - startPoint.X, 2) + Math.Pow(endPoint.Y - startPoint.Y, 2));
                            } while (n <= s.StylusPoints.Count && dotAux < 20);

                            vsu.GetArrow(startPoint, endPoint, ARROW_ANGLE, MAX_ARROWLENGTH_INPIXELSPACE, MIN_ARROWLENGTH_INPIXELSPACE, s.StylusPoints);

                        }
                    }
                    s.AddPropertyData(inkList.GUID_sameLine, (object)Guid.NewGuid().ToString());
                    vsu.AddStrokeProperties(s, videoPosition, tsStrokeBegin, isPause);
                    inkList.getInstance().addStrokeToList(s);
                    // Without smoothing the collected stroke is already on the overlay; only a
                    // smoothed stroke, which replaced it, has to be put on screen.
                    if (VideoSettings.sBezierCurve && !BottomPenTools.btnDashed_isChecked)
                    {
                        List<Stroke> strokes = new List<Stroke>();
                        strokes.Add(s);
                        vsu.PutStrokesOnScreenTransformed(strokes, inkCanvasOverlay, secondaryVideoInkCanvasOverlay);
                    }
                }
            }
            
        }

        /// <summary>
        /// Returns the seconds component, 0 to 59, not the total: a position of 75 s gives 15.
        /// </summary>
        public int getVideoSecondsPosition()
        {
            if (currentVideo != null)
            {
                return currentVideo.Position.Seconds;
            }
            return 0;
        }

        /// <summary>
        /// Position in ticks, 10,000,000 per second, the unit of all stroke and text box times. The
        /// player belongs to the UI thread, so other threads read this through the dispatcher.
        /// </summary>
        public long getVideoPosition()
        {
            if (currentVideo != null)
            {
                return currentVideo.Position.Ticks;
            }
            return 0;

        }

        /// <summary>
        /// Erasing a stroke removes its stored copy found by id; a dashed stroke is removed by its
        /// start time instead, a value the dash segments built in MouseUp share.
        /// </summary>
        private void inkCanvasOverlay_StrokeErasing(object sender, InkCanvasStrokeErasingEventArgs e)
        {
            Console.WriteLine("Removing stroke event");
            if (getInstance().videoIsLoaded)
            {
                long videoPosition = getVideoPosition();
                
                
                Stroke s = inkList.getInstance().GetStrokeFromId((int)e.Stroke.GetPropertyData(inkList.GUID_strokeId));
                if ((bool)s.GetPropertyData(inkList.GUID_isDashed))
                {                    
                    inkList.getInstance().removeStrokeListByStartTime(s);
                }
                else
                {
                    inkList.getInstance().removeStrokeFromList(s);
                }

            }
        }

        /// <summary>
        /// Clears all ink, marks no video loaded and disables the overlay, so the ink handlers
        /// ignore input until media_is_opened runs again.
        /// </summary>
        public void videoRemoved()
        {
            BottomPenTools.getInstance().ClearAllInk();
            videoIsLoaded = false;
            inkCanvasOverlay.IsEnabled = false;
        }

        /// <summary>
        /// Sorts failures by exception message. When the inner message contains the first code, a
        /// warning is shown and the video is dropped from the library. When the message contains
        /// the second code, both players are stopped and closed, the selection and toolbars are
        /// cleared, and up to three times, one second apart, new players are built and the same
        /// video reopened, with a message if every try fails. A message naming Windows Media Player
        /// only shows a notice. Each failure is then logged.
        /// </summary>
        void currentVideo_MediaFailed(object sender, ExceptionEventArgs e)
        {

            if (e.ErrorException != null && e.ErrorException.InnerException != null && e.ErrorException.InnerException.Message.Contains("0xC00D0FEA"))
            {
                videoIsLoaded = false;
                System.Windows.MessageBox.Show(MultiLanguage.getInstance().getText(75), "SolneVan", MessageBoxButton.OK, MessageBoxImage.Warning);
                int id = ProjectLibrary.getInstance().currentVideoID;
                videoThumbnail vt = (ProjectLibrary.getInstance().stkpanelProjectLibrary.Children[id] as videoThumbnail);
                ProjectLibrary.getInstance().removeVideo(id);
                Library.getInstance().btnOpenReenable();
            }
            else
            {
                if (e.ErrorException != null && e.ErrorException.Message.Contains("0x8898050C"))
                {
                    videoIsLoaded = false;
                    MediaStop();
                    this.currentVideo.Close();
                    this.currentAudio.Close();
                    if (projectLibraryNS.ProjectLibrary.getInstance().currentVideoID != -1)
                    {
                        
                        (projectLibraryNS.ProjectLibrary.getInstance().stkpanelProjectLibrary.Children[projectLibraryNS.ProjectLibrary.getInstance().currentVideoID] as videoThumbnailNS.videoThumbnail).UnHighlight();
                        int i = ProjectLibrary.getInstance().currentVideoID;
                        // The retry loop below treats a currentVideoID other than -1 as a
                        // successful reopen.
                        ProjectLibrary.getInstance().currentVideoID = -1;
                        TopToolbarNS.TopToolbar.getInstance().videoRemoved();
                        videoStage.getInstance().videoRemoved();
                        SeekBar.getInstance().videoRemoved();
                        BottomToolbar.getInstance().videoRemoved();
                        BottomBookmarks.getInstance().videoRemoved();                        
                        SeekBar.getInstance().removeAllFlags();
                        int attempt;
                        for (attempt = 3; attempt > 0; attempt--)
                        {
                            Thread.Sleep(1000);
                            // Each try rebuilds the players on the UI thread and attaches the
                            // handlers again, since new instances have none; media_is_opened then
                            // runs bestFit, which points both displays at the new player. The 500
                            // ms sleep inside blocks the UI thread before the result is checked.
                            this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, (Func<object, object>)((_) =>
                            {
                                this.currentVideo = null;
                                this.currentAudio = null;
                                this.currentVideo = new MediaPlayer();
                                this.currentAudio = new MediaPlayer();
                                this.currentVideo.MediaFailed += new EventHandler<ExceptionEventArgs>(currentVideo_MediaFailed);
                                this.currentVideo.MediaOpened += new EventHandler(currentVideo_MediaOpened);
                                this.currentVideo.ScrubbingEnabled = true;
                                ProjectLibrary.getInstance().changeToVideo(i, true, true, true);
                                Thread.Sleep(500);
                                if (projectLibraryNS.ProjectLibrary.getInstance().currentVideoID != -1)
                                {
                                    if (Library.getInstance() != null)
                                    {
                                        Library.getInstance().btnOpenReenable();
                                    }
                                    media_is_opened();
                                }
                                return null;
                            }), null);
                            if (projectLibraryNS.ProjectLibrary.getInstance().currentVideoID != -1)
                            {
                                // Setting attempt to 0 ends the loop after a successful reopen.
                                attempt = 0;
                            }
                        }
                        if (projectLibraryNS.ProjectLibrary.getInstance().currentVideoID == -1)
                        {
                            // Shown only when all three tries left no video selected.
                            System.Windows.MessageBox.Show(MultiLanguage.getInstance().getText(87), "SolneVan", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        }
                    }
                }
                else if (e.ErrorException != null && e.ErrorException.Message.Contains("Windows Media Player"))
                {
                    System.Windows.MessageBox.Show(MultiLanguage.getInstance().getText(74), "SolneVan", MessageBoxButton.OK, MessageBoxImage.Hand);
                }
            }
            MainWindow.Log("Media Failed: " + e.ErrorException.Message);
        }

        /// <summary>
        /// Starts a drawing gesture: records the start time and closes an open info bookmark,
        /// playlist or project library panel; a press that closes the project library draws
        /// nothing. Otherwise, in ink mode with a loaded video, no mouse capture and a pen that is
        /// not inverted, it starts a text box, a shape or a line. The overlay then captures the
        /// mouse so MouseMove and MouseUp receive the rest of the gesture.
        /// </summary>
        private void inkCanvasOverlay_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            tsStrokeBegin = getVideoPosition();
            if (BottomBookmarks.getInstance().btnInfoBookmark.Visibility == System.Windows.Visibility.Visible)
            {
                BottomBookmarks.getInstance().btnInfoBookmark_Uncheck();
            }
            if (TopToolbar.getInstance().btnPlaylist_IsChecked)
            {
                TopToolbar.getInstance().btnPlaylist_Uncheck(true);
            }
            if (TopToolbar.getInstance().btnProjectLibrary_IsChecked)
            {
                TopToolbar.getInstance().btnProjectLibrary_Uncheck();
            }
            else if (inkCanvasOverlay.EditingMode == InkCanvasEditingMode.Ink
            && videoStage.getInstance().videoIsLoaded && (Mouse.Captured == null)
              && (Stylus.CurrentStylusDevice == null || (Stylus.CurrentStylusDevice != null && Stylus.CurrentStylusDevice.Inverted == false)))
            {
                if (this.inkCanvasOverlay != null)
                {
                    if (BottomPenTools.textMode)
                    {
                        // Text mode places a new box at the press point, stores its position
                        // relative to the ink canvas, focuses it at Input priority once this
                        // handler has returned, and adds it to the current thumbnail's list; the
                        // manager then drops unused boxes other than this one.
                        VATextBox tb = new VATextBox(this, tsStrokeBegin, isPause, getVideoWidth());
                        this.mainVideoAndInkCanvas.Children.Add(tb);
                        tb.UpdateLayout();
                        tb.setRelativeBoxPoint();
                        double x = e.GetPosition(mainVideoAndInkCanvas).X;
                        double y = e.GetPosition(mainVideoAndInkCanvas).Y;
                        Canvas.SetLeft(tb, x);
                        Canvas.SetTop(tb, y);
                        Point p = m_tbManager.RelativeToInkCanvasPosition(x, y);

                        tb.m_Position.X = p.X;
                        tb.m_Position.Y = p.Y;                        

                        this.mainVideoAndInkCanvas.UpdateLayout();

                        this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Input, new Action(delegate()
                        {
                            tb.box.Focus();
                            Keyboard.Focus(tb.box);
                        }));
                        videoThumbnail th = ProjectLibrary.getInstance().stkpanelProjectLibrary.Children[ProjectLibrary.getInstance().currentVideoID] as videoThumbnail;                        
                        th.m_textBoxList.Add(tb);
                        m_tbManager.removeAllUnusedTextBoxExceptOne(tb);                       
                        
                    }
                    else
                    {
                        // Shape modes put a live shape element on the overlay; MouseUp turns it
                        // into strokes.
                        if (BottomPenTools.writingMode == BottomPenTools.WritingMode.Circle)
                        {
                            // The shape keeps the press time, which MouseUp stamps on its strokes.
                            shapeUtils = new videoAnalysis.Utils.ShapeUtils(e.GetPosition(inkCanvasOverlay).X, e.GetPosition(inkCanvasOverlay).Y, ShapeUtils.SHAPE.CIRCLE, BottomPenTools.getInstance().currentColor, tsStrokeBegin);
                            inkCanvasOverlay.Children.Add(shapeUtils.currentCircle);
                        }
                        else if (BottomPenTools.writingMode == BottomPenTools.WritingMode.Rectangle)
                        {
                            shapeUtils = new videoAnalysis.Utils.ShapeUtils(e.GetPosition(inkCanvasOverlay).X, e.GetPosition(inkCanvasOverlay).Y, ShapeUtils.SHAPE.RECTANGLE, BottomPenTools.getInstance().currentColor, tsStrokeBegin);
                            inkCanvasOverlay.Children.Add(shapeUtils.currentRec);

                        }
                        else
                        {
                            // Other modes start a two-point stroke at the press point; in
                            // straight-line and arrow modes MouseMove then moves its end.
                            List<StylusPoint> l = new List<StylusPoint>();
                            l.Add(new StylusPoint(e.GetPosition(inkCanvasOverlay).X, e.GetPosition(inkCanvasOverlay).Y));
                            stkLine = new Stroke(new StylusPointCollection(l), inkCanvasOverlay.DefaultDrawingAttributes.Clone());
                            stkLine.StylusPoints.Add(new StylusPoint(e.GetPosition(inkCanvasOverlay).X, e.GetPosition(inkCanvasOverlay).Y));
                            // Start time and pause flag are set now, so the stroke keeps the time
                            // of the press.
                            stkLine.AddPropertyData(inkList.GUID_startTime, tsStrokeBegin);
                            stkLine.AddPropertyData(inkList.GUID_isPause, isPause);

                            // Both points are still the press point, so the rotated points equal
                            // it as well; the visible head comes from GetArrow on mouse move.
                            if (BottomPenTools.writingMode == BottomPenTools.WritingMode.Arrows)
                            {
                                Point ini = stkLine.StylusPoints.ElementAt(0).ToPoint();
                                Point fin = stkLine.StylusPoints.ElementAt(1).ToPoint();
                                Point arrowPoint1 = new Point(),
                                      arrowPoint2 = new Point();

                                // Rotates the shaft vector by plus and minus ARROW_ANGLE about the
                                // start point.
                                arrowPoint1.X = (int)(Math.Cos(ARROW_ANGLE) * (fin.X - ini.X) - Math.Sin(ARROW_ANGLE) * (fin.Y - ini.Y) + ini.X);
                                arrowPoint1.Y = (int)(Math.Sin(ARROW_ANGLE) * (fin.X - ini.X) + Math.Cos(ARROW_ANGLE) * (fin.Y - ini.Y) + ini.Y);

                                arrowPoint2.X = (int)(Math.Cos((-1.0) * ARROW_ANGLE) * (fin.X - ini.X) - Math.Sin((-1.0) * ARROW_ANGLE) * (fin.Y - ini.Y) + ini.X);
                                arrowPoint2.Y = (int)(Math.Sin((-1.0) * ARROW_ANGLE) * (fin.X - ini.X) + Math.Cos((-1.0) * ARROW_ANGLE) * (fin.Y - ini.Y) + ini.Y);

                                 stkLine.StylusPoints.Add(new StylusPoint(arrowPoint1.X, arrowPoint1.Y));
                                 stkLine.StylusPoints.Add(new StylusPoint(fin.X, fin.Y));
                                 stkLine.StylusPoints.Add(new StylusPoint(arrowPoint2.X, arrowPoint2.Y));
                            }
                            

                            

                            inkCanvasOverlay.Strokes.Add(stkLine);
                        }
                    }
                    // Text mode skips the capture, so the new box keeps input.
                    if(!BottomPenTools.textMode)
                        Mouse.Capture(inkCanvasOverlay);
                }

            }
        }

        public void setTextOnCanvas(VATextBox a_tb, double x, double y)
        {
        }

        /// <summary>
        /// Ends the gesture if the overlay still holds the mouse capture. Shapes are converted into
        /// one stroke plus further strokes from the converter; every part gets one new line id, the
        /// press time and the pause flag, and goes into inkList and on screen. In dashed mode the
        /// stroke is replaced by its tear-down segments.
        /// </summary>
        private void inkCanvasOverlay_MouseUp(object sender, MouseButtonEventArgs e)
        {
            if ((!BottomPenTools.textMode) && this.inkCanvasOverlay != null && inkCanvasOverlay.EditingMode == InkCanvasEditingMode.Ink
            && videoStage.getInstance().videoIsLoaded && (Mouse.Captured != null) && (Mouse.Captured == inkCanvasOverlay)
              && (Stylus.CurrentStylusDevice == null || (Stylus.CurrentStylusDevice != null && Stylus.CurrentStylusDevice.Inverted == false)))
            {                
                Guid guid = Guid.NewGuid();
                List<Stroke> strokeList = new List<Stroke>();
                VideoStageUtils vsu = new VideoStageUtils();
                // Capture is released before any work; stkLine is cleared at the end, so the next
                // press starts fresh.
                Mouse.Capture(null);
                if (BottomPenTools.writingMode == BottomPenTools.WritingMode.Circle)
                {
                    // The converter returns the main stroke and fills strokeList through its out
                    // parameter; the fill setting is passed along.
                    stkLine = shapeUtils.ConvertCircleToStroke(BottomPenTools.btnFill_isChecked, out strokeList);
                    stkLine.AddPropertyData(inkList.GUID_startTime, shapeUtils.tsStrokeBegin);
                    stkLine.AddPropertyData(inkList.GUID_isPause, isPause);
                    stkLine.AddPropertyData(inkList.GUID_sameLine, (object)guid.ToString());
                    inkCanvasOverlay.Children.Remove(shapeUtils.currentCircle);
                }
                else if (BottomPenTools.writingMode == BottomPenTools.WritingMode.Rectangle)
                {
                    stkLine = shapeUtils.ConvertRectangleToStroke(BottomPenTools.btnFill_isChecked, out strokeList);
                    stkLine.AddPropertyData(inkList.GUID_sameLine, (object)guid.ToString());
                    stkLine.AddPropertyData(inkList.GUID_startTime, shapeUtils.tsStrokeBegin);
                    stkLine.AddPropertyData(inkList.GUID_isPause, isPause);

                    inkCanvasOverlay.Children.Remove(shapeUtils.currentRec);
                }

                long videoPosition = getVideoPosition();

                if (stkLine != null)
                {

                    // The whole stroke is removed from both overlays and replaced by its segments,
                    // with stkLine itself taken out of the list.
                    if (BottomPenTools.btnDashed_isChecked)
                    {
                        inkCanvasOverlay.Strokes.Remove(stkLine);
                        secondaryVideoInkCanvasOverlay.removeLastStroke();
                        secondaryVideoInkCanvasOverlay.Strokes.Remove(stkLine);

                        VAInkUtils vainku = new VAInkUtils();

                        bool arrowFormated = (BottomPenTools.writingMode == BottomPenTools.WritingMode.Arrows) ? true : false;

                        List<List<Point>> arrowPoints;
                        strokeList.AddRange(vainku.StrokeTearDown(stkLine, out arrowPoints, arrowFormated));
                        strokeList.Remove(stkLine);


                        // Each part gets the press time copied from stkLine, replacing any start
                        // time AddStrokeProperties set.
                        foreach (Stroke s in strokeList)
                        {
                            Stroke strk = s;
                            strk.AddPropertyData(inkList.GUID_sameLine, (object)guid.ToString());
                            vsu.AddStrokeProperties(strk, videoPosition);
                            strk.AddPropertyData(inkList.GUID_startTime, stkLine.GetPropertyData(inkList.GUID_startTime));
                            strk.AddPropertyData(inkList.GUID_isPause, isPause);
                            inkList.getInstance().addStrokeToList(strk);
                        }

                        vsu.PutStrokesOnScreenTransformed(strokeList, inkCanvasOverlay, secondaryVideoInkCanvasOverlay);
                    }
                    else
                    {
                        foreach (var s in strokeList)
                        {
                            Stroke strk = s;
                            strk.AddPropertyData(inkList.GUID_sameLine, guid.ToString());
                            vsu.AddStrokeProperties(strk, videoPosition);
                            strk.AddPropertyData(inkList.GUID_startTime, stkLine.GetPropertyData(inkList.GUID_startTime));
                            strk.AddPropertyData(inkList.GUID_isPause, isPause);
                            inkList.getInstance().addStrokeToList(strk);

                        }
                        // Line and arrow strokes have been on the overlay since mouse down, so
                        // only their stored properties are added; shape strokes come from the
                        // converter and are put on screen next.
                        vsu.AddStrokeProperties(stkLine, videoPosition);
                        stkLine.AddPropertyData(inkList.GUID_sameLine, guid.ToString());
                        inkList.getInstance().addStrokeToList(stkLine);
                       
                        if ((BottomPenTools.writingMode == BottomPenTools.WritingMode.Circle || BottomPenTools.writingMode == BottomPenTools.WritingMode.Rectangle) && !BottomPenTools.btnDashed_isChecked)
                        {
                            List<Stroke> strokes = new List<Stroke>();
                            strokes.Add(stkLine);
                            vsu.PutStrokesOnScreenTransformed(strokes, inkCanvasOverlay, secondaryVideoInkCanvasOverlay);
                        }
                        // Extra shape strokes go on screen last; in line modes this list is empty.
                        vsu.PutStrokesOnScreenTransformed(strokeList, inkCanvasOverlay, secondaryVideoInkCanvasOverlay);

                    }
                }

                stkLine = null;
            }


        }

        /// <summary>
        /// While the overlay holds capture, resizes the live shape, or in line modes trims stkLine
        /// to its first point and adds the current end, kept one pixel inside the overlay. Arrows
        /// only get a head once the shaft is longer than 20 pixels. Example: on a 300 by 200
        /// overlay a pointer at (350, -5) gives an end at (299, 1).
        /// </summary>
        private void inkCanvasOverlay_MouseMove(object sender, MouseEventArgs e)
        {            
            if ((!BottomPenTools.textMode) && this.inkCanvasOverlay != null && inkCanvasOverlay.EditingMode == InkCanvasEditingMode.Ink
            && videoStage.getInstance().videoIsLoaded && (Mouse.Captured != null) && (Mouse.Captured == inkCanvasOverlay)
              && (stkLine != null || BottomPenTools.writingMode == BottomPenTools.WritingMode.Circle || BottomPenTools.writingMode == BottomPenTools.WritingMode.Rectangle)
              && (Stylus.CurrentStylusDevice == null || (Stylus.CurrentStylusDevice != null && Stylus.CurrentStylusDevice.Inverted == false)))
            {
                Point currentPoint = e.GetPosition(inkCanvasOverlay);

                if (BottomPenTools.writingMode == BottomPenTools.WritingMode.Circle)
                {
                    shapeUtils.setNewShapePosition(currentPoint, ShapeUtils.SHAPE.CIRCLE, secondaryVideoInkCanvasOverlay);
                }else if (BottomPenTools.writingMode == BottomPenTools.WritingMode.Rectangle)
                {
                    shapeUtils.setNewShapePosition(currentPoint, ShapeUtils.SHAPE.RECTANGLE, secondaryVideoInkCanvasOverlay);
                }
                else
                {               
                    Point ini = stkLine.StylusPoints.ElementAt(0).ToPoint();
                    
                    currentPoint.X = Math.Min(Math.Max(currentPoint.X, 1), inkCanvasOverlay.Width - 1);
                    currentPoint.Y = Math.Min(Math.Max(currentPoint.Y, 1), inkCanvasOverlay.Height - 1);
                    double dot = Math.Sqrt(Math.Pow(currentPoint.X - ini.X, 2) + Math.Pow(currentPoint.Y - ini.Y, 2));

                    // Every point after the first is dropped, so points from the previous move,
                    // including any arrowhead, are rebuilt each time.
                    while (stkLine.StylusPoints.Count > 1)
                        stkLine.StylusPoints.RemoveAt(1);

                    if (BottomPenTools.writingMode == BottomPenTools.WritingMode.StraightLines)
                    {
                        stkLine.StylusPoints.Add(new StylusPoint(Math.Min(Math.Max(e.GetPosition(inkCanvasOverlay).X, 1), inkCanvasOverlay.Width - 1), Math.Min(Math.Max(e.GetPosition(inkCanvasOverlay).Y, 1), inkCanvasOverlay.Height - 1)));
                    }
                    else if (BottomPenTools.writingMode == BottomPenTools.WritingMode.Arrows)
                    {
                        // Up to 20 pixels the arrow is a plain line with no head.
                        if (dot > 20)
                        {
                            stkLine.StylusPoints.Add(new StylusPoint(currentPoint.X, currentPoint.Y));
                            VideoStageUtils vsu = new VideoStageUtils();
                            // The head is built from the start to the current point with the fixed
                            // angle and length bounds, working on stkLine's point list.
                            vsu.GetArrow(ini, currentPoint, ARROW_ANGLE, MAX_ARROWLENGTH_INPIXELSPACE, MIN_ARROWLENGTH_INPIXELSPACE, stkLine.StylusPoints);
                            
                        }                                                
                        else
                            stkLine.StylusPoints.Add(new StylusPoint(Math.Min(Math.Max(e.GetPosition(inkCanvasOverlay).X, 1), inkCanvasOverlay.Width - 1), Math.Min(Math.Max(e.GetPosition(inkCanvasOverlay).Y, 1), inkCanvasOverlay.Height - 1)));

                    }
                }
            }
        }

        /// <summary>
        /// The eraser end of a pen gets the standard cursor, laser-pen mode the custom one; other
        /// modes keep the current setting.
        /// </summary>
        private void inkCanvasOverlay_StylusInRange(object sender, StylusEventArgs e)
        {
            if (Stylus.CurrentStylusDevice != null)
            {
                if (Stylus.CurrentStylusDevice.Inverted)
                {
                    inkCanvasOverlay.UseCustomCursor = false;
                }
                else if (BottomPenTools.writingMode == BottomPenTools.WritingMode.LaserPen)
                {
                    inkCanvasOverlay.UseCustomCursor = true;
                }
            }
        }

        /// <summary>
        /// Runs MediaPause on the UI thread at Send priority and waits for it, so other threads can
        /// pause.
        /// </summary>
        public void ExternalMediaPause()
        {
            this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Send, (System.Threading.ThreadStart)delegate()
            {
                MediaPause();
            });
        }

        /// <summary>
        /// Used by tickerPlay from the timer thread: an optional time is seeked first, then
        /// playback goes through the bottom controls.
        /// </summary>
        public void ExternalMediaPlay(TimeSpan? initialTime = null)
        {
            this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Send, (System.Threading.ThreadStart)delegate()
            {
                if (initialTime != null && initialTime.HasValue)
                {
                    setMediaPosition(initialTime.Value);
                }
                BottomControls.getInstance().play();
            });
        }

        /// <summary>
        /// Seeks by whole seconds, clamping below at 0; a target at or past the end is ignored.
        /// Example: at 3 s a delta of -5 goes to 0; at 58 s in a 60 s video, +5 does nothing. Ink
        /// is reset for the new time.
        /// </summary>
        public void MediaSeekDelta(int seconds)
        {
            long delta = seconds * TimeSpan.TicksPerSecond;

            if (this.currentVideo != null)
            {
                if (this.currentVideo.Position.Ticks + delta < 0)
                {
                    delta = -1 * this.currentVideo.Position.Ticks;
                }

                if (this.currentVideo.Position.Ticks + delta < this.currentVideo.NaturalDuration.TimeSpan.Ticks)
                {
                    TimeSpan newts = new TimeSpan(this.currentVideo.Position.Ticks + delta);
                    this.setMediaPosition(newts);
                    this.resetAndRecalculateInk(newts);
                }
            }
        }

        /// <summary>
        /// Plays the video and handles the separate audio: at any speed other than 1 the audio is
        /// paused; resuming a pause without a speed change continues the audio where it stopped;
        /// otherwise the audio is moved to the video position, clamped to its length, before
        /// playing. Then isPause and the speed-changed flag are cleared.
        /// </summary>
        public void MediaPlay()
        {
            Console.WriteLine("Media Play: " + this.currentVideo.Position);
            this.currentVideo.Play();
            if (mediaHasAudioFile)
            {
                if (currentVideo.SpeedRatio != 1)
                {
                    currentAudio.Pause();
                }
                else if (isPause && !BottomControls.getInstance().speedChanged)
                {
                    currentAudio.Play();
                }
                else
                {
                    if (currentAudio.NaturalDuration.HasTimeSpan)
                    {
                        if (currentAudio.NaturalDuration.TimeSpan.Ticks >= currentVideo.Position.Ticks)
                            currentAudio.Position = new TimeSpan(currentVideo.Position.Ticks);
                        else currentAudio.Position = new TimeSpan(currentAudio.NaturalDuration.TimeSpan.Ticks);
                    }
                    else
                    {
                        currentAudio.Position = new TimeSpan(0);
                    }

                    currentAudio.Play();
                }
            }
            isPause = false;
            if (BottomControls.getInstance() != null && BottomControls.getInstance().speedChanged)
            {
                BottomControls.getInstance().speedChanged = false;
            }
        }

        public void MediaStop()
        {
            this.currentVideo.Stop();
            if (mediaHasAudioFile)
            {
                currentAudio.Stop();
            }

        }

        /// <summary>
        /// Sets isPause, which tickerPlay and the stroke pause logic read.
        /// </summary>
        public void MediaPause()
        {
            this.currentVideo.Pause();
            isPause = true;
            if (mediaHasAudioFile)
            {
                currentAudio.Pause();
            }
        }

        /// <summary>
        /// Overlay width rounded to an int, read through the dispatcher; new text boxes take it as
        /// the width they were placed at.
        /// </summary>
        public int getVideoWidth()
        {
            double width = 0;
            this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, (System.Threading.ThreadStart)delegate()
            {
                width = videoStage.getInstance().inkCanvasOverlay.Width;
            });
            return Convert.ToInt32(width);
        }
    }
}
