/*
 * Drives the annotation toolbar that sets up ink drawing on the video stage's InkCanvas overlay.
 * Every tool button ends up in changePen. That method maps a mode, color, laser duration and
 * thickness onto the overlay's editing mode and default drawing attributes, and records them in
 * static fields. The shape, straight-line, arrow, eraser and text tools exclude one another: each
 * of their Check methods first calls the other tools' Uncheck methods, several of which fall back
 * to LaserPen, and only then applies its own mode, so the last changePen call wins. Button state
 * is kept in boolean flags plus an image swapped in as the second child of each button panel,
 * while hover handlers share one glow effect and a singleton reference gives other code access to
 * the control.
 */
namespace BottomPenToolsNS
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Media.Effects;
    using System.Windows.Shapes;

    /// <summary>
    /// Implementation of "Bottom Pen Tools." The bottom pen tools
    /// are the tools that lie within the yellow anotation box under
    /// the video stage on the main client window
    /// </summary>
    public partial class BottomPenTools : UserControl
    {
        // static instance of the single Bottom Pen Tools control
        private static BottomPenTools singletonInstance = null;
        /// <summary>
        /// Public static toggle states for the dashed, fill, rectangle and ellipse buttons, the
        /// Bezier button (btnArrowHead_isChecked) and text mode. Because they are static they can
        /// be read without the instance. Each is set only by its matching button handlers below.
        /// </summary>
        public static bool btnDashed_isChecked = false;
        public static bool btnFill_isChecked = false;
        public static bool btnRect_isChecked = false;
        public static bool btnEllipse_isChecked = false;
        public static bool btnArrowHead_isChecked = false;
        /// <summary>
        /// True while text mode is on. btnTextMode_Check and btnTextMode_Uncheck keep it in step
        /// with the text button image and the text box manager.
        /// </summary>
        public static bool textMode = false;

        // the color currently set on the annotation pen
        public Color currentColor;

        // glow effect used to highlight the hovered controls
        private DropShadowEffect og = new DropShadowEffect();

        /// <summary>
        /// Private toggle states. The straight, arrow and eraser flags guard their own Check and
        /// Uncheck methods, so a repeated call changes nothing and other tools can call Uncheck
        /// freely.
        /// </summary>
        private bool btnStraight_isChecked = false;
        private bool btnArrow_isChecked = false;
        private bool btnEraser_isChecked = false;
        private bool btnText_isChecked = false;

        // enum for the colors the annotation pen can be set to
        public enum PenColor
        {
            /// <summary>
            /// Unchange (0) tells changePen to leave the current color alone; it matches no case in
            /// the color switch.
            /// </summary>
            Unchange = 0,
            White = 1,
            Black = 2,
            Red = 3,
            Blue = 4,
            Green = 5,
            Yellow = 6,
        }

        // public static member holding the user's duration of the laser pen
        public static long laserDuration;

        // public static member to hold the User's writing tool configuration
        public static WritingMode writingMode;

        // enum for the modes the annotation pen can enter
        public enum WritingMode
        {
            /// <summary>
            /// LaserPen is freehand ink, and the shape modes set the InkCanvas to collect no ink.
            /// Unchange matches no case in changePen, so the mode is left as it is. LaserPen is the
            /// default value 0, so writingMode holds it before any call.
            /// </summary>
            LaserPen = 0,
            EraseByStroke,
            StraightLines,
            Arrows,
            Circle,
            Rectangle,
            Unchange
        }

        // public static member for the pen thickness
        public static PenThickness penThick;

        // enum for pen thickness
        public enum PenThickness
        {
            /// <summary>
            /// Each value is also the stroke width and height that changePen sets; for example,
            /// Medium gives 5 by 5. Unchange implicitly takes the next value, 9, and changePen
            /// skips it. Before the first changePen, penThick holds 0, which is no member, so
            /// SmallerThick and BiggerThick do nothing until then.
            /// </summary>
            Small = 2,
            Medium = 5,
            Big = 8,
            Unchange
        }

        /// <summary>
        /// Constructor for the Bottom Pen Tools. Calls
        /// InitializeComponent() and sets the instance
        /// to this
        /// </summary>
        public BottomPenTools()
        {
            // InitializeComponent must run first so that the named XAML elements used below exist.
            this.InitializeComponent();
            // Publishes this control through getInstance. A later instance would replace it, and
            // getInstance returns null until a constructor has run.
            BottomPenTools.singletonInstance = this;

            // Zero depth keeps the shadow centered under the element, so with the 15-unit blur it
            // shows as an even glow rather than an offset shadow.
            og.ShadowDepth = 0;
            og.Color = Color.FromRgb(156, 188, 3);
            og.BlurRadius = 15;

            //tooltips
            elSelectedColor.ToolTip = videoAnalysis.MultiLanguage.getInstance().getText(116);
            // Tooltips are looked up from MultiLanguage by numeric text id. Both pen images get
            // the same id, so the tooltip is the same whichever of the two is visible.
            cvPenThickness.ToolTip = videoAnalysis.MultiLanguage.getInstance().getText(117);
            btnEraseAll.ToolTip = videoAnalysis.MultiLanguage.getInstance().getText(118);
            btnEraser.ToolTip = videoAnalysis.MultiLanguage.getInstance().getText(119);
            btnStraight.ToolTip = videoAnalysis.MultiLanguage.getInstance().getText(120);
            btnArrow.ToolTip = videoAnalysis.MultiLanguage.getInstance().getText(121);
            btnPen_down.ToolTip = videoAnalysis.MultiLanguage.getInstance().getText(122);
            btnPen_released.ToolTip = videoAnalysis.MultiLanguage.getInstance().getText(122);

            // Fill starts disabled. Only btnRectCheck and btnEllipseCheck enable it, and their
            // Uncheck methods disable it again.
            btnFill.IsEnabled = false;
        }


        /// <summary>
        /// Singleton get method. Returns the instantiated instance
        /// </summary>
        public static BottomPenTools getInstance()
        {
            // Returns the most recently constructed instance, or null before any construction.
            return singletonInstance;
        }

        /// <summary>
        /// Changes the pen settings on the in stage InkCanvas
        /// </summary>
        public void changePen(WritingMode newMode, PenColor newColor, double newDelay, PenThickness newThickness)
        {
            // When the video stage has no instance, nothing is changed at all, including the
            // static fields, the laser duration and the thickness markers.
            if (videoStageNS.videoStage.getInstance() != null)
            {
                // Set the new writing mode for the canvas
                switch (newMode)
                {
                    // Only the listed modes change anything. Unchange falls through, so
                    // writingMode, the editing mode and the cursor stay as they are.
                    case WritingMode.LaserPen:
                        BottomPenTools.writingMode = BottomPenTools.WritingMode.LaserPen;
                        // Ink mode lets the overlay collect freehand strokes, shown with the
                        // custom cursor.
                        videoStageNS.videoStage.getInstance().inkCanvasOverlay.EditingMode = System.Windows.Controls.InkCanvasEditingMode.Ink;
                        videoStageNS.videoStage.getInstance().inkCanvasOverlay.UseCustomCursor = true;
                        break;
                    case WritingMode.EraseByStroke:
                        BottomPenTools.writingMode = BottomPenTools.WritingMode.EraseByStroke;
                        // Touching a stroke removes it whole; the standard cursor is used.
                        videoStageNS.videoStage.getInstance().inkCanvasOverlay.EditingMode = System.Windows.Controls.InkCanvasEditingMode.EraseByStroke;
                        videoStageNS.videoStage.getInstance().inkCanvasOverlay.UseCustomCursor = false;
                        break;
                    case WritingMode.StraightLines:
                        BottomPenTools.writingMode = BottomPenTools.WritingMode.StraightLines;
                        // EditingMode None stops the InkCanvas from collecting or erasing strokes
                        // itself. This is the same for every shape mode, so only writingMode tells
                        // StraightLines, Arrows, Rectangle and Circle apart.
                        videoStageNS.videoStage.getInstance().inkCanvasOverlay.EditingMode = System.Windows.Controls.InkCanvasEditingMode.None;
                        videoStageNS.videoStage.getInstance().inkCanvasOverlay.UseCustomCursor = false;
                        break;
                    case WritingMode.Arrows:
                        BottomPenTools.writingMode = BottomPenTools.WritingMode.Arrows;
                        videoStageNS.videoStage.getInstance().inkCanvasOverlay.EditingMode = System.Windows.Controls.InkCanvasEditingMode.None;
                        videoStageNS.videoStage.getInstance().inkCanvasOverlay.UseCustomCursor = false;
                        break;
                    case WritingMode.Rectangle:
                        BottomPenTools.writingMode = BottomPenTools.WritingMode.Rectangle;
                        videoStageNS.videoStage.getInstance().inkCanvasOverlay.EditingMode = System.Windows.Controls.InkCanvasEditingMode.None;
                        videoStageNS.videoStage.getInstance().inkCanvasOverlay.UseCustomCursor = false;
                        break;
                    case WritingMode.Circle:
                        BottomPenTools.writingMode = BottomPenTools.WritingMode.Circle;
                        videoStageNS.videoStage.getInstance().inkCanvasOverlay.EditingMode = System.Windows.Controls.InkCanvasEditingMode.None;
                        videoStageNS.videoStage.getInstance().inkCanvasOverlay.UseCustomCursor = false;
                        break;

                }

                // Set the new color for the annotation pen
                switch (newColor)
                {
                    // The chained assignment stores the color both on the overlay's default
                    // drawing attributes and in currentColor.
                    case PenColor.White:
                        this.currentColor = videoStageNS.videoStage.getInstance().inkCanvasOverlay.DefaultDrawingAttributes.Color = Colors.White;
                        // Picking a color while the eraser button is checked returns to drawing.
                        // btnEraser_Uncheck resets the eraser and calls changePen again with
                        // LaserPen and Unchange values, so this recursion stops after one level.
                        // The same check follows every color and thickness case.
                        if (videoStageNS.videoStage.getInstance().inkCanvasOverlay.EditingMode == InkCanvasEditingMode.EraseByStroke)
                        {
                            btnEraser_Uncheck();
                        }
                        break;
                    case PenColor.Black:
                        this.currentColor = videoStageNS.videoStage.getInstance().inkCanvasOverlay.DefaultDrawingAttributes.Color = Colors.Black;
                        if (videoStageNS.videoStage.getInstance().inkCanvasOverlay.EditingMode == InkCanvasEditingMode.EraseByStroke)
                        {
                            btnEraser_Uncheck();
                        }
                        break;
                    case PenColor.Red:
                        this.currentColor = videoStageNS.videoStage.getInstance().inkCanvasOverlay.DefaultDrawingAttributes.Color = Colors.Red;
                        if (videoStageNS.videoStage.getInstance().inkCanvasOverlay.EditingMode == InkCanvasEditingMode.EraseByStroke)
                        {
                            btnEraser_Uncheck();
                        }
                        break;
                    case PenColor.Blue:
                        this.currentColor = videoStageNS.videoStage.getInstance().inkCanvasOverlay.DefaultDrawingAttributes.Color = Colors.Blue;
                        if (videoStageNS.videoStage.getInstance().inkCanvasOverlay.EditingMode == InkCanvasEditingMode.EraseByStroke)
                        {
                            btnEraser_Uncheck();
                        }
                        break;
                    case PenColor.Green:
                        this.currentColor = videoStageNS.videoStage.getInstance().inkCanvasOverlay.DefaultDrawingAttributes.Color = Colors.Green;
                        if (videoStageNS.videoStage.getInstance().inkCanvasOverlay.EditingMode == InkCanvasEditingMode.EraseByStroke)
                        {
                            btnEraser_Uncheck();
                        }
                        break;
                    case PenColor.Yellow:
                        this.currentColor = videoStageNS.videoStage.getInstance().inkCanvasOverlay.DefaultDrawingAttributes.Color = Colors.Yellow;
                        if (videoStageNS.videoStage.getInstance().inkCanvasOverlay.EditingMode == InkCanvasEditingMode.EraseByStroke)
                        {
                            btnEraser_Uncheck();
                        }
                        break;

                }

                // Set the new delay for the clear timer if not negative
                if (newDelay >= 0)
                {
                    // A negative delay, such as the -1 that every caller in this control passes,
                    // leaves laserDuration unchanged. Otherwise the delay is stored as TimeSpan
                    // ticks of 100 ns each: 2.5 seconds becomes 25,000,000.
                    laserDuration = TimeSpan.FromSeconds(newDelay).Ticks;
                }

                // Set the new annotation pen thickness
                switch (newThickness)
                {
                    // Exactly one of the three highlight markers is made visible, and the stroke
                    // is made square at the enum's width. Unchange matches no case and leaves the
                    // markers, the width and penThick alone.
                    case PenThickness.Small:
                        this.penThicknessSmallHighlight.Visibility = System.Windows.Visibility.Visible;
                        this.penThicknessMedHighlight.Visibility = System.Windows.Visibility.Hidden;
                        this.penThicknessBigHighlight.Visibility = System.Windows.Visibility.Hidden;
                        videoStageNS.videoStage.getInstance().inkCanvasOverlay.DefaultDrawingAttributes.Width = 2;
                        videoStageNS.videoStage.getInstance().inkCanvasOverlay.DefaultDrawingAttributes.Height = 2;
                        // penThick must track the applied width, because SmallerThick and
                        // BiggerThick step from it.
                        BottomPenTools.penThick = BottomPenTools.PenThickness.Small;
                        if (videoStageNS.videoStage.getInstance().inkCanvasOverlay.EditingMode == InkCanvasEditingMode.EraseByStroke)
                        {
                            btnEraser_Uncheck();
                        }
                        break;
                    case PenThickness.Medium:
                        this.penThicknessSmallHighlight.Visibility = System.Windows.Visibility.Hidden;
                        this.penThicknessMedHighlight.Visibility = System.Windows.Visibility.Visible;
                        this.penThicknessBigHighlight.Visibility = System.Windows.Visibility.Hidden;
                        videoStageNS.videoStage.getInstance().inkCanvasOverlay.DefaultDrawingAttributes.Width = 5;
                        videoStageNS.videoStage.getInstance().inkCanvasOverlay.DefaultDrawingAttributes.Height = 5;
                        BottomPenTools.penThick = BottomPenTools.PenThickness.Medium;
                        if (videoStageNS.videoStage.getInstance().inkCanvasOverlay.EditingMode == InkCanvasEditingMode.EraseByStroke)
                        {
                            btnEraser_Uncheck();
                        }
                        break;
                    case PenThickness.Big:
                        this.penThicknessSmallHighlight.Visibility = System.Windows.Visibility.Hidden;
                        this.penThicknessMedHighlight.Visibility = System.Windows.Visibility.Hidden;
                        this.penThicknessBigHighlight.Visibility = System.Windows.Visibility.Visible;
                        videoStageNS.videoStage.getInstance().inkCanvasOverlay.DefaultDrawingAttributes.Width = 8;
                        videoStageNS.videoStage.getInstance().inkCanvasOverlay.DefaultDrawingAttributes.Height = 8;
                        BottomPenTools.penThick = BottomPenTools.PenThickness.Big;
                        if (videoStageNS.videoStage.getInstance().inkCanvasOverlay.EditingMode == InkCanvasEditingMode.EraseByStroke)
                        {
                            btnEraser_Uncheck();
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// click listener to show the pen colors after the
        /// person clicked the show selected color
        /// </summary>
        private void elSelectedColor_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Toggles the palette. The arrow under the selected color shows only while the palette
            // is hidden, so after either branch exactly one of the two is visible.
            if (this.cvPenColors.Visibility == Visibility.Visible)
            {
                this.cvPenColors.Visibility = Visibility.Hidden;
                this.polSelectedColorArrow.Visibility = Visibility.Visible;
            }
            else
            {
                this.cvPenColors.Visibility = Visibility.Visible;
                this.polSelectedColorArrow.Visibility = Visibility.Hidden;
            }

        }

        /// <summary>
        /// on mouse leave from the pen color highlight, close the pen colors
        /// just in the case that the user happened to open it up
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cvPenColors_MouseLeave(object sender, MouseEventArgs e)
        {
            // Leaving the palette area closes it and restores the arrow, the same as the hide
            // branch of elSelectedColor_MouseDown.
            this.cvPenColors.Visibility = Visibility.Hidden;
            this.polSelectedColorArrow.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// highlight the arrow on the selected color
        /// on mouse enter
        /// </summary>
        private void elSelectedColor_MouseEnter(object sender, MouseEventArgs e)
        {
            // The arrow and the selected-color ellipse both receive the single shared og instance.
            this.polSelectedColorArrow.Effect = og;
            this.elSelectedColor.Effect = og;
        }

        /// <summary>
        /// remove the highlight on the arrow on the selected color
        /// on mouse leave
        /// </summary>
        private void elSelectedColor_MouseLeave(object sender, MouseEventArgs e)
        {
            // Setting Effect to null removes the glow.
            this.polSelectedColorArrow.Effect = null;
            this.elSelectedColor.Effect = null;
        }

        /// <summary>
        ///  shared handler for when user hovers over any ellipse to indicate color
        /// </summary>
        private void highlight(object sender, MouseEventArgs e)
        {
            ((Shape)sender).Effect = og;
        }

        /// <summary>
        ///  shared handler for when user hovers over any ellipse to indicate color
        /// </summary>
        private void unhighlight(object sender, MouseEventArgs e)
        {
            ((Shape)sender).Effect = null;
        }

        /// <summary>
        ///  shared handler for when user hovers over any image
        /// </summary>
        private void imageHighlight(object sender, MouseEventArgs e)
        {
            ((Image)sender).Effect = og;
        }

        /// <summary>
        ///  shared handler for when user hovers over any image
        /// </summary>
        private void imageUnhighlight(object sender, MouseEventArgs e)
        {
            ((Image)sender).Effect = null;
        }

        /// <summary>
        /// changes the pen color to the color of the ellipse
        /// </summary>
        private void elColor_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Maps the clicked ellipse's Tag text to a color, so every palette ellipse needs a
            // Tag, since ToString on a null Tag throws. CompareTo returning 0 means the two
            // strings compare equal. The -1 delay and Unchange values keep the mode, duration and
            // thickness.
            if (((Ellipse)sender).Tag.ToString().CompareTo("Black") == 0)
            {
                // set the color
                changePen(
                        WritingMode.Unchange,
                        PenColor.Black,
                        -1,
                        PenThickness.Unchange
                        );
            }
            else if (((Ellipse)sender).Tag.ToString().CompareTo("White") == 0)
            {
                // set the color
                changePen(
                        WritingMode.Unchange,
                        PenColor.White,
                        -1,
                        PenThickness.Unchange
                        );
            }
            else if (((Ellipse)sender).Tag.ToString().CompareTo("Red") == 0)
            {
                // set the color
                changePen(
                        WritingMode.Unchange,
                        PenColor.Red,
                        -1,
                        PenThickness.Unchange
                        );
            }
            else if (((Ellipse)sender).Tag.ToString().CompareTo("Blue") == 0)
            {
                // set the color
                changePen(
                        WritingMode.Unchange,
                        PenColor.Blue,
                        -1,
                        PenThickness.Unchange
                        );
            }
            else if (((Ellipse)sender).Tag.ToString().CompareTo("Green") == 0)
            {
                // set the color
                changePen(
                        WritingMode.Unchange,
                        PenColor.Green,
                        -1,
                        PenThickness.Unchange
                        );
            }
            else if (((Ellipse)sender).Tag.ToString().CompareTo("Yellow") == 0)
            {
                // set the color
                changePen(
                        WritingMode.Unchange,
                        PenColor.Yellow,
                        -1,
                        PenThickness.Unchange
                        );
            }

            // hide the pen color options
            this.cvPenColors.Visibility = System.Windows.Visibility.Hidden;

            // update the display
            this.elSelectedColor.Fill = ((Ellipse)sender).Fill;

            // Moves the highlight ring to 4 units above the clicked ellipse's top; for example, an
            // ellipse at Top 40 puts it at 36. If the ellipse has no Canvas.Top set, GetTop yields
            // NaN, and so does the result.
            Canvas.SetTop(elPenColorHighlight, Canvas.GetTop(((Ellipse)sender)) - 4);
        }

        /// <summary>
        /// makes the pen thickness smaller
        /// </summary>
        private void SmallerThick(object sender, MouseButtonEventArgs e)
        {
            // Steps down one level: Big to Medium, Medium to Small. At Small, or before penThick
            // is first set, nothing happens.
            if (BottomPenTools.penThick == PenThickness.Big)
            {
                // set the thickness
                changePen(
                        WritingMode.Unchange,
                        PenColor.Unchange,
                        -1,
                        PenThickness.Medium
                        );
            }
            else if (BottomPenTools.penThick == PenThickness.Medium)
            {
                // set the thickness
                changePen(
                        WritingMode.Unchange,
                        PenColor.Unchange,
                        -1,
                        PenThickness.Small
                        );
            }
        }

        /// <summary>
        /// makes the pen thickness bigger
        /// </summary>
        private void BiggerThick(object sender, MouseButtonEventArgs e)
        {
            // Mirror of SmallerThick: Small to Medium, Medium to Big, and no change at Big.
            if (BottomPenTools.penThick == PenThickness.Small)
            {
                // set the thickness
                changePen(
                        WritingMode.Unchange,
                        PenColor.Unchange,
                        -1,
                        PenThickness.Medium
                        );
            }
            else if (BottomPenTools.penThick == PenThickness.Medium)
            {
                // set the thickness
                changePen(
                        WritingMode.Unchange,
                        PenColor.Unchange,
                        -1,
                        PenThickness.Big
                        );
            }
        }

        /// <summary>
        /// highlights the small thickness
        /// </summary>
        private void recSmall_MouseEnter(object sender, MouseEventArgs e)
        {
            // The hover target recSmall and the glowing penThicknessSmall are separate elements,
            // so the glow lands on the visible marker rather than on the hit area. The medium and
            // big handlers follow the same pattern.
            this.penThicknessSmall.Effect = og;
        }

        /// <summary>
        /// highlights the medium thickness
        /// </summary>
        private void recMed_MouseEnter(object sender, MouseEventArgs e)
        {
            this.penThicknessMed.Effect = og;
        }

        /// <summary>
        /// highlights the big thickness
        /// </summary>
        private void recBig_MouseEnter(object sender, MouseEventArgs e)
        {
            this.penThicknessBig.Effect = og;
        }

        /// <summary>
        /// removes the highlight small thickness
        /// </summary>
        private void recSmall_MouseLeave(object sender, MouseEventArgs e)
        {
            // Clears the glow set by recSmall_MouseEnter.
            this.penThicknessSmall.Effect = null;
        }

        /// <summary>
        /// removes the highlight medium thickness
        /// </summary>
        private void recMed_MouseLeave(object sender, MouseEventArgs e)
        {
            this.penThicknessMed.Effect = null;
        }

        /// <summary>
        /// removes the highlight big thickness
        /// </summary>
        private void recBig_MouseLeave(object sender, MouseEventArgs e)
        {
            this.penThicknessBig.Effect = null;
        }

        /// <summary>
        /// changes the pen thickness after
        /// user clicks the option
        /// </summary>
        private void penThickness_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // The clicked rectangle is identified by reference against the three named rectangles;
            // any other sender changes nothing.
            if (sender.Equals(this.recSmall))
            {
                // set the thickness
                changePen(
                        WritingMode.Unchange,
                        PenColor.Unchange,
                        -1,
                        PenThickness.Small
                        );
            }
            else if (sender.Equals(this.recMed))
            {
                // set the thickness
                changePen(
                        WritingMode.Unchange,
                        PenColor.Unchange,
                        -1,
                        PenThickness.Medium
                        );
            }
            else if (sender.Equals(this.recBig))
            {
                // set the thickness
                changePen(
                        WritingMode.Unchange,
                        PenColor.Unchange,
                        -1,
                        PenThickness.Big
                        );
            }
        }

        /// <summary>
        /// Handler for the free-draw button; the work is done in enableFreeDraw.
        /// </summary>
        private void disableArrowLineAndEraser_MouseDown(object sender, MouseButtonEventArgs e)
        {
            enableFreeDraw();
        }

        /// <summary>
        /// Returns every tool to plain LaserPen drawing.
        /// </summary>
        private void enableFreeDraw()
        {
            // The rectangle and ellipse resets run changePen(LaserPen) even when those tools are
            // not checked. The straight, arrow and eraser resets act only when their flag is set,
            // and btnBezierUncheck clears btnArrowHead_isChecked.
            FillUncheck();
            btnRectUncheck(true);
            btnArrow_Uncheck();
            btnEllipseUncheck(true);
            btnStraight_Uncheck();
            btnEraser_Uncheck();
            btnBezierUncheck();

            changePen(WritingMode.LaserPen, PenColor.Unchange, -1, PenThickness.Unchange);
            // This is the only place in this control that re-enables the Bezier button. The shape,
            // straight-line, arrow and text Check methods disable it, and their Uncheck methods do
            // not turn it back on.
            btnBezier.IsEnabled = true;
            // Text mode is turned off last, if it was on. That step removes unused text boxes and
            // hides and disables the rest.
            btnTextMode_Uncheck();
        }

        /// <summary>
        /// highlights the pen image with a color highlight
        /// </summary>
        private void btnPen_MouseEnter(object sender, MouseEventArgs e)
        {
            ((Image)sender).Effect = og;
        }

        /// <summary>
        /// removes the color highlight from the pen image
        /// </summary>
        private void btnPen_MouseLeave(object sender, MouseEventArgs e)
        {
            ((Image)sender).Effect = null;
        }

        /// <summary>
        /// highlights the btn canvases with a color highlight
        /// </summary>
        private void btnCanvas_MouseEnter(object sender, MouseEventArgs e)
        {
            ((Canvas)sender).Effect = og;
        }

        /// <summary>
        /// removes the color highlight from the btn canvases
        /// </summary>
        private void btnCanvas_MouseLeave(object sender, MouseEventArgs e)
        {
            ((Canvas)sender).Effect = null;
        }

        /// <summary>
        /// Removes every stroke from the overlay, but only while a video is loaded. Unlike
        /// changePen, this assumes the video stage instance exists.
        /// </summary>
        public void ClearAllInk()
        {
            if (videoStageNS.videoStage.getInstance().videoIsLoaded)
            {
                // The live stroke collection is handed to inkList before Strokes.Clear() empties
                // that same collection, so this order must be kept.
                videoAnalysis.inkList.getInstance().removeAllStrokeFromList(videoStageNS.videoStage.getInstance().inkCanvasOverlay.Strokes);
                videoStageNS.videoStage.getInstance().inkCanvasOverlay.Strokes.Clear();
            }
        }

        /// <summary>
        /// Restores the palette and thickness panels to full opacity and re-enables their input;
        /// DisablePenButtons does the reverse.
        /// </summary>
        public void EnablePenButtons()
        {
            cvPenColors.IsEnabled = true;
            cvPenColors.Opacity = 1;
            cvPenThickness.IsEnabled = true;
            cvPenThickness.Opacity = 1;
        }
        /// <summary>
        /// Dims both panels to 30% opacity and blocks their input. It does not change the current
        /// pen settings.
        /// </summary>
        public void DisablePenButtons()
        {
            cvPenColors.IsEnabled = false;
            cvPenColors.Opacity = 0.3;
            cvPenThickness.IsEnabled = false;
            cvPenThickness.Opacity = 0.3;
        }
        /// <summary>
        /// Removing the video disables only the palette and thickness panels; the tool buttons stay
        /// active.
        /// </summary>
        public void videoRemoved()
        {
            DisablePenButtons();
        }

        #region BezierEvents
        /// <summary>
        /// Toggles btnArrowHead_isChecked and the button image, but only in LaserPen mode. In any
        /// other mode the click is ignored.
        /// </summary>
        private void btnBezier_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (writingMode == WritingMode.LaserPen)
            {
                if (btnArrowHead_isChecked)
                {
                    btnBezierUncheck();
                }
                else
                {
                    btnBezierCheck();
                }
            }
        }
        // prohibit the user to be able to use bezier lines with his/her pen
        private void btnBezierUncheck()
        {

            ((Image)btnBezier.Children[1]).Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/VideoAnalysis;component/res/PenSetup_BezierButton.png"));
            // Each button panel's second child must be an Image, or the cast throws; the pack URI
            // swaps between the normal and the Down picture. The shape, line, arrow, text and
            // free-draw switches call this, so the flag is cleared whenever those tools take over.
            btnArrowHead_isChecked = false;
        }

        // allow the user to be able to use bezier lines with his/her pen
        private void btnBezierCheck()
        {
            ((Image)btnBezier.Children[1]).Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/VideoAnalysis;component/res/PenSetup_BezierButtonDown.png"));
            // Same image swap as btnBezierUncheck, using the pressed picture.
            btnArrowHead_isChecked = true;
        }
        #endregion
        #region EllipseEvents

        /// <summary>
        /// Toggles the ellipse tool based on its static flag.
        /// </summary>
        private void btnEllipse_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (btnEllipse_isChecked)
            {
                btnEllipseUncheck(true);
            }
            else
            {
                btnEllipseCheck();
            }
        }
        /// <summary>
        /// Turning the ellipse off always falls back to LaserPen and disables Fill, whether or not
        /// the ellipse was checked. Passing false for fillUncheck keeps the Fill toggle, which
        /// btnRectCheck uses so a chosen fill carries over from the ellipse to the rectangle.
        /// </summary>
        private void btnEllipseUncheck(bool fillUncheck)
        {
            ((Image)btnEllipse.Children[1]).Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/VideoAnalysis;component/res/PenSetup_EllipseButton.png"));
            btnEllipse_isChecked = false;

            // Swaps back to the btnPen_down image, which is shown whenever a tool returns to
            // LaserPen; every Check method shows btnPen_released instead.
            btnPen_released.Visibility = Visibility.Hidden;
            btnPen_down.Visibility = Visibility.Visible;
            changePen(WritingMode.LaserPen, BottomPenTools.PenColor.Unchange, -1, PenThickness.Unchange);


            if (fillUncheck) FillUncheck();
            // Fill is disabled even when fillUncheck is false; the other shape's Check method
            // re-enables it afterwards.
            btnFill.IsEnabled = false;

        }
        /// <summary>
        /// Every other tool is reset first, because several of those resets run changePen(LaserPen)
        /// and btnRectUncheck disables Fill. Circle mode and the enabled Fill button are applied
        /// only after them.
        /// </summary>
        private void btnEllipseCheck()
        {
            ((Image)btnEllipse.Children[1]).Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/VideoAnalysis;component/res/PenSetup_EllipseButtonDown.png"));
            btnEllipse_isChecked = true;
            btnBezier.IsEnabled = false;
            btnBezierUncheck();
            // Passing false keeps the Fill toggle, so it carries over from the rectangle.
            btnRectUncheck(false);
            btnArrow_Uncheck();
            btnStraight_Uncheck();
            btnEraser_Uncheck();
            btnTextMode_Uncheck();

            btnPen_released.Visibility = Visibility.Visible;
            btnPen_down.Visibility = Visibility.Hidden;
            // Circle is set after the resets, so it overrides the LaserPen they may have applied.
            changePen(WritingMode.Circle, BottomPenTools.PenColor.Unchange, -1, PenThickness.Unchange);

            btnFill.IsEnabled = true;
            btnTextMode_Uncheck();
        }
        #endregion
        #region RectangleEvents
        /// <summary>
        /// Toggles the rectangle tool based on its static flag.
        /// </summary>
        private void btnRect_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (btnRect_isChecked)
            {
                btnRectUncheck(true);
            }
            else
            {
                btnRectCheck();
            }
        }
        /// <summary>
        /// Mirror of btnEllipseUncheck for the rectangle, with the same unconditional fallback to
        /// LaserPen and disabled Fill.
        /// </summary>
        private void btnRectUncheck(bool fillUncheck)
        {
            ((Image)btnRect.Children[1]).Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/VideoAnalysis;component/res/PenSetup_RectButton.png"));
            btnRect_isChecked = false;

            btnPen_released.Visibility = Visibility.Hidden;
            btnPen_down.Visibility = Visibility.Visible;
            changePen(WritingMode.LaserPen, BottomPenTools.PenColor.Unchange, -1, PenThickness.Unchange);

            if (fillUncheck) FillUncheck();

            btnFill.IsEnabled = false;
        }
        /// <summary>
        /// Follows the same order as btnEllipseCheck: resets first, then Rectangle mode and the
        /// enabled Fill button.
        /// </summary>
        private void btnRectCheck()
        {
            ((Image)btnRect.Children[1]).Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/VideoAnalysis;component/res/PenSetup_RectButtonDown.png"));
            btnRect_isChecked = true;

            //disable any buttons that make lines not rectangles
            btnTextMode_Uncheck();
            btnBezier.IsEnabled = false;
            btnBezierUncheck();
            // Passing false keeps the Fill toggle when switching from the ellipse to the
            // rectangle.
            btnEllipseUncheck(false);
            btnArrow_Uncheck();
            btnStraight_Uncheck();
            btnEraser_Uncheck();

            btnPen_released.Visibility = Visibility.Visible;
            btnPen_down.Visibility = Visibility.Hidden;
            changePen(WritingMode.Rectangle, BottomPenTools.PenColor.Unchange, -1, PenThickness.Unchange);

            btnFill.IsEnabled = true;
            btnTextMode_Uncheck();
        }
        #endregion

        //'btn' means button click || 'check' means the button has been checked to true || 'uncheck' means they button has been unchecked back to false
        #region DashedLine
        private void btnDashed_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Dashed only flips its own flag and image and leaves the writing mode as it is.
            // Turning it on also leaves text mode.
            if (btnDashed_isChecked)
            {
                ((Image)btnDashed.Children[1]).Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/VideoAnalysis;component/res/PenSetup_DashedButton.png"));
                btnDashed_isChecked = false;
            }
            else
            {
                ((Image)btnDashed.Children[1]).Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/VideoAnalysis;component/res/PenSetup_DashedButtonDown.png"));
                btnDashed_isChecked = true;
                if (textMode)
                {
                    btnTextMode_Uncheck();
                }
            }
        }
        #endregion

        #region FillShapes
        /// <summary>
        /// This toggle can only be clicked while the button is enabled, which is while the
        /// rectangle or ellipse tool is on.
        /// </summary>
        private void btnFill_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (btnFill_isChecked)
            {
                FillUncheck();
            }
            else
            {
                FillCheck();
            }
        }

        /// <summary>
        /// Fill uncheck marks the fill button as released
        /// </summary>
        private void FillUncheck()
        {
            ((Image)btnFill.Children[1]).Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/VideoAnalysis;component/res/PenSetup_FillButton.png"));
            // Resets only the image and the flag; it does not disable the button.
            btnFill_isChecked = false;
        }

        /// <summary>
        /// Fill check marks the fill button checked down
        /// </summary>
        private void FillCheck()
        {
            ((Image)btnFill.Children[1]).Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/VideoAnalysis;component/res/PenSetup_FillButtonDown.png"));
            btnFill_isChecked = true;
        }
        #endregion


        #region Straight
        /// <summary>
        /// Toggles straight-line mode based on the private flag.
        /// </summary>
        private void btnStraight_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (btnStraight_isChecked)
            {
                btnStraight_Uncheck();
            }
            else
            {
                btnStraight_Check();
            }
        }
        /// <summary>
        /// Guarded by the flag, so a second call does nothing. Every other tool is reset first,
        /// some of them passing through LaserPen, and StraightLines is applied last.
        /// </summary>
        private void btnStraight_Check()
        {
            if (!btnStraight_isChecked)
            {
                ((Image)btnStraight.Children[1]).Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/VideoAnalysis;component/res/btnStraight_down.png"));
                btnStraight_isChecked = true;
                btnBezier.IsEnabled = false;
                btnBezierUncheck();
                FillUncheck();

                btnEllipseUncheck(true);
                btnArrow_Uncheck();
                btnEraser_Uncheck();
                btnRectUncheck(true);
                btnTextMode_Uncheck();

                btnPen_released.Visibility = Visibility.Visible;
                btnPen_down.Visibility = Visibility.Hidden;
                changePen(WritingMode.StraightLines, BottomPenTools.PenColor.Unchange, -1, PenThickness.Unchange);
                btnTextMode_Uncheck();
            }
        }
        /// <summary>
        /// Returns to LaserPen only if straight lines were on. The Bezier button stays disabled,
        /// since only enableFreeDraw enables it.
        /// </summary>
        private void btnStraight_Uncheck()
        {
            if (btnStraight_isChecked)
            {
                ((Image)btnStraight.Children[1]).Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/VideoAnalysis;component/res/btnStraight_released.png"));
                btnStraight_isChecked = false;
                // Also resets the eraser, which does nothing unless the eraser is checked.
                btnEraser_Uncheck();

                btnPen_released.Visibility = Visibility.Hidden;
                btnPen_down.Visibility = Visibility.Visible;
                changePen(WritingMode.LaserPen, BottomPenTools.PenColor.Unchange, -1, PenThickness.Unchange);
            }
        }
        #endregion
        #region ArrowHead
        /// <summary>
        /// Toggles arrow mode based on the private flag.
        /// </summary>
        private void btnArrow_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (btnArrow_isChecked)
            {
                btnArrow_Uncheck();
            }
            else
            {
                btnArrow_Check();
            }

        }
        /// <summary>
        /// Same pattern as btnStraight_Check, but ending in Arrows mode.
        /// </summary>
        private void btnArrow_Check()
        {
            if (!btnArrow_isChecked)
            {
                ((Image)btnArrow.Children[1]).Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/VideoAnalysis;component/res/btnArrow_down.png"));
                btnArrow_isChecked = true;
                btnBezier.IsEnabled = false;
                btnBezierUncheck();
                FillUncheck();

                btnEllipseUncheck(true);
                btnRectUncheck(true);
                btnStraight_Uncheck();
                btnEraser_Uncheck();
                btnTextMode_Uncheck();

                btnPen_released.Visibility = Visibility.Visible;
                btnPen_down.Visibility = Visibility.Hidden;
                changePen(WritingMode.Arrows, BottomPenTools.PenColor.Unchange, -1, PenThickness.Unchange);
                btnTextMode_Uncheck();
            }
        }
        /// <summary>
        /// Returns to LaserPen only if arrows were on.
        /// </summary>
        private void btnArrow_Uncheck()
        {
            if (btnArrow_isChecked)
            {
                ((Image)btnArrow.Children[1]).Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/VideoAnalysis;component/res/btnArrow_released.png"));
                btnArrow_isChecked = false;

                btnPen_released.Visibility = Visibility.Hidden;
                btnPen_down.Visibility = Visibility.Visible;
                changePen(WritingMode.LaserPen, BottomPenTools.PenColor.Unchange, -1, PenThickness.Unchange);
            }
        }
        #endregion
        /// <summary>
        /// Toggles the eraser based on its private flag.
        /// </summary>
        private void btnEraser_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (btnEraser_isChecked)
            {
                btnEraser_Uncheck();
            }
            else
            {
                btnEraser_Check();
            }
        }
        /// <summary>
        /// Guarded by its flag. Unlike the other tools, this leaves the Bezier button and its flag
        /// untouched.
        /// </summary>
        private void btnEraser_Check()
        {
            if (!btnEraser_isChecked)
            {
                ((Image)btnEraser.Children[1]).Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/VideoAnalysis;component/res/btnEraser_down.png"));
                FillUncheck();
                // The straight-line reset calls btnEraser_Uncheck. Because btnEraser_isChecked is
                // still false at this point, that nested call does nothing; setting the flag
                // before these resets would make it undo the eraser at once.
                btnStraight_Uncheck();
                btnArrow_Uncheck();
                btnEllipseUncheck(true);
                btnRectUncheck(true);
                btnTextMode_Uncheck();

                btnEraser_isChecked = true;

                btnPen_released.Visibility = Visibility.Visible;
                btnPen_down.Visibility = Visibility.Hidden;
                // Color and thickness stay Unchange, so changePen's eraser checks do not fire and
                // EraseByStroke stays in effect.
                changePen(WritingMode.EraseByStroke, BottomPenTools.PenColor.Unchange, -1, PenThickness.Unchange);
                btnTextMode_Uncheck();
            }
        }
        /// <summary>
        /// changePen also calls this when a color or thickness is picked while erasing.
        /// </summary>
        private void btnEraser_Uncheck()
        {
            if (btnEraser_isChecked)
            {
                ((Image)btnEraser.Children[1]).Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/VideoAnalysis;component/res/btnEraser_released.png"));
                btnEraser_isChecked = false;

                btnPen_released.Visibility = Visibility.Hidden;
                btnPen_down.Visibility = Visibility.Visible;
                changePen(WritingMode.LaserPen, BottomPenTools.PenColor.Unchange, -1, PenThickness.Unchange);
            }
        }

        // when the bottom pent tools load up, it sets the default pen effects and values
        private void bottomPenToolsGrid_Loaded(object sender, RoutedEventArgs e)
        {
            // Startup defaults are LaserPen, blue and medium, and the -1 delay leaves
            // laserDuration at its default 0. changePen needs the video stage instance, so these
            // defaults apply only if that instance exists when this grid loads.
            this.changePen(BottomPenTools.WritingMode.LaserPen, BottomPenTools.PenColor.Blue, -1, PenThickness.Medium);
        }

        // when the user clicks erase all, this calls clearAllInk to clear the ink from the stage
        private void btnEraseAll_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Clears strokes only when a video is loaded; see ClearAllInk.
            ClearAllInk();
        }

        private void Image_MouseDown(object sender, MouseButtonEventArgs e)
        {

        }
        #region Text Mode
        /// <summary>
        /// Toggles text mode based on the static textMode flag.
        /// </summary>
        private void btnTextMode_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (textMode)
            {
                btnTextMode_Uncheck();
            }
            else
            {
                btnTextMode_Check();
            }
        }

        /// <summary>
        /// Not guarded, so a repeated call reruns the resets. textMode is set first, and none of
        /// the resets below change it.
        /// </summary>
        private void btnTextMode_Check()
        {
            ((Image)btnText.Children[1]).Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/VideoAnalysis;component/res/btnTextMode_Down.png"));
            textMode = true;
            btnBezier.IsEnabled = false;
            btnBezierUncheck();
            btnStraight_Uncheck();
            FillUncheck();

            btnEllipseUncheck(true);
            btnArrow_Uncheck();
            btnEraser_Uncheck();
            btnRectUncheck(true);

            btnPen_released.Visibility = Visibility.Visible;
            btnPen_down.Visibility = Visibility.Hidden;
            // Text mode reuses StraightLines, so the InkCanvas collects no ink while the text box
            // manager is enabled.
            changePen(WritingMode.StraightLines, BottomPenTools.PenColor.Unchange, -1, PenThickness.Unchange);
            videoStageNS.videoStage.getInstance().m_tbManager.enableAllTextBox();
        }

        private void btnTextMode_Uncheck()
        {
            // Acts only when text mode is on, so the many tool switches that call this change
            // nothing otherwise.
            if (textMode)
            {
                ((Image)btnText.Children[1]).Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/VideoAnalysis;component/res/btnTextMode.png"));
                textMode = false;
                btnEraser_Uncheck();

                btnPen_released.Visibility = Visibility.Hidden;
                btnPen_down.Visibility = Visibility.Visible;
                changePen(WritingMode.LaserPen, BottomPenTools.PenColor.Unchange, -1, PenThickness.Unchange);
                // Unused text boxes are removed first, then the remaining ones are hidden and
                // disabled.
                videoStageNS.videoStage.getInstance().m_tbManager.removeAllUnusedTextBox();
                videoStageNS.videoStage.getInstance().m_tbManager.hideAllTextBox();
                videoStageNS.videoStage.getInstance().m_tbManager.disableAllTextBox();
            }
        }
        #endregion
    }
}
