using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Ink;

using BottomPenToolsNS;
using System.Windows.Media;
using videoStageNS;
using System.Windows;
using System.Windows.Input;

namespace videoAnalysis.Utils
{
    /// <summary>
    /// Stroke helpers shared by the primary and secondary ink canvases.
    /// </summary>
    public class VideoStageUtils
    {
        /*!
         * \brief Performs the fade out of the strokes indicated, basically changes its transparency.
         * \param currentTime Current time of the stroke, may not be its endTime for the disapear.
         * \param lifeTime Time at which the fade out of the stroke starts.
         * \param canvasStroke Stroke painted on primary screen ink canvas that could disappear.
         * \param secondCanvasStroke  Stroke painted on secondary screen ink canvas that could disappear.
         * \param inkCanvasOverlay Primary screen ink canvas.
         * \param secondaryVideoInkCanvasOverlay  Secondary video screen ink canvas.
         * \return Nothing.
         * \remarks The strokes are removed from the canvases once they are fully transparent.
         */

        public void PerformStrokeDisapear(long currentTime, long lifeTime,Stroke canvasStroke, Stroke secondCanvasStroke, SenderInkCanvas inkCanvasOverlay, ReceiverInkCanvas secondaryVideoInkCanvasOverlay)
        {
            // Time is in 100 ns ticks, so 10,000,000 is one second. Integer division happens
            // before the multiply by 255, so alpha drops in whole-duration steps from 255 straight
            // to 0, and a negative elapsed time clamps to 255.
            byte alpha = (byte)Math.Min(255, Math.Max(255 - (int)((currentTime - lifeTime) / (TimeSpan.TicksPerSecond * VideoSettings.stLaserFadeOutDuration) * 255), 0));

            // The RGB values are read before the color is replaced, so only the alpha changes.
            byte oldTransparencyR = canvasStroke.DrawingAttributes.Color.R;
            byte oldTransparencyG = canvasStroke.DrawingAttributes.Color.G;
            byte oldTransparencyB = canvasStroke.DrawingAttributes.Color.B;

            canvasStroke.DrawingAttributes.Color = Color.FromArgb(alpha, oldTransparencyR, oldTransparencyG, oldTransparencyB);
                if (secondCanvasStroke != null)
                {
                    secondCanvasStroke.DrawingAttributes.Color =
                    Color.FromArgb(alpha, oldTransparencyR, oldTransparencyG, oldTransparencyB);
                }

            //Remove strokes
            if (alpha <= 0)
            {
                // Strokes.Remove throws if the stroke is not present, so a second removal of the
                // same stroke fails.
                inkCanvasOverlay.Strokes.Remove(canvasStroke);
                // secondCanvasStroke may be null here even though it is checked above.
                secondaryVideoInkCanvasOverlay.Strokes.Remove(secondCanvasStroke);
            }

        }
        /*!
         * \brief Set properties that will be used to know if a stroke has to be showed and when it should disappear.
         * \param s Stroke that needs the new properties.
         * \param endTime Time until the stroke will be showed.
         * \return Nothing.
         * \remarks Properties added: "endTime","strokeInCanvas","eraseTime","strokeType" and "isDashed"
         */

        public void AddStrokeProperties(Stroke s, long endTime)
        {
            // This overload always tags the stroke as a laser stroke (type 1), whatever the
            // current writing mode.
            s.AddPropertyData(inkList.GUID_endTime, endTime);
            s.AddPropertyData(inkList.GUID_strokeInCanvas, true);

            // The erase time is the point where fading starts: endTime plus the laser duration.
            s.AddPropertyData(inkList.GUID_eraseTime, endTime + BottomPenTools.laserDuration);
            s.AddPropertyData(inkList.GUID_strokeType, 1);

            // Dashed and filled strokes both set the isDashed flag.
            s.AddPropertyData(inkList.GUID_isDashed, (BottomPenTools.btnDashed_isChecked || BottomPenTools.btnFill_isChecked));
        }
        /*!
         * \brief Add new properties to a stroke.
         * \param s Stroke to be changed.
         * \param endTime When will the stroke be showed on the screen.
         * \param tsStrokeBegin Time when the stroke began.
         * \param isPause Used to know if the video is paused
         * \return Nothing.
         * \remarks New properties are: "startTime","isPause","endTime","strokeInCanvas" and "isDashed", plus "eraseTime" and "strokeType" for the laser pen.
         */

        public void AddStrokeProperties(Stroke s, long endTime, long tsStrokeBegin, bool isPause)
        {
            s.AddPropertyData(inkList.GUID_startTime, tsStrokeBegin);
            s.AddPropertyData(inkList.GUID_isPause, isPause);
            s.AddPropertyData(inkList.GUID_endTime, endTime);
            s.AddPropertyData(inkList.GUID_strokeInCanvas, true);

            // Only laser pen strokes get an erase time and a type, so other strokes are never
            // faded.
            switch (BottomPenTools.writingMode)
            {

                case (BottomPenTools.WritingMode.LaserPen):
                    {

                        s.AddPropertyData(inkList.GUID_eraseTime, endTime + BottomPenTools.laserDuration);
                        s.AddPropertyData(inkList.GUID_strokeType, 1);

                        break;
                    }
            }


            s.AddPropertyData(inkList.GUID_isDashed, (BottomPenTools.btnDashed_isChecked || BottomPenTools.btnFill_isChecked));
        }

        /*!
         * \brief Paints strokes on the ink canvases.
         * \param strokes List of strokes that need to be paint on the ink canvases.
         * \param inkCanvasOverlay First monitor ink canvas.
         * \param secondaryVideoInkCanvasOverlay Second monitor ink canvas.
         * \return Nothing.
         * \remarks There could be no strokes to paint.
         */
        public void PutStrokesOnScreen(List<Stroke> strokes, SenderInkCanvas inkCanvasOverlay, ReceiverInkCanvas secondaryVideoInkCanvasOverlay)
        {
            
            // The same Stroke instance goes into both canvases, so any change to its attributes
            // shows on both screens.
            if (strokes.Count > 0)
            {
                foreach (Stroke s in strokes)
                {
                    inkCanvasOverlay.Strokes.Add(s);
                    secondaryVideoInkCanvasOverlay.Strokes.Add(s);

                }
                
            }

        }

        /*!
         * \brief Add strokes to the ink canvases initiating by transforming the strokes list into another list.
         * \param strokesFirstVideo List of strokes that will be painted on the screens.
         * \param inkCanvasOverlay  First monitor ink canvas.
         * \param secondaryVideoInkCanvasOverlay Second monitor ink canvas.
         * \return Nothing.
         * \remarks The addition to the canvases also initiates a transformation of the stroke coordinates.
         */
        public void PutStrokesOnScreenTransformed(List<Stroke> strokesFirstVideo, SenderInkCanvas inkCanvasOverlay, ReceiverInkCanvas secondaryVideoInkCanvasOverlay)
        {
                if (strokesFirstVideo.Count > 0)
                {
                    foreach (Stroke s in strokesFirstVideo)
                    {
                        inkCanvasOverlay.Strokes.Add(s);
                    }
                }

                // The second screen gets scaled clones, so fading a primary stroke does not affect
                // its copy.
                List<Stroke> listTransf = TransformToSecondMonitor(strokesFirstVideo, inkCanvasOverlay);

                if (listTransf.Count > 0)
                {
                    foreach (Stroke s in listTransf)
                    {
                        secondaryVideoInkCanvasOverlay.Strokes.Add(s);
                    }
                }
        }

        /*!
         * \brief Transforms a list of strokes into another list and then adds the result to the ink canvas.
         * \param strokesFirstVideo List of strokes to transform.
         * \param inkCanvasOverlay First monitor ink canvas.
         * \param secondaryVideoInkCanvasOverlay Second monitor ink canvas.
         * \return Nothing.
         * \remarks The transformation is performed on coordinates.
         */
        public void PutStrokesOnSecondMonitorTransformed(List<Stroke> strokesFirstVideo, SenderInkCanvas inkCanvasOverlay, ReceiverInkCanvas secondaryVideoInkCanvasOverlay)
        {
            // Only the second screen is updated. The primary strokes must already be on the first
            // canvas.
            List<Stroke> listTransf = TransformToSecondMonitor(strokesFirstVideo, inkCanvasOverlay);

            if (listTransf.Count > 0)
            {
                foreach (Stroke s in listTransf)
                {
                    secondaryVideoInkCanvasOverlay.Strokes.Add(s);
                }
            }
        }

        /*!
         * \brief  Calculates a arrow used to add the head of the arrow on the list of points.
         * \param p0 Start point of the arrow.
         * \param p1 End point of the arrow.
         * \param ARROW_ANGLE Angle of the arrow, used for calculating the angle of the arrow.
         * \param MAX_ARROWLENGTH_INPIXELSPACE Max Arrow length in pixels, used just to be sure that the arrow will not be too long.
         * \param MIN_ARROWLENGTH_INPIXELSPACE Min Arrow length in pixels.
         * \param spc Stylus point collection we want the arrowhead to added to.
         * \return Nothing.
         */

        public void GetArrow(Point p0, Point p1, double ARROW_ANGLE, double MAX_ARROWLENGTH_INPIXELSPACE, double MIN_ARROWLENGTH_INPIXELSPACE, StylusPointCollection spc)
        {
            Point p_arrow0 = new Point();
            Point p_arrow1 = new Point();
            // This is the same head geometry as in ReceiverInkCanvas, but in unscaled coordinates
            // and with no minimum shaft length.
            p_arrow0.X = (int)(Math.Cos(ARROW_ANGLE) * (p0.X - p1.X) - Math.Sin(ARROW_ANGLE) * (p0.Y - p1.Y) + p1.X);
            p_arrow0.Y = (int)(Math.Sin(ARROW_ANGLE) * (p0.X - p1.X) + Math.Cos(ARROW_ANGLE) * (p0.Y - p1.Y) + p1.Y);

            p_arrow1.X = (int)(Math.Cos(-1 * ARROW_ANGLE) * (p0.X - p1.X) - Math.Sin(-1 * ARROW_ANGLE) * (p0.Y - p1.Y) + p1.X);
            p_arrow1.Y = (int)(Math.Sin(-1 * ARROW_ANGLE) * (p0.X - p1.X) + Math.Cos(-1 * ARROW_ANGLE) * (p0.Y - p1.Y) + p1.Y);

            double arrowLength = Math.Sqrt(Math.Pow(p_arrow0.X - p1.X, 2) + Math.Pow(p_arrow0.Y - p1.Y, 2));

            if (arrowLength > MAX_ARROWLENGTH_INPIXELSPACE || (arrowLength < MIN_ARROWLENGTH_INPIXELSPACE && arrowLength != 0))
            {
                double aux = 0;
                double auy = 0;
                double factor;

                aux = p_arrow0.X - p1.X; auy = p_arrow0.Y - p1.Y;

                if (arrowLength > MAX_ARROWLENGTH_INPIXELSPACE)
                    factor = MAX_ARROWLENGTH_INPIXELSPACE / arrowLength;
                else
                    factor = MIN_ARROWLENGTH_INPIXELSPACE / arrowLength;

                p_arrow0.X = (int)(p1.X + aux * factor);
                p_arrow0.Y = (int)(p1.Y + auy * factor);

                aux = p_arrow1.X - p1.X; auy = p_arrow1.Y - p1.Y;
                p_arrow1.X = (int)(p1.X + aux * factor);
                p_arrow1.Y = (int)(p1.Y + auy * factor);
            }

            // Only the head is appended: barb, tip, barb. The caller must already have added the
            // shaft.
            spc.Add(new StylusPoint(p_arrow0.X, p_arrow0.Y));
            spc.Add(new StylusPoint(p1.X, p1.Y));
            spc.Add(new StylusPoint(p_arrow1.X, p_arrow1.Y));
        }

        /*!
         * \brief Builds a bezier stroke from the normal one.
         * \param s Stroke used to transform
         * \return A bezier stroke based on the given stroke points.
         */
        public Stroke GetBezierStroke(Stroke s)
        {

            List<double> initXY = new List<double>();
            List<StylusPoint> allStroke = new List<StylusPoint>();
            List<StylusPoint> preAllStroke = new List<StylusPoint>();

            // Points are processed in blocks of 32. For example, 70 points give 2 full blocks plus
            // one of 6, so qt is 3.
            int qt = s.StylusPoints.Count / 32;
            qt += ((s.StylusPoints.Count % 32 == 0) ? 0 : 1);

            for (int i = 0; i < qt; i++)
            {
                initXY.Clear();
                preAllStroke.Clear();

                for (int j = i * 32; j < 32 * (i + 1) && j < s.StylusPoints.Count; j++)
                {
                    initXY.Add(s.StylusPoints[j].X);
                    initXY.Add(s.StylusPoints[j].Y);
                }

                double[] XY = new double[initXY.Count];
                // Bezier2D is asked for 500 points, which fill 1000 doubles.
                double[] xpoints = new double[1000];
                initXY.CopyTo(XY, 0);

                BezierCurve bc = new BezierCurve();
                bc.Bezier2D(XY, 1000 / 2, xpoints);

                // Indexes k+1 and k are read as X and Y, and the last point of the 1000-slot
                // buffer is not read.
                for (int k = 1; k != 999; k += 2)
                {
                    preAllStroke.Add(new StylusPoint(xpoints[k + 1], xpoints[k]));
                }

                allStroke.AddRange(preAllStroke);
            }

            return new Stroke(new StylusPointCollection(allStroke));
        }

        /*!
         * \brief Makes a transformation to fit the strokes to the new sizes of the ink canvas
         * \param strokeList Strokes that need to be transformed
         * \param inkCanvasOverlay First monitor ink canvas.
         * \return Transformed copies of the strokes for the second monitor.
         */
        public List<Stroke> TransformToSecondMonitor(List<Stroke> strokeList, SenderInkCanvas inkCanvasOverlay)
        {
            List<Stroke> transformed = new List<Stroke>();

            foreach (Stroke s in strokeList)
            {
                Stroke sTmp = s.Clone();
                // The clone takes the current default attributes and keeps only the original
                // color, so width and other settings follow the pen, not the source stroke.
                sTmp.DrawingAttributes = inkCanvasOverlay.DefaultDrawingAttributes.Clone();
                sTmp.DrawingAttributes.Color = s.DrawingAttributes.Color;

                ScaleTransform scaleTransformInk = new ScaleTransform(videoStageNS.videoStage.getInstance().m_inkScaleX,
                    videoStageNS.videoStage.getInstance().m_inkScaleY);

                // Same scaling as ReceiverInkCanvas.addStroke, so replayed strokes line up with
                // live mirrored ones.
                sTmp.Transform(scaleTransformInk.Value, false);
                transformed.Add(sTmp);
            }

            return transformed;
        }


    }
}
