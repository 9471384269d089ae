/*
 * Manages the VATextBox overlays on the video stage's main canvas. Some methods work on the
 * text-box list of the current video's thumbnail in the project library: pruning empty boxes,
 * hiding buttons, removing one box. Others work on m_tbList. On each time update,
 * removeOrAddInCanvas walks m_tbList, adds boxes whose window has begun, and fades or removes
 * those whose window has passed. Dragging is a three-call sequence: beginMovingObject stores the
 * grab offset, moveObject repositions the held box, and endMovingObject releases it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using videoThumbnailNS;
using projectLibraryNS;
using System.Windows.Media.Animation;


namespace videoAnalysis
{
    public class TBManager
    {
        /// <summary>
        /// This class never creates the list; the null checks below allow for it being unset, but
        /// clearTextList needs it non-null.
        /// </summary>
        public List<VATextBox> m_tbList;
	    public videoStageNS.videoStage m_videoStage;
        public VATextBox m_movingObject = null;

        public double m_firstXPos;
        public double m_firstYPos;
        public TBManager()
        {
            m_videoStage = videoStageNS.videoStage.getInstance();
        }


        public void removeAllUnusedTextBox()
        {
            List<VATextBox> tbList = new List<VATextBox>();
            // Matches are copied first so the loop can remove them from the canvas and the
            // thumbnail list without changing the collection it enumerates; null or empty text
            // counts as unused.
            tbList = ((videoThumbnail)ProjectLibrary.getInstance().stkpanelProjectLibrary.Children[ProjectLibrary.getInstance().currentVideoID]).m_textBoxList.FindAll(x => String.IsNullOrEmpty(x.box.Text));

            foreach (VATextBox tb in tbList)
            {
                m_videoStage.mainVideoAndInkCanvas.Children.Remove(tb);
                ((videoThumbnail)ProjectLibrary.getInstance().stkpanelProjectLibrary.Children[ProjectLibrary.getInstance().currentVideoID]).m_textBoxList.Remove(tb);
            }
        }

        public void removeAllUnusedTextBoxExceptOne(VATextBox cTb)
        {
            List<VATextBox> tbList = new List<VATextBox>();
            tbList = ((videoThumbnail)ProjectLibrary.getInstance().stkpanelProjectLibrary.Children[ProjectLibrary.getInstance().currentVideoID]).m_textBoxList.FindAll(x => String.IsNullOrEmpty(x.box.Text));

            foreach (VATextBox tb in tbList)
            {
                // Compared by reference, so only the exact box passed in is kept.
                if (tb != cTb)
                {
                    m_videoStage.mainVideoAndInkCanvas.Children.Remove(tb);
                    ((videoThumbnail)ProjectLibrary.getInstance().stkpanelProjectLibrary.Children[ProjectLibrary.getInstance().currentVideoID]).m_textBoxList.Remove(tb);
                }
            }
        }


        public void hideAllTextBox()
        {
            foreach (VATextBox tb in ((videoThumbnail)ProjectLibrary.getInstance().stkpanelProjectLibrary.Children[ProjectLibrary.getInstance().currentVideoID]).m_textBoxList)
            {
                tb.hideButtons();
            }
        }

        public void disableAllTextBox()
        {
            // Reads the list through the stage's m_tbManager rather than this instance's field;
            // with hit testing off, clicks pass through the boxes.
            if (m_videoStage.m_tbManager.m_tbList != null)
                foreach (VATextBox tb in m_videoStage.m_tbManager.m_tbList)
                {
                    tb.removeFocus();
                    tb.IsHitTestVisible = false;
                }
        }
        public void enableAllTextBox()
        {
            if (m_videoStage.m_tbManager.m_tbList != null)
                foreach (VATextBox tb in m_videoStage.m_tbManager.m_tbList)
                {
                    // Only boxes currently on the canvas become clickable again.
                    if (m_videoStage.mainVideoAndInkCanvas.Children.Contains(tb))
                    {
                    tb.removeFocus();
                    tb.IsHitTestVisible = true;
                    }
                }
        }

        public void hideAllTextBoxExceptOne(VATextBox textBox)
        {
            foreach (VATextBox tb in ((videoThumbnail)ProjectLibrary.getInstance().stkpanelProjectLibrary.Children[ProjectLibrary.getInstance().currentVideoID]).m_textBoxList)
            {
                if (textBox != tb)
                    tb.hideButtons();
            }
        }

        public void removeTextBox(VATextBox textBox)
        {
            // A box that is not on the canvas is also left in the thumbnail list.
            if (m_videoStage.mainVideoAndInkCanvas.Children.Contains(textBox))
            {
                ((videoThumbnail)ProjectLibrary.getInstance().stkpanelProjectLibrary.Children[ProjectLibrary.getInstance().currentVideoID]).m_textBoxList.Remove(textBox);
                m_videoStage.mainVideoAndInkCanvas.Children.Remove(textBox);
            }
        }

        public void beginMovingObject(object sender, MouseButtonEventArgs e, VATextBox a_movigObject)
        {
            // The grab offset is the pointer position inside the sender plus the move button's
            // offset within the box.
            m_firstXPos = e.GetPosition(sender as Control).X + a_movigObject.relativeMoveButtonPoint.X;
            m_firstYPos = e.GetPosition(sender as Control).Y + a_movigObject.relativeMoveButtonPoint.Y;
            m_movingObject = a_movigObject;
        }

        public void moveObject(object sender, MouseEventArgs e)
        {
            if (m_movingObject != null)
            {
                // Example: with offset (105,3) and the pointer at (300,200) in the parent, the box
                // goes to left 195, top 197; its stored position is then converted to ink-overlay
                // coordinates.
                double leftTb = e.GetPosition(m_movingObject.Parent as FrameworkElement).X - m_firstXPos;
                double topTb = e.GetPosition(m_movingObject.Parent as FrameworkElement).Y - m_firstYPos;

                m_movingObject.SetValue(Canvas.LeftProperty, leftTb);
                m_movingObject.SetValue(Canvas.TopProperty, topTb);

                Point relativePos = RelativeToInkCanvasPosition(leftTb, topTb);
                m_movingObject.m_Position.X = relativePos.X;
                m_movingObject.m_Position.Y = relativePos.Y;
            }
        }

        public void endMovingObject()
        {
            m_movingObject = null;
        }

        public void removeAllTbFromCanvas()
        {
            // Takes boxes off the canvas but keeps them in m_tbList, unlike clearTextList.
            if ( m_tbList != null )
            {
                foreach (VATextBox t in m_tbList)
                {
                    removeTbFromCanvas(t);			    
                }
            }
    
        }

        public void removeTbFromCanvas(VATextBox tb)
        {
            if (m_videoStage.mainVideoAndInkCanvas.Children.Contains(tb))
            {
                m_videoStage.mainVideoAndInkCanvas.Children.Remove(tb);
            }
        }

        public void clearTextList()
        {
            foreach (VATextBox tb in m_tbList)
            {
                removeTbFromCanvas(tb);
            }

            m_tbList.Clear();
        }

        /// <summary>
        /// currentTime and the box times are ticks; VideoSettings durations are seconds, scaled by
        /// TicksPerSecond.
        /// </summary>
        public void removeOrAddInCanvas(long currentTime)
        {
            if (m_tbList == null)
                return;

            // Selects boxes that are on the canvas, not being edited and outside their window.
            // While pauseVideo is on and the video plays, the end moves earlier by stLaserDuration
            // seconds, e.g. an end of 1,000,000,000 ticks with 2 s counts as ended from
            // 980,000,001.
            List<VATextBox> inList = m_tbList.FindAll(x => 
                    (currentTime < x.m_startTime 
                    || currentTime > (x.endTime - (long)((VideoSettings.pauseVideo && !m_videoStage.isPause) ? VideoSettings.stLaserDuration : 0) * TimeSpan.TicksPerSecond)) 
                    && !x.isEditing 
                    && m_videoStage.mainVideoAndInkCanvas.Children.Contains(x));

            // Boxes inside their inclusive window that are not on the canvas yet.
            List<VATextBox> outList =  m_tbList.FindAll(x => currentTime >= x.m_startTime 
                                                    && currentTime <= x.endTime
                                                    && !m_videoStage.mainVideoAndInkCanvas.Children.Contains(x));

            //first remove it... for efficiency

            foreach (VATextBox tb in inList)
            {
                // Past the end plus the fade-out seconds, the box is removed and its animation
                // flag reset. Before that, a playing video hides it at once when the fade is 0, or
                // otherwise starts the fade animation.
                if (currentTime > tb.endTime + TimeSpan.TicksPerSecond * VideoSettings.stLaserFadeOutDuration)
                {
                    removeTbFromCanvas(tb);
                    tb.m_isAnimating = false;
                }
                else
                {
                    if (!m_videoStage.isPause &&!tb.m_isAnimating)
                    {
                        if (VideoSettings.stLaserFadeOutDuration == 0)
                        {
                            tb.Opacity = 0;
                        }
                        else
                            tb.startAnimation();
                    }
                }

            }

            foreach (VATextBox tb in outList)
            {
                //if our current time lower than the start time or trestart time than don't put it in the Canvas
                //and also check if the textBox is already added into the Canvas
                
                if (inList.Contains(tb))
                        continue;

                if(m_videoStage.mainVideoAndInkCanvas.Children.Contains(tb))
                {
                    if (!tb.m_isAnimating)
                    {
                            tb.Opacity = 1;
                    }
                }
                else
                {

                    System.Console.WriteLine("adding Text");

                    // Requests a pause of stLaserDuration when the setting and the box both ask
                    // for one and the video is playing.
                    if(VideoSettings.pauseVideo && tb.m_isPause && !m_videoStage.isPause) m_videoStage.createPause(VideoSettings.stLaserDuration);
                    tb.hideButtons();// the make buttons is late on the creation


                    double textBoxPosX = tb.m_Position.X;
                    double textBoxPosY = tb.m_Position.Y;

                    double VideoResolution = videoStageNS.videoStage.getInstance().getVideoWidth();

                    // Positions saved at another video width are scaled by current/stored width
                    // and written back, e.g. stored 640 and current 1280 turn (50,30) into
                    // (100,60).
                    if (tb.m_Resolution != VideoResolution)
                    {
                        float resFactor = (float)VideoResolution / tb.m_Resolution;
                        tb.m_Position.X = textBoxPosX = textBoxPosX * resFactor;
                        tb.m_Position.Y = textBoxPosY = textBoxPosY * resFactor;

                        tb.updateTextSizeByResolution(Convert.ToInt32(VideoResolution));
                    }




                    // Stored positions are relative to the overlay, so the overlay's offset is
                    // added before the box is placed.
                    Point relativePosition = RelativeToMainCanvasPosition(textBoxPosX, textBoxPosY);

                    m_videoStage.mainVideoAndInkCanvas.Children.Add(tb);

                    Canvas.SetLeft(tb, relativePosition.X);
                    Canvas.SetTop(tb, relativePosition.Y);

                        tb.Opacity = 1;
                
                }
            }
            
        }

        /// <summary>
        /// Inverse of RelativeToMainCanvasPosition: with the overlay at (40,20), main point
        /// (100,50) maps to (60,30). If the overlay's Canvas.Left or Top is unset, WPF returns NaN
        /// and the result is NaN.
        /// </summary>
        public Point RelativeToInkCanvasPosition(double a_MainCanvasX, double a_MainCanvasY)
        {
            return new Point(
                a_MainCanvasX - Canvas.GetLeft(m_videoStage.inkCanvasOverlay)
                , a_MainCanvasY - Canvas.GetTop(m_videoStage.inkCanvasOverlay));
        }

        public Point RelativeToMainCanvasPosition(double a_InkCanvasX, double a_InkCanvasY)
        {
            return new Point(a_InkCanvasX + Canvas.GetLeft(m_videoStage.inkCanvasOverlay)
                , a_InkCanvasY + Canvas.GetTop(m_videoStage.inkCanvasOverlay));
        }
    }
}
