using iTextSharp.text.pdf;
using iTextSharp.text.pdf.parser;
using UglyToad.PdfPig.Content;
using UglyToad.PdfPig.Core;
using UglyToad.PdfPig.Fonts.Standard14Fonts;
using UglyToad.PdfPig.Writer;
using Xunit;

namespace WELROTOR.SIX.Tests
{
    public class PdfTextTests
    {
        [Fact]
        public void GetTextFromPage_GivesLinesInReadingOrderAndAChunkPerString()
        {
            PdfDocumentBuilder builder = new PdfDocumentBuilder();
            PdfDocumentBuilder.AddedFont font = builder.AddStandard14Font(Standard14Font.Helvetica);
            PdfPageBuilder page = builder.AddPage(PageSize.A4);
            page.AddText("Second line", 12, new PdfPoint(50, 700), font);
            page.AddText("First line", 12, new PdfPoint(50, 750), font);
            page.AddText("right", 12, new PdfPoint(300, 750), font);

            TextExtStratPdfObjs strategy = new TextExtStratPdfObjs();
            string text = PdfTextExtractor.GetTextFromPage(new PdfReader(builder.Build()), 1, strategy);

            Assert.Equal("First line right\nSecond line", text);
            Assert.Equal(3, strategy.Objs.Count);
            Assert.Equal(50, strategy.Objs[0].X, 1);
            Assert.True(strategy.Objs[0].Y > strategy.Objs[0].BottomY);
        }
    }
}
