/*
 * Shows a borderless, transparent, topmost splash window. It has a "Loading" caption and two
 * bullet elements that cross-fade while stepping along a row of slots. A DispatcherTimer drives
 * the animation, and each tick scales the opacity change by the real time elapsed since the
 * previous tick. That keeps the fade speed steady even when ticks arrive late. On Loaded, the
 * window is re-centred on the primary screen's working area, converted to device-independent
 * units. Window_Closing stops the timer.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;

namespace videoAnalysis
{
    /// <summary>
    /// Interaction logic for LoadingSplashViewWPF.xaml
    /// </summary>
    public partial class LoadingSplashViewWPF : Window
    {
        #region Private Members

        private TextBlock m_CopyRightLabel;

        private const Int32 BULLET_ANIMATION_FRAME_RATE = 60;// Animate bullet at 60 FPS
        private DispatcherTimer m_BulletAnimationTimer = null;
        /// <summary>
        /// Canvas position of the bullet row. Each slot sits BULLET_X_DELTA further right than the
        /// one before.
        /// </summary>
        private const Int32 BULLET_Y_BASE_OFFSET = 362;
        private const Int32 BULLET_X_DELTA = 25;
        private const Int32 BULLET_X_BASE_OFFSET = 158;
        /// <summary>
        /// Opacity change per elapsed millisecond, so one full cross-fade takes about 1/0.003 ≈ 333
        /// ms.
        /// </summary>
        private const Double BULLET_FADEOUT_RATE = 0.003;
        /// <summary>
        /// currentPos wraps when it reaches BULLET_SLOTS - 1. That keeps bullet1 in slots 0..5 and
        /// bullet2 in slots 1..6, so x ranges from 158 to 308.
        /// </summary>
        private const Int32 BULLET_SLOTS = 7;
        /// <summary>
        /// DateTime.MinValue marks that no tick has run yet.
        /// </summary>
        private DateTime startTime;
        private Int32 currentPos;

        #endregion Private Members

        #region Constructors

        public LoadingSplashViewWPF()
        {
            startTime = DateTime.MinValue;
            currentPos = 0;

            this.AllowsTransparency = true;
            this.WindowStyle = WindowStyle.None;
            this.Topmost = true;
            this.ShowInTaskbar = false;
            this.WindowStartupLocation = WindowStartupLocation.CenterScreen;

            InitializeComponent();

            m_CopyRightLabel = new TextBlock();
            m_CopyRightLabel.FontFamily = new FontFamily("Arial");
            m_CopyRightLabel.FontSize = 24;
            m_CopyRightLabel.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromRgb(30, 32, 81));
            m_CopyRightLabel.Text = "Loading";
            m_CopyRightLabel.TextAlignment = TextAlignment.Center;
            Canvas.SetTop(m_CopyRightLabel, 321);
            Canvas.SetLeft(m_CopyRightLabel, 95);
            m_CopyRightLabel.Width = 290;
            m_CopyRightLabel.Height = 40;
            m_CopyRightLabel.IsEnabled = false;
            m_CopyRightLabel.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("Transparent"));
            m_CopyRightLabel.TextWrapping = TextWrapping.Wrap;

            Canvas.SetTop(loadingBullet1, BULLET_Y_BASE_OFFSET);
            Canvas.SetLeft(loadingBullet1, BULLET_X_BASE_OFFSET);
            Canvas.SetTop(loadingBullet2, BULLET_Y_BASE_OFFSET);
            Canvas.SetLeft(loadingBullet2, BULLET_X_BASE_OFFSET + BULLET_X_DELTA);

            loadingBullet1.Opacity = 1;
            loadingBullet2.Opacity = 0;

            m_BulletAnimationTimer = new DispatcherTimer();
            // Integer division gives 1000/60 = 16 ms, about 62 ticks per second.
            m_BulletAnimationTimer.Interval = TimeSpan.FromMilliseconds(1000 / BULLET_ANIMATION_FRAME_RATE);
            m_BulletAnimationTimer.Tick += new EventHandler(BulletAnimation_Tick);
            m_BulletAnimationTimer.Start();

            // Sizes the window to the background image's natural size, in device-independent
            // units.
            this.Width = backgroundImage.Source.Width;
            this.Height = backgroundImage.Source.Height;

            this.Loaded += (b, e) => {
                PresentationSource source = PresentationSource.FromVisual(this);
                if (source != null)
                {
                    // TransformFromDevice converts device pixels to WPF units. For example, a
                    // 1920-pixel working area at 150% scaling has M11 ≈ 0.667, which gives 1280.
                    double deviceWidth = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Width * source.CompositionTarget.TransformFromDevice.M11;
                    double deviceHeight = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Height * source.CompositionTarget.TransformFromDevice.M22;
                    // Centres the window and offsets it by the screen's bounds origin.
                    this.Left = System.Windows.Forms.Screen.PrimaryScreen.Bounds.X + ((deviceWidth - this.Width) / 2);
                    this.Top = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Y + ((deviceHeight - this.Height) / 2);
                }
            };

            loadingSplashCanvas.Children.Add(m_CopyRightLabel);
        }
        #endregion Constructors

        #region Private Methods
        void BulletAnimation_Tick(object sender, EventArgs e)
        {
            // The first tick only records the time, so the opacities do not jump by the whole
            // interval since construction.
            if (startTime != DateTime.MinValue)
            {
                TimeSpan diff = DateTime.Now - startTime;
                startTime = DateTime.Now;

                // Bullet1 fades out while bullet2 fades in by the same amount. A 16 ms tick moves
                // each one by about 0.048.
                loadingBullet1.Opacity -= BULLET_FADEOUT_RATE * diff.TotalMilliseconds;
                loadingBullet2.Opacity += BULLET_FADEOUT_RATE * diff.TotalMilliseconds;

                // Once bullet1 has fully faded, both opacities are reset and the pair moves one
                // slot to the right.
                if (loadingBullet1.Opacity <= 0)
                {
                    loadingBullet1.Opacity = 1;
                    loadingBullet2.Opacity = 0;
                    currentPos++;
                    // Wraps back to the first slot before bullet2 at currentPos + 1 would pass the
                    // last slot.
                    if (currentPos == BULLET_SLOTS - 1)
                    {
                        currentPos = 0;
                    }
                    Canvas.SetLeft(loadingBullet1, BULLET_X_BASE_OFFSET + currentPos * BULLET_X_DELTA);
                    Canvas.SetLeft(loadingBullet2, BULLET_X_BASE_OFFSET + (currentPos + 1) * BULLET_X_DELTA);
                }
            }
            else
            {
                startTime = DateTime.Now;
            }
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Stops the ticks so they do not keep changing elements after the window closes.
            if (m_BulletAnimationTimer != null) m_BulletAnimationTimer.Stop();
        }
        #endregion Private Methods

        private void loadingSplashCanvas_MouseDown(object sender, MouseButtonEventArgs e)
        {
        }

    }
}
