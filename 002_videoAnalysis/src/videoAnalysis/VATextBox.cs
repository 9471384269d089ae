/*
 * Implements a timed text annotation shown over a video stage. Each instance owns a ViewModel set
 * as its DataContext, so the toolbar handlers change text, colors and font size only by setting
 * model properties that the bindings pick up. Both constructors run Init, which builds the model,
 * records the parent stage, start time and position, and prepares an opacity fade-out whose length
 * comes from VideoSettings. Removing the box, hiding the other boxes and dragging are handed to
 * the parent's m_tbManager; the move button forwards mouse down, move and up in that order. Font
 * size is kept proportional to a resolution value, and endTime adds the laser duration to the
 * start time.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using videoStageNS;

namespace videoAnalysis
{
    /// <summary>
    /// Interaction logic for VATextBox.xaml
    /// </summary>
    public partial class VATextBox : UserControl
    {
        private System.Windows.Forms.ColorDialog m_colorDialog;
        public ViewModel m_model;
        private videoStage m_parent;
        public long m_startTime = 0;
        private enum ANIMATING_STATE
        {
            STOPPED = 0,
            RUNNING = 1
        };
        public bool m_isPause = false;
        public Point m_Position;
        public DoubleAnimation m_fadeOutAnimation;
        public bool m_isAnimating = false;
        public int m_Resolution;
        private Point _relativeBoxPoint;

        /// <summary>
        /// Rebuilds a box with given content, then hides the tools and moves focus off the text so
        /// it starts in display mode rather than editing mode.
        /// </summary>
        public VATextBox(videoStage a_parent, long a_startTime, bool a_isPause, string a_text, bool a_transparentBGColor, string a_textColor, string a_bgColor, double a_fontSize, double a_x, double a_y, int a_resolution)
        {
            Init(a_parent, a_startTime, a_isPause, a_x, a_y, a_resolution);

            m_model.text = a_text;
            // Order matters: the transparentBGButton setter overwrites bgColor with "Transparent"
            // or the model's remembered color, so bgColor is assigned after it to keep the passed
            // color.
            m_model.transparentBGButton = a_transparentBGColor;
            m_model.textColor = a_textColor;
            m_model.bgColor = a_bgColor;
            m_model.fontSize = a_fontSize;

            // Hide buttons
            hideButtons();
            // Set focus to root
            removeFocus();
        }

        /// <summary>
        /// Places the box at 0,0 with ViewModel defaults and, unlike the other constructor, leaves
        /// the buttons and focus as they are.
        /// </summary>
        public VATextBox(videoStage a_parent, long a_startTime, bool a_isPause, int a_resolution)
        {
            Init(a_parent, a_startTime, a_isPause, 0, 0, a_resolution);
        }

        private void Init(videoStage a_parent, long a_startTime, bool a_isPause, double a_x, double a_y, int a_resolution)
        {
            // Must run before the later lines, which read box.FontFamily from the loaded markup.
            this.InitializeComponent();
            // One dialog is reused for both text and background colors, so it opens on whichever
            // color was last picked with it.
            m_colorDialog = new System.Windows.Forms.ColorDialog();
            m_model = new ViewModel();
            DataContext = m_model;
            m_parent = a_parent;
            m_startTime = a_startTime;
            m_isPause = a_isPause;
            m_Position = new Point(a_x, a_y);

            // Laser Fade-Out Animation
            m_fadeOutAnimation = new DoubleAnimation();
            // No From value, so the fade starts from whatever opacity the box has when it begins.
            m_fadeOutAnimation.To = 0.0;
            m_fadeOutAnimation.BeginTime = TimeSpan.FromSeconds(0.0);
            m_fadeOutAnimation.Duration = TimeSpan.FromSeconds(VideoSettings.stLaserFadeOutDuration);
            // With FillBehavior.Stop the animated value is released at the end and opacity would
            // jump back to its local value; the Completed handler sets Opacity to 0 so the box
            // stays invisible.
            m_fadeOutAnimation.FillBehavior = FillBehavior.Stop;
            // Hide object after completion
            m_fadeOutAnimation.Completed += (s, e) =>
            {
                this.Opacity = 0;
                System.Threading.Thread.Sleep(20);
            };
            m_isAnimating = false;

            // Set fonts
            m_model.fontFamily = box.FontFamily;

            // Outside text mode the box ignores hit testing so clicks reach what lies beneath; the
            // flag is read only here, at construction.
            if (!BottomPenToolsNS.BottomPenTools.textMode)
            {
                IsHitTestVisible = false;
            }

            m_Resolution = a_resolution;
        }

        //Start to play
        public void startAnimation()
        {
            // The duration is re-read on every start so a changed setting applies to the next
            // play.
            m_fadeOutAnimation.Duration = TimeSpan.FromSeconds(VideoSettings.stLaserFadeOutDuration);
            m_isAnimating = true;
            //start the default animation (fade out with latency)
            this.BeginAnimation(UserControl.OpacityProperty, m_fadeOutAnimation);
        }

        // Method that changes the boolean value of transparent BG button
        private void transparentBGButton_Click(object sender, RoutedEventArgs e)
        {
            // Flipping the flag also switches bgColor through the model's setter.
            if (m_model.transparentBGButton)
            {
                m_model.transparentBGButton = false;
            }
            else
            {
                m_model.transparentBGButton = true;
            }
        }

        private void increaseTextButton_Click(object sender, RoutedEventArgs e)
        {
            m_model.increaseFontSize();
        }

        private void removeButton_Click(object sender, RoutedEventArgs e)
        {
            m_parent.m_tbManager.removeTextBox(this);
        }

        private void box_GotFocus(object sender, RoutedEventArgs e)
        {
            // The tools appear only in text mode, but the other boxes are hidden on every focus
            // regardless.
            if (tools.Visibility != Visibility.Visible && BottomPenToolsNS.BottomPenTools.textMode)
            {
                tools.Visibility = Visibility.Visible;
                box.BorderBrush = Brushes.AliceBlue;
                removeButton.Visibility = Visibility.Visible;
                hideButton.Visibility = Visibility.Visible;
            }
            m_parent.m_tbManager.hideAllTextBoxExceptOne(this);
        }

        private void hideButton_Click(object sender, RoutedEventArgs e)
        {
            // Closing an empty box deletes it instead of leaving an invisible box with no text.
            if (String.IsNullOrEmpty(box.Text))
            {
                m_parent.m_tbManager.removeTextBox(this);
            }
            else
            {
                hideButtons();
            }
        }

        public void removeFocus()
        {
            // Get root element to remove focus from box
            FrameworkElement fe = box.Parent as FrameworkElement;
            // Walks up from the box's parent to the first focusable ancestor; if none exists fe
            // ends as null and the scope's focused element is cleared.
            while (fe != null && fe != null && !fe.Focusable)
            {
                fe = fe.Parent as FrameworkElement;
            }

            DependencyObject scope = System.Windows.Input.FocusManager.GetFocusScope(box);
            System.Windows.Input.FocusManager.SetFocusedElement(scope, fe);
        }

        private void decreaseTextButton_Click(object sender, RoutedEventArgs e)
        {
            m_model.decreaseFontSize();
        }

        private void textColorButton_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.DialogResult result = m_colorDialog.ShowDialog();
            if (result == System.Windows.Forms.DialogResult.OK)
            {
                // Copies the WinForms ARGB channels into a WPF Color, whose string form
                // "#AARRGGBB" is what the model stores.
                m_model.textColor = System.Windows.Media.Color.FromArgb(m_colorDialog.Color.A, m_colorDialog.Color.R, m_colorDialog.Color.G, m_colorDialog.Color.B).ToString();
            }
        }

        private void bgTextColorButton_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.DialogResult result = m_colorDialog.ShowDialog();
            if (result == System.Windows.Forms.DialogResult.OK)
            {
                // Only saves the latest used color
                if (m_model.transparentBGButton)
                {
                    // While the background is transparent the pick is only remembered, and applied
                    // when transparency is turned off; in the else branch the color shows at once
                    // but is not remembered, so a later off-on-off toggle restores the remembered
                    // color instead.
                    m_model.setCurrentColor(System.Windows.Media.Color.FromArgb(m_colorDialog.Color.A, m_colorDialog.Color.R, m_colorDialog.Color.G, m_colorDialog.Color.B).ToString());
                }
                else
                {
                    m_model.bgColor = System.Windows.Media.Color.FromArgb(m_colorDialog.Color.A, m_colorDialog.Color.R, m_colorDialog.Color.G, m_colorDialog.Color.B).ToString();
                }
            }
        }

        private void moveButton_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // The manager owns the drag; this begin call must come before the move and end calls
            // are forwarded.
            m_parent.m_tbManager.beginMovingObject(sender, e, this);
        }

        private void moveButton_MouseUp(object sender, MouseButtonEventArgs e)
        {
            m_parent.m_tbManager.endMovingObject();
        }

        private void moveButton_MouseMove(object sender, MouseEventArgs e)
        {
            m_parent.m_tbManager.moveObject(sender, e);
        }

        // Get box translate position based on root
        public void setRelativeBoxPoint()
        {
            // Cached at call time, so the value goes stale after layout changes until this is
            // called again; the move button point below is instead recomputed on every read.
            relaviteBoxPoint = box.TranslatePoint(new System.Windows.Point(0, 0), root);
        }

        public System.Windows.Point relaviteBoxPoint
        {
            set { _relativeBoxPoint = value; }
            get
            {
                return _relativeBoxPoint;
            }
        }
        
        public System.Windows.Point relativeMoveButtonPoint
        {
            get
            {
                // Get moveButton translate position based on root
                return moveButton.TranslatePoint(new System.Windows.Point(0, 0), root); 
            }
        }

        // Hide all buttons and box's border
        public void hideButtons()
        {
            tools.Visibility = Visibility.Hidden;
            box.BorderBrush = Brushes.Transparent;
            removeButton.Visibility = Visibility.Hidden;
            hideButton.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// IsVisible is also false when the control or an ancestor is hidden, not only when the
        /// tools are Hidden.
        /// </summary>
        public bool isEditing { get { return tools.IsVisible; } }

        public void updateTextSizeByResolution(int a_newResolution)
        {
            // Rescales in proportion, e.g. 24 at resolution 720 moving to 1080 gives 24 / 720 *
            // 1080 = 36; the min and max font bounds are not applied, and a zero m_Resolution
            // gives infinity or NaN rather than an exception.
            m_model.fontSize = m_model.fontSize / m_Resolution * a_newResolution;
            m_Resolution = a_newResolution;
        }

        public long endTime
        {
            // The duration in seconds times 10,000 ticks per millisecond times 1000 gives ticks,
            // so 3 s adds 30,000,000 ticks; the cast truncates any fraction.
            get { return m_startTime + (long)(VideoSettings.stLaserDuration * ((double)TimeSpan.TicksPerMillisecond * (double)1000)); }
        }
    };
}
