/*
 * Tracks one circle or rectangle defined by two corner points, keeping a WPF Ellipse or Rectangle
 * as a preview and later turning the shape into ink strokes. The constructor fixes the anchor
 * point and creates the preview for the chosen shape. setNewShapePosition is then called with each
 * new end point; it records that point and resizes the preview so its box spans both corners.
 * ConvertCircleToStroke and ConvertRectangleToStroke read the same two points and return an
 * outline stroke. When fill is requested, they also output a list of translucent hatch strokes,
 * all built from copies of the overlay canvas's default drawing attributes.
 */
namespace videoAnalysis.Utils
{
    using BottomPenToolsNS;
    using System;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;
    using System.Windows;
    using System.Windows.Ink;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Shapes;
    using videoStageNS;

    public class ShapeUtils
    {
        /// <summary>
        /// Only the preview field matching the constructor's shape is created; the other stays
        /// null.
        /// </summary>
        public Ellipse currentCircle;
        public Rectangle currentRec;
        /// <summary>
        /// Timestamp handed to the constructor, stored as is and not read anywhere in this class.
        /// </summary>
        public long tsStrokeBegin;
        private SHAPE _currentShape;
        /// <summary>
        /// Anchor corner set once by the constructor; every resize and both conversions measure
        /// from it.
        /// </summary>
        private Point initialPoint = new Point();
        /// <summary>
        /// Opposite corner; it stays at (0,0) until setNewShapePosition runs, so converting before
        /// that measures the box from the origin.
        /// </summary>
        private Point endPoint = new Point();

        /// <summary>
        /// The preview gets only a top-left Margin and no size, so it stays zero-sized until the
        /// first setNewShapePosition call. Stroke thickness is read from the pen tool's setting at
        /// this moment, so later pen changes don't reach this preview.
        /// </summary>
        public ShapeUtils(double x, double y, SHAPE shape, Color color, long tsStrokeBegin)
        {
            this.currentShape = shape;
            this.initialPoint.X = x;
            this.initialPoint.Y = y;
            if (shape == SHAPE.CIRCLE)
            {
                this.currentCircle = new Ellipse();
                this.currentCircle.Margin = new Thickness(x, y, 0.0, 0.0);
                this.currentCircle.Visibility = Visibility.Visible;
                this.currentCircle.StrokeThickness = (double)BottomPenToolsNS.BottomPenTools.penThick;
                this.currentCircle.Stroke = new SolidColorBrush(color);
            }
            else if (shape == SHAPE.RECTANGLE)
            {
                this.currentRec = new Rectangle();
                this.currentRec.Margin = new Thickness(x, y, 0.0, 0.0);
                this.currentRec.Visibility = Visibility.Visible;
                this.currentRec.StrokeThickness = (double)BottomPenToolsNS.BottomPenTools.penThick;
                this.currentRec.Stroke = new SolidColorBrush(color);
            }
            this.tsStrokeBegin = tsStrokeBegin;
        }

        public Stroke ConvertCircleToStroke(bool fill, out List<Stroke> circleList)
        {
            circleList = new List<Stroke>();
            Point[] pointArray = new Point[2];
            // Normalising to min and max corners makes the result independent of drag direction:
            // start (110,80) with end (10,20) gives the same box as the reverse.
            pointArray[0].X = Math.Min(this.initialPoint.X, this.endPoint.X);
            pointArray[0].Y = Math.Min(this.initialPoint.Y, this.endPoint.Y);
            pointArray[1].X = Math.Max(this.initialPoint.X, this.endPoint.X);
            pointArray[1].Y = Math.Max(this.initialPoint.Y, this.endPoint.Y);
            Stroke stroke = null;
            // An ellipse needs nonzero width and height; if either is zero, the else branch emits
            // a straight two-point line and ignores fill, so circleList stays empty.
            if ((this.initialPoint.X != this.endPoint.X) && (this.initialPoint.Y != this.endPoint.Y))
            {
                // With corners (10,20) and (110,80): radiusX 50, radiusY 30, centre (60,50).
                double radiusX = Math.Abs((pointArray[0].X - pointArray[1].X) / 2.0);
                double radiusY = Math.Abs((pointArray[0].Y - pointArray[1].Y) / 2.0);
                double centerX = (pointArray[0].X + pointArray[1].X) / 2.0;
                double centerY = (pointArray[0].Y + pointArray[1].Y) / 2.0;
                // 201 points: 200 samples around the ellipse plus a closing copy of the first, so
                // the outline ends where it began.
                StylusPoint[] ptArray = new StylusPoint[0xc9];
                Point[] pointArray2 = new Point[0xc9];
                double twoPi = 6.283185307179586;
                for (int i = 0; i < 200; i++)
                {
                    // The cos and sin offsets are cast to int, truncating toward zero, so points
                    // sit at whole-unit offsets from the centre; in the example, i = 0 gives
                    // (110,50).
                    ptArray[i] = new StylusPoint(centerX + ((int) (radiusX * Math.Cos((twoPi * i) / 200.0))), centerY + ((int) (radiusY * Math.Sin((twoPi * i) / 200.0))));
                }
                ptArray[200] = new StylusPoint(ptArray[0].X, ptArray[0].Y);
                // Attributes are cloned so per-stroke changes, such as the hatch alpha below,
                // don't alter the overlay canvas defaults.
                stroke = new Stroke(new StylusPointCollection(ptArray), videoStage.getInstance().inkCanvasOverlay.DefaultDrawingAttributes.Clone());
                if (fill)
                {
                    int hatchSteps = 0;
                    double hatchSpacing = 0.0;
                    // Half-steps across the radius: 2 below 80, 4 between 80 and 160, 6 otherwise;
                    // a radius of exactly 80 fails both tests and gets 6.
                    if (Math.Abs(radiusX) < 80.0)
                    {
                        hatchSteps = 2;
                    }
                    else if ((Math.Abs(radiusX) > 80.0) && (Math.Abs(radiusX) < 160.0))
                    {
                        hatchSteps = 4;
                    }
                    else
                    {
                        hatchSteps = 6;
                    }
                    // The spacing splits the diameter into 2*hatchSteps equal gaps, and the loop
                    // draws the 2*hatchSteps-1 interior chords, skipping the two points where the
                    // ellipse touches its box; the example gives spacing 25 and chords at x = 35,
                    // 60 and 85.
                    hatchSpacing = Math.Abs(radiusX / ((double) hatchSteps));
                    for (int i = 1; i < (2 * hatchSteps); i++)
                    {
                        Point[] pointArray3 = new Point[2];
                        pointArray3[0].X = pointArray[0].X + (hatchSpacing * i);
                        // Acos finds the angle whose cosine puts the chord's x on the ellipse, and
                        // its sine gives the half-height there; at x = 35 the ratio is -0.5, and
                        // 30*0.866 truncates to 25, giving a vertical chord from y 75 to 25.
                        double angle = Math.Acos((pointArray3[0].X - centerX) / radiusX);
                        pointArray3[0].Y = centerY + ((int) (radiusY * Math.Sin(angle)));
                        pointArray3[1].X = pointArray3[0].X;
                        pointArray3[1].Y = centerY - ((int) (radiusY * Math.Sin(angle)));
                        Stroke item = new Stroke(new StylusPointCollection(pointArray3), videoStage.getInstance().inkCanvasOverlay.DefaultDrawingAttributes.Clone());
                        // Hatch lines keep the default colour but with alpha 0x40, so the fill
                        // shows as a light tint under the outline.
                        item.DrawingAttributes.Color = Color.FromArgb(0x40, item.DrawingAttributes.Color.R, item.DrawingAttributes.Color.G, item.DrawingAttributes.Color.B);
                        circleList.Add(item);
                    }
                }
            }
            else
            {
                StylusPoint[] ptArray2 = new StylusPoint[2];
                ptArray2[0] = new StylusPoint(pointArray[0].X, pointArray[0].Y);
                ptArray2[1] = new StylusPoint(pointArray[1].X, pointArray[1].Y);
                stroke = new Stroke(new StylusPointCollection(ptArray2), videoStage.getInstance().inkCanvasOverlay.DefaultDrawingAttributes.Clone());
            }
            return stroke;
        }

        public Stroke ConvertRectangleToStroke(bool fill, out List<Stroke> strokeList)
        {
            strokeList = new List<Stroke>();
            Point[] pointArray = new Point[2];
            pointArray[0].X = this.initialPoint.X;
            pointArray[0].Y = this.initialPoint.Y;
            pointArray[1].X = this.endPoint.X;
            pointArray[1].Y = this.endPoint.Y;
            double width = Math.Abs(pointArray[0].X - pointArray[1].X);
            double height = Math.Abs(pointArray[0].Y - pointArray[1].Y);
            // Corners here aren't normalised and a zero width or height isn't special-cased; the
            // outline runs start, (end.X,start.Y), end, (start.X,end.Y) and back to start.
            Point[] pointArray2 = new Point[5];
            pointArray2[0].X = pointArray[0].X;
            pointArray2[0].Y = pointArray[0].Y;
            pointArray2[1].X = pointArray[1].X;
            pointArray2[1].Y = pointArray[0].Y;
            pointArray2[2].X = pointArray[1].X;
            pointArray2[2].Y = pointArray[1].Y;
            pointArray2[3].X = pointArray[0].X;
            pointArray2[3].Y = pointArray[1].Y;
            pointArray2[4].X = pointArray2[0].X;
            pointArray2[4].Y = pointArray2[0].Y;
            Stroke stroke = new Stroke(new StylusPointCollection(pointArray2), videoStage.getInstance().inkCanvasOverlay.DefaultDrawingAttributes.Clone());
            if (fill)
            {
                double spacing = 0.0;
                
                // Spacing starts at 8 for boxes under 80 high, or height/20 doubled until at least
                // 10, and is then raised to a minimum of 20; height 100 gives 5, doubled to 10,
                // then raised to 20.
                if (height < 80.0)
                {
                    spacing = 8.0;
                }
                else
                {
                    spacing = height / 20.0;
                    while (spacing < 10.0)
                    {
                        spacing *= 2.0;
                    }
                }

                if (spacing < 20.0) spacing = 20.0;

                // Dividing the height by the whole number of gaps makes the spacing divide the
                // height evenly; height 50 has 2.5 gaps, so spacing becomes 25. When less than one
                // gap fits, the spacing is left above the height, and no line falls inside the
                // box.
                double gapCount = height / spacing;


                if (gapCount >= 1.0)
                {
                    spacing = height / ((int)gapCount);
                }

                if (spacing < 8) spacing = height;

                // Hatch lines span the full normalised width, from left edge to right edge.
                double x = Math.Min(this.initialPoint.X, this.endPoint.X);
                double y = Math.Min(this.initialPoint.Y, this.endPoint.Y);
                double maxX = Math.Max(this.initialPoint.X, this.endPoint.X);

                y += spacing;
                // The 2-unit margin keeps a line off the bottom edge: for height 100 and spacing
                // 20, lines fall at top+20, 40, 60 and 80, while top+100 is excluded.
                while (y < (Math.Max(this.initialPoint.Y, this.endPoint.Y) - 2.0))
                {
                    pointArray2 = new Point[2];
                    pointArray2[0].X = x;
                    pointArray2[0].Y = y;
                    pointArray2[1].X = maxX;
                    pointArray2[1].Y = y;
                    Stroke item = new Stroke(new StylusPointCollection(pointArray2), videoStage.getInstance().inkCanvasOverlay.DefaultDrawingAttributes.Clone());
                    item.DrawingAttributes.Color = Color.FromArgb(0x40, item.DrawingAttributes.Color.R, item.DrawingAttributes.Color.G, item.DrawingAttributes.Color.B);
                    strokeList.Add(item);
                    y += spacing;
                }
            }
            return stroke;
        }

        /// <summary>
        /// Straight-line Euclidean distance between two points, narrowed to float.
        /// </summary>
        public float Dist(Point p1, Point p2)
        {
            return (float) Math.Sqrt(((p2.X - p1.X) * (p2.X - p1.X)) + ((p2.Y - p1.Y) * (p2.Y - p1.Y)));
        }

        /// <summary>
        /// The branch follows the shape argument, not currentShape, so callers must pass the shape
        /// given to the constructor, since only that preview element exists. Both branches set the
        /// size from absolute offsets and the Margin from the top-left corner, so dragging left or
        /// up still gives a positive-sized element.
        /// </summary>
        public void setNewShapePosition(Point newPoint, SHAPE shape, ReceiverInkCanvas inkCanvas)
        {
            this.endPoint = newPoint;
            if (shape == SHAPE.CIRCLE)
            {
                float distance = this.Dist(this.initialPoint, this.endPoint);
                double dx = newPoint.X - this.initialPoint.X;
                double dy = newPoint.Y - this.initialPoint.Y;
                this.currentCircle.Height = Math.Abs(dy);
                this.currentCircle.Width = Math.Abs(dx);
                double left = 0.0;
                // A zero offset takes the else branch, which is harmless because newPoint and the
                // anchor then share that coordinate.
                if (dx > 0.0)
                {
                    left = this.initialPoint.X;
                }
                else
                {
                    left = newPoint.X;
                }
                double top = 0.0;
                if (dy > 0.0)
                {
                    top = this.initialPoint.Y;
                }
                else
                {
                    top = newPoint.Y;
                }
                this.currentCircle.Margin = new Thickness(left, top, 0.0, 0.0);
            }
            else
            {
                double left = Math.Min(this.endPoint.X, this.initialPoint.X);
                double top = Math.Min(this.endPoint.Y, this.initialPoint.Y);
                double width = Math.Max(this.endPoint.X, this.initialPoint.X) - left;
                double height = Math.Max(this.endPoint.Y, this.initialPoint.Y) - top;
                this.currentRec.Width = Math.Abs(width);
                this.currentRec.Height = Math.Abs(height);
                this.currentRec.Margin = new Thickness(left, top, 0.0, 0.0);
            }
        }

        public SHAPE currentShape
        {
            get
            {
                return this._currentShape;
            }
            set
            {
                this._currentShape = value;
            }
        }

        /// <summary>
        /// The constructor and setNewShapePosition both choose their branch from these two values.
        /// </summary>
        public enum SHAPE
        {
            CIRCLE,
            RECTANGLE
        }
    }
}
