/*
 * Ink canvas that forwards its stylus strokes to a receiver canvas through a CustomStylusInput
 * plug-in, and exposes its active editing mode and default drawing attributes.
 */
using System.Windows.Controls;
using System.Windows.Input.StylusPlugIns;
using System.Windows.Ink;
using BottomPenToolsNS;
using videoStageNS;
using System.Windows;

namespace videoAnalysis
{
    public class SenderInkCanvas : InkCanvas
    {
        public void SetInkReceiverTarget(ReceiverInkCanvas target)
        {
            this.StylusPlugIns.Add(new CustomStylusInput(target));
        }

        public InkCanvasEditingMode getActiveEditingMode()
        {
            return ActiveEditingMode;
        }

        public DrawingAttributes getDefaultDrawingAttributes()
        {
            return DefaultDrawingAttributes;
        }
    }
}
