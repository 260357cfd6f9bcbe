// Stand-in for iTextSharp 5's PdfReader (iTextSharp is not served by the registry):
// it opens the document with PdfPig, which does the real reading.
using UglyToad.PdfPig;

namespace iTextSharp.text.pdf
{
    public class PdfReader
    {
        internal PdfDocument Document { get; private set; }

        public PdfReader(string filename)
        {
            Document = PdfDocument.Open(filename);
        }

        public PdfReader(byte[] pdfIn)
        {
            Document = PdfDocument.Open(pdfIn);
        }
    }
}
