/*
 * Turns time-stamped ink strokes into PNG snapshots for a video export. exportInk picks the stroke
 * groups whose start time falls in the requested window. It renders each group on the current
 * thread's dispatcher into a transparent image the size of the stage's ink overlay and saves it
 * under My Documents. Then it hands the list of file paths to mergeImagesIntoVideo.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Windows.Threading;
using videoStageNS;

namespace videoAnalysis
{
    public class InkExport
    {
        public void exportInk(String outputPath,double videoStartTime, double videoEndTime, List<Stroke> strokeList)
        {
            List<List<Stroke>> sMatrix = getStrokesToExport(videoStartTime,videoEndTime, strokeList);
            List<String> files = new List<string>();

            // Invoke on the calling thread's own dispatcher runs the lambda synchronously, so
            // files holds every path before the merge call; the WPF render objects are created on
            // that thread.
            Dispatcher.CurrentDispatcher.Invoke((Action)(() =>
            {
                    files=exportInkImages(sMatrix);
            }));

            this.mergeImagesIntoVideo(files, outputPath);

        }

        private List<List<Stroke>> getStrokesToExport(double videoStartTime, double videoEndTime, List<Stroke> strokeList)
        {
            List<List<Stroke>> retorno = new List<List<Stroke>>();
            // Strokes sharing one GUID_sameLine value form a group; every stroke must carry that
            // property, and each group's first stroke also needs a start time.
            Dictionary<Object, List<Stroke>> groupedLists =
                strokeList.GroupBy(x => x.GetPropertyData(inkList.GUID_sameLine)).ToDictionary(g => g.Key, g => g.ToList());

            foreach (KeyValuePair<Object, List<Stroke>> pair in groupedLists)
            {
                // Only a group's first stroke is tested. Its start time is stored in ticks and
                // divided down to milliseconds, with both bounds inclusive, e.g. 50,000,000 ticks
                // is 5000 ms and is kept for a window of 0 to 6000.
                if (Convert.ToDouble(pair.Value[0].GetPropertyData(inkList.GUID_startTime)) / TimeSpan.TicksPerMillisecond >= videoStartTime &&
                    Convert.ToDouble(pair.Value[0].GetPropertyData(inkList.GUID_startTime)) / TimeSpan.TicksPerMillisecond <= videoEndTime)
                {
                    retorno.Add(pair.Value);
                }

            }

            return retorno;
        }

        private List<String> exportInkImages(List<List<Stroke>> matrixStrokes)
        {
            //render to an RTB
            List<String> retorno = new List<string>();

            int i = 0;
            foreach (List<Stroke> sL in matrixStrokes)
            {
                // At 96 DPI one pixel equals one device-independent unit, so the bitmap matches
                // the overlay size; fractional sizes are truncated.
                RenderTargetBitmap resultBitmap = new RenderTargetBitmap(
                (int)(videoStage.getInstance().inkCanvasOverlay.Width), (int)(videoStage.getInstance().inkCanvasOverlay.Height), 96, 96, PixelFormats.Default);

                //the InkCanvas
                InkCanvas inkC = new InkCanvas();
                inkC.Width = videoStage.getInstance().inkCanvasOverlay.Width;
                inkC.Height = videoStage.getInstance().inkCanvasOverlay.Height;
                inkC.Background = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));

                //add the strokes
                foreach (Stroke s in sL)
                {
                    inkC.Strokes.Add(s);

                }

                ////// Setting up a VisualBrush
                Rectangle r = new Rectangle();

                VisualBrush vb = new VisualBrush(inkC);
                vb.ViewboxUnits = BrushMappingMode.Absolute;
                // The absolute viewbox samples the overlay-sized region that starts at the
                // overlay's Canvas.Left/Top, measured in the InkCanvas's own coordinates.
                vb.Viewbox = new Rect(Canvas.GetLeft(videoStage.getInstance().inkCanvasOverlay), Canvas.GetTop(videoStage.getInstance().inkCanvasOverlay), inkC.Width, inkC.Height);
            
                r.Fill = vb;

                ////// It's necessary to measure and arrange Rectangle r
                Size size = new Size(inkC.Width, inkC.Height);
                // The rectangle is in no visual tree, so Measure and Arrange are what give it a
                // size; without them it would render as empty.
                r.Measure(size);
                Rect rect = new Rect(0, 0, inkC.Width, inkC.Height);
                r.Arrange(rect);
                r.UpdateLayout();

                resultBitmap.Render(r);

                ////// Saving the image into a file

                PngBitmapEncoder pngEncoder = new PngBitmapEncoder();
                pngEncoder.Frames.Add(BitmapFrame.Create(resultBitmap));

                // Names take the form index_start_end.png using the raw tick values. The index
                // keeps names distinct when groups share times, and File.Create overwrites any
                // existing file with the same name.
                String fileURI = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + @"\"
                    + i.ToString()
                    + "_"
                    + sL[0].GetPropertyData(inkList.GUID_startTime).ToString() + "_"
                     + sL[0].GetPropertyData(inkList.GUID_endTime).ToString() + ".png";

                retorno.Add(fileURI);

                FileStream fs = File.Create(fileURI);
                pngEncoder.Save(fs);
                fs.Close();
                i++;
            }
            return retorno;
        }

        private void mergeImagesIntoVideo(List<String> images, String outputVideoPath)
        {
        }
    }
}
