/*
 * Mirrors pen input from a sender ink canvas onto this receiver canvas, scaled by the video
 * stage's m_inkScaleX and m_inkScaleY. CustomStylusInput is a stylus plug-in attached to the
 * sender. WPF runs plug-in callbacks on the pen thread, so each callback posts its work to the
 * video stage dispatcher with BeginInvoke. On stylus down it builds the shared static
 * currentStroke and posts addStroke. On each move it posts a point update that depends on
 * BottomPenTools.writingMode. Moves are ignored unless a stylus down has set stylusID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Ink;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Input.StylusPlugIns;
using System.Windows.Media;
using System.Windows.Threading;

using BottomPenToolsNS;
using videoStageNS;

namespace videoAnalysis
{
    public class ReceiverInkCanvas : InkCanvas
    {
        /// <summary>
        /// Only the most recent stroke from addStroke is kept, so removeLastStroke can undo just
        /// one stroke.
        /// </summary>
        Stroke lastStrokeAdded;

        public void addStroke(Stroke stk, UIElement el)
        {
            // The cast throws unless el is a SenderInkCanvas. The attributes are cloned so that
            // later changes on the sender do not restyle this stroke.
            stk.DrawingAttributes = ((SenderInkCanvas)el).DefaultDrawingAttributes.Clone();
            ScaleTransform scaleTransformInk = new ScaleTransform(videoStageNS.videoStage.getInstance().m_inkScaleX,
                videoStageNS.videoStage.getInstance().m_inkScaleY);
            // Scales the points already in the stroke (those from stylus down) but not the tip
            // shape, because applyToStylusTip is false. With scales 2 and 1.5, the point (100,40)
            // becomes (200,60). Later points are scaled one by one in the methods below.
            stk.Transform(scaleTransformInk.Value, false);
            Strokes.Add(stk);
            lastStrokeAdded = stk;
            
        }

        public void addPoints(Stroke stk, StylusPointCollection spc)
        {
            // StylusPoint is a struct, so each stp is a copy and scaling it leaves the caller's
            // collection untouched.
            StylusPointCollection correctedSPC = new StylusPointCollection(spc.Description, spc.Count);
            for (int i = 0; i < spc.Count; i++)
            {
                StylusPoint stp = spc.ElementAt(i);
                stp.X *= videoStageNS.videoStage.getInstance().m_inkScaleX;
                stp.Y *= videoStageNS.videoStage.getInstance().m_inkScaleY;
                correctedSPC.Add(stp);
            }
         
                try
                {
                    if (stk != null)
                    {
                        // With no current stylus device (for example mouse input), points are
                        // always appended. With a stylus, they are appended only while it is
                        // captured and not inverted, so the eraser end adds nothing.
                        if (Stylus.CurrentStylusDevice == null)
                        {
                            stk.StylusPoints.Add(correctedSPC);
                        }
                        else
                        {
                            if (Stylus.Captured != null
                                && !Stylus.CurrentStylusDevice.Inverted)
                            {
                                stk.StylusPoints.Add(correctedSPC);
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    // A failed append is only logged, and that batch of points is dropped.
                    Console.WriteLine("Exception stylus: " + e.Message);
                }
           

        }

        public void removeLastAndAddAPoint(Stroke stk, StylusPoint sp)
        {
            // Keeps just the start point, which addStroke has already scaled, so the stroke stays
            // a straight segment from the start to the newest position.
            while (stk.StylusPoints.Count > 1)
            {
                stk.StylusPoints.RemoveAt(1);
            }
            sp.X *= videoStageNS.videoStage.getInstance().m_inkScaleX;
            sp.Y *= videoStageNS.videoStage.getInstance().m_inkScaleY;
            stk.StylusPoints.Add(sp);
        }

        /// <summary>
        /// Rebuilds the stroke as start, end and, for long enough shafts, two arrowhead barbs. All
        /// of this is in scaled canvas space.
        /// </summary>
        public void removeLastAndAddAArrow(Stroke stk, StylusPoint sp)
        {

            Point itemPoint = stk.StylusPoints.ElementAt(0).ToPoint();
            Point itemPoint2 = sp.ToPoint();
              

           // The end point is clamped to [1, size−1] of the overlay in unscaled coordinates,
           // before it is scaled to match the start point.
           itemPoint2.X = Math.Min(Math.Max(itemPoint2.X,1),videoStageNS.videoStage.getInstance().inkCanvasOverlay.Width - 1);
           itemPoint2.Y = Math.Min(Math.Max(itemPoint2.Y,1), videoStageNS.videoStage.getInstance().inkCanvasOverlay.Height - 1);
           itemPoint2.X *= videoStageNS.videoStage.getInstance().m_inkScaleX;
           itemPoint2.Y *= videoStageNS.videoStage.getInstance().m_inkScaleY;

            double dist = Math.Sqrt(
                    Math.Pow(itemPoint2.X - itemPoint.X, 2) +
                    Math.Pow(itemPoint2.Y - itemPoint.Y, 2));

            while (stk.StylusPoints.Count > 1)
            {
                stk.StylusPoints.RemoveAt(1);
            }


            // Shafts of 20 scaled units or less get no head and end as a plain line.
            if (dist > 20)
            {
                Point pPoint0 = new Point();
                Point pPoint1 = new Point();
                // Rotating the start point about the end point by +ARROW_ANGLE and −ARROW_ANGLE
                // gives the two barb tips. Before clamping, each barb is as long as the shaft.
                // Coordinates are truncated to whole units.
                pPoint0.X = (int)(Math.Cos(videoStage.ARROW_ANGLE) * (itemPoint.X - itemPoint2.X) - Math.Sin(videoStage.ARROW_ANGLE) * (itemPoint.Y - itemPoint2.Y) + itemPoint2.X);
                pPoint0.Y = (int)(Math.Sin(videoStage.ARROW_ANGLE) * (itemPoint.X - itemPoint2.X) + Math.Cos(videoStage.ARROW_ANGLE) * (itemPoint.Y - itemPoint2.Y) + itemPoint2.Y);

                pPoint1.X = (int)(Math.Cos(-1 * videoStage.ARROW_ANGLE) * (itemPoint.X - itemPoint2.X) - Math.Sin(-1 * videoStage.ARROW_ANGLE) * (itemPoint.Y - itemPoint2.Y) + itemPoint2.X);
                pPoint1.Y = (int)(Math.Sin(-1 * videoStage.ARROW_ANGLE) * (itemPoint.X - itemPoint2.X) + Math.Cos(-1 * videoStage.ARROW_ANGLE) * (itemPoint.Y - itemPoint2.Y) + itemPoint2.Y);

                double arrowLength = Math.Sqrt(Math.Pow(pPoint0.X - itemPoint2.X, 2) + Math.Pow(pPoint0.Y - itemPoint2.Y, 2));

                // Rescales both barbs toward the end point so that their length falls inside the
                // MIN..MAX range, keeping their direction. A zero length is excluded because it
                // would divide by zero. Example: with a limit of 50, a barb offset of (160,120)
                // has length 200, so the factor is 0.25 and the offset becomes (40,30).
                if (arrowLength > videoStage.MAX_ARROWLENGTH_INPIXELSPACE || (arrowLength < videoStage.MIN_ARROWLENGTH_INPIXELSPACE && arrowLength != 0))
                {
                    double aux = 0;
                    double auy = 0;
                    double factor;

                    aux = pPoint0.X - itemPoint2.X; auy = pPoint0.Y - itemPoint2.Y;
 
                    if (arrowLength > videoStage.MAX_ARROWLENGTH_INPIXELSPACE)
                        factor = videoStage.MAX_ARROWLENGTH_INPIXELSPACE / arrowLength;
                    else
                        factor = videoStage.MIN_ARROWLENGTH_INPIXELSPACE / arrowLength;

                    pPoint0.X = (int)(itemPoint2.X + aux*factor);
                    pPoint0.Y = (int)(itemPoint2.Y +auy*factor);

                    aux = pPoint1.X - itemPoint2.X; auy = pPoint1.Y - itemPoint2.Y;
                    pPoint1.X = (int)(itemPoint2.X + aux * factor);
                    pPoint1.Y = (int)(itemPoint2.Y + auy * factor);
                }


                // The order end, barb0, end, barb1 lets one polyline draw the shaft and then both
                // barbs, going back to the tip between them.
                stk.StylusPoints.Add(new StylusPoint(itemPoint2.X, itemPoint2.Y));
                stk.StylusPoints.Add(new StylusPoint(pPoint0.X, pPoint0.Y));
                stk.StylusPoints.Add(new StylusPoint(itemPoint2.X, itemPoint2.Y));
                stk.StylusPoints.Add(new StylusPoint(pPoint1.X, pPoint1.Y));
                    
            }
            else { stk.StylusPoints.Add(new StylusPoint(itemPoint2.X, itemPoint2.Y)); }
    
        }
        public void removeLastStroke()
        {
            Strokes.Remove(lastStrokeAdded);
        }
    }
    /// <summary>
    /// Stylus plug-in that forwards strokes drawn on the canvas it is attached to, to the
    /// ReceiverInkCanvas given in its constructor.
    /// </summary>
    public class CustomStylusInput: StylusPlugIn
    {
        ReceiverInkCanvas inkTarget;
        /// <summary>
        /// A value of −1 means no stylus is down. OnStylusUp resets it, which stops forwarding
        /// moves.
        /// </summary>
        int stylusID = -1;
        /// <summary>
        /// Static, so every instance shares this one stroke. The receiver-side methods mutate it
        /// through posted calls.
        /// </summary>
        public static Stroke currentStroke = null;
        public CustomStylusInput(ReceiverInkCanvas target)
        {
            inkTarget = target;
        }

        protected override void OnStylusDown(RawStylusInput rawStylusInput)
        {
            base.OnStylusDown(rawStylusInput);
            stylusID = rawStylusInput.StylusDeviceId;
            // Built from the raw points in every mode, but it is posted to the receiver only in
            // the laser, straight-line and arrow modes.
            currentStroke = new Stroke(rawStylusInput.GetStylusPoints());

            if (BottomPenTools.writingMode == BottomPenTools.WritingMode.LaserPen)
            {
                

                // Later move updates go through the same dispatcher at the same priority, so they
                // run after this add, on the same stroke object.
                videoStageNS.videoStage.getInstance().Dispatcher.BeginInvoke(DispatcherPriority.Normal, new addStrokeDelegate(inkTarget.addStroke), currentStroke, Element);

            }

            else if (BottomPenTools.writingMode == BottomPenTools.WritingMode.StraightLines || BottomPenTools.writingMode == BottomPenTools.WritingMode.Arrows)
            {
                // Two copies of the first point give the stroke a fixed start at index 0 and a
                // placeholder end. The line and arrow methods replace that end.
                StylusPointCollection newStrokePoints = new StylusPointCollection();
                newStrokePoints.Add(new StylusPoint(rawStylusInput.GetStylusPoints().ElementAt(0).X,
                                rawStylusInput.GetStylusPoints().ElementAt(0).Y));
                newStrokePoints.Add(new StylusPoint(rawStylusInput.GetStylusPoints().ElementAt(0).X,
                                rawStylusInput.GetStylusPoints().ElementAt(0).Y));


                
                currentStroke = new Stroke(newStrokePoints);

                videoStageNS.videoStage.getInstance().Dispatcher.BeginInvoke(DispatcherPriority.Normal, new addStrokeDelegate(inkTarget.addStroke), currentStroke, Element);

            }

            
        }

        protected override void OnStylusMove(RawStylusInput rawStylusInput)
        {
            base.OnStylusMove(rawStylusInput);

            if (BottomPenTools.writingMode == BottomPenTools.WritingMode.LaserPen && currentStroke != null && stylusID != -1)
            {
                videoStageNS.videoStage.getInstance().Dispatcher.BeginInvoke(new addPointsDelegate(inkTarget.addPoints),
                DispatcherPriority.Normal, 
                new object[] { currentStroke, rawStylusInput.GetStylusPoints()});
            }

            else if (BottomPenTools.writingMode == BottomPenTools.WritingMode.StraightLines && currentStroke != null && stylusID != -1)
            {
                // Only the first point of each raw batch is forwarded as the new end point.
                videoStageNS.videoStage.getInstance().Dispatcher.BeginInvoke(new removeLastAndAddAPointDelegate(inkTarget.removeLastAndAddAPoint),
                                                                            DispatcherPriority.Normal,
                                                                            new object[] { currentStroke, new StylusPoint(rawStylusInput.GetStylusPoints().ElementAt(0).X, rawStylusInput.GetStylusPoints().ElementAt(0).Y) });

            }

            else if (BottomPenTools.writingMode == BottomPenTools.WritingMode.Arrows && currentStroke != null && stylusID != -1)
            {

                // Arrows reuse the line delegate type, because removeLastAndAddAArrow has the same
                // signature.
                videoStageNS.videoStage.getInstance().Dispatcher.BeginInvoke(new removeLastAndAddAPointDelegate(inkTarget.removeLastAndAddAArrow),
                                                                            DispatcherPriority.Normal,
                                                                            new object[] { currentStroke, new StylusPoint(rawStylusInput.GetStylusPoints().ElementAt(0).X, rawStylusInput.GetStylusPoints().ElementAt(0).Y) });

            }
        }

        protected override void OnStylusUp(RawStylusInput rawStylusInput)
        {
            base.OnStylusUp(rawStylusInput);
            // currentStroke is left set. Only stylusID gates further moves.
            stylusID = -1;
        }

        /// <summary>
        /// These delegate types match the receiver methods so that they can be passed to
        /// Dispatcher.BeginInvoke.
        /// </summary>
        public delegate void addStrokeDelegate(Stroke stk, UIElement el);
        public delegate void addPointsDelegate(Stroke stk, StylusPointCollection spc);
        public delegate void removeLastAndAddAPointDelegate(Stroke stk, StylusPoint sp);

    }
}
