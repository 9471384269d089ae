// Stand-in for the sharpPDF library (pdfDocument, pdfPage), which no registry serves: pages of the
// given size in points with images drawn on them, written as a real PDF by the served PDFsharp.
using System.IO;
using PdfSharp.Drawing;
using PdfSharp.Pdf;

namespace sharpPDF
{
    public class pdfDocument
    {
        readonly PdfDocument document = new PdfDocument();

        public pdfDocument(string title, string author, bool persistentMode)
        {
            document.Info.Title = title;
            document.Info.Author = author;
        }

        public pdfPage addPage(int height, int width)
        {
            PdfPage page = document.AddPage();
            page.Width = XUnit.FromPoint(width);
            page.Height = XUnit.FromPoint(height);
            return new pdfPage(page);
        }

        public void createPDF(Stream outStream)
        {
            document.Save(outStream, false);
        }

        public void createPDF(string outFile)
        {
            document.Save(outFile);
        }
    }

    public class pdfPage
    {
        readonly PdfPage page;

        internal pdfPage(PdfPage page)
        {
            this.page = page;
        }

        // x and y are from the page's top left corner.
        public void addImage(byte[] imageBytes, int x, int y, int height, int width)
        {
            using (XGraphics gfx = XGraphics.FromPdfPage(page))
                gfx.DrawImage(XImage.FromStream(new MemoryStream(imageBytes)), x, y, width, height);
        }
    }
}
