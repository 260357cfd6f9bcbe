// Stand-in for iTextSharp 5's text and image parser (iTextSharp is not served by the registry):
// only the members that WELROTOR.SIX calls; PdfPig reads the page's letters and images.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using iTextSharp.text.pdf;
using UglyToad.PdfPig.Content;
using UglyToad.PdfPig.Core;

namespace iTextSharp.text.pdf.parser
{
    public interface IRenderListener
    {
        void BeginTextBlock();
        void RenderText(TextRenderInfo renderInfo);
        void EndTextBlock();
        void RenderImage(ImageRenderInfo renderInfo);
    }

    public interface ITextExtractionStrategy : IRenderListener
    {
        string GetResultantText();
    }

    /// <summary>A point in PDF user space (y upwards): [0] is x, [1] is y.</summary>
    public class Vector
    {
        private readonly float[] vals;

        public Vector(float x, float y)
        {
            vals = new float[] { x, y };
        }

        public float this[int index] { get { return vals[index]; } }
    }

    public class LineSegment
    {
        private readonly Vector startPoint, endPoint;

        public LineSegment(Vector startPoint, Vector endPoint)
        {
            this.startPoint = startPoint;
            this.endPoint = endPoint;
        }

        public Vector GetStartPoint() { return startPoint; }
        public Vector GetEndPoint() { return endPoint; }
    }

    /// <summary>One run of letters drawn together: consecutive, on one baseline and touching.</summary>
    public class TextRenderInfo
    {
        // Part of the point size that lies above the baseline.
        private const double Ascent = 0.75;
        private readonly List<Letter> letters;

        internal TextRenderInfo(List<Letter> letters)
        {
            this.letters = letters;
        }

        public string GetText()
        {
            return string.Concat(letters.Select(l => l.Value));
        }

        public LineSegment GetBaseline()
        {
            return Line(0);
        }

        public LineSegment GetAscentLine()
        {
            return Line(letters.Max(l => l.PointSize) * Ascent);
        }

        private LineSegment Line(double rise)
        {
            PdfPoint start = letters[0].StartBaseLine, end = letters[letters.Count - 1].EndBaseLine;
            return new LineSegment(new Vector((float)start.X, (float)(start.Y + rise)), new Vector((float)end.X, (float)(end.Y + rise)));
        }
    }

    public class PdfImageObject
    {
        private readonly IPdfImage image;

        internal PdfImageObject(IPdfImage image)
        {
            this.image = image;
        }

        public Image GetDrawingImage()
        {
            byte[] bytes;
            if (!image.TryGetPng(out bytes))
                bytes = image.RawBytes.ToArray();
            // GDI+ reads from the stream for as long as the image lives, so it stays open.
            return Image.FromStream(new MemoryStream(bytes));
        }
    }

    public class ImageRenderInfo
    {
        private readonly IPdfImage image;

        internal ImageRenderInfo(IPdfImage image)
        {
            this.image = image;
        }

        /// <summary>The image's lower-left corner on the page.</summary>
        public Vector GetStartPoint()
        {
            return new Vector((float)image.BoundingBox.Left, (float)image.BoundingBox.Bottom);
        }

        public PdfImageObject GetImage()
        {
            return new PdfImageObject(image);
        }
    }

    public static class PdfTextExtractor
    {
        /// <summary>Hands the page's text runs, then its images, to the strategy in content order and returns its text.</summary>
        public static string GetTextFromPage(PdfReader reader, int pageNumber, ITextExtractionStrategy strategy)
        {
            Page page = reader.Document.GetPage(pageNumber);
            strategy.BeginTextBlock();
            List<Letter> run = new List<Letter>();
            foreach (Letter letter in page.Letters)
            {
                if (run.Count > 0 && !Touches(run[run.Count - 1], letter))
                {
                    strategy.RenderText(new TextRenderInfo(run));
                    run = new List<Letter>();
                }
                run.Add(letter);
            }
            if (run.Count > 0)
                strategy.RenderText(new TextRenderInfo(run));
            strategy.EndTextBlock();
            foreach (IPdfImage image in page.GetImages())
                strategy.RenderImage(new ImageRenderInfo(image));
            return strategy.GetResultantText();
        }

        private static bool Touches(Letter previous, Letter next)
        {
            double tolerance = Math.Max(previous.PointSize * 0.1, 0.01);
            return Math.Abs(next.StartBaseLine.Y - previous.EndBaseLine.Y) < tolerance
                && Math.Abs(next.StartBaseLine.X - previous.EndBaseLine.X) < tolerance;
        }
    }
}
