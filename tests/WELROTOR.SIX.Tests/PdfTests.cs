/*
 * Builds one-page PDFs with PdfPig and runs them through PdfTextExtractor with TextExtStratPdfObjs
 * or ImageFromPdfExtract. The tests check the chunks and positions these produce, and how
 * PdfObjParser seeks, reads and cuts tables over them. Each drawn string becomes one chunk, and
 * chunks are ordered top line first, then left to right, so the indexes in the asserts follow that
 * order.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using iTextSharp.text.pdf;
using iTextSharp.text.pdf.parser;
using UglyToad.PdfPig.Content;
using UglyToad.PdfPig.Core;
using UglyToad.PdfPig.Fonts.Standard14Fonts;
using UglyToad.PdfPig.Writer;
using Xunit;

namespace WELROTOR.SIX.Tests
{
    public class PdfTests
    {
        // A one-page PDF, drawn by PdfPig, with each string at its (x, y) in points.
        private static byte[] MakePdf(Action<PdfPageBuilder> draw, params (double x, double y, string text)[] strings)
        {
            PdfDocumentBuilder builder = new PdfDocumentBuilder();
            PdfDocumentBuilder.AddedFont font = builder.AddStandard14Font(Standard14Font.Helvetica);
            PdfPageBuilder page = builder.AddPage(PageSize.A4);
            foreach (var s in strings)
                page.AddText(s.text, 12, new PdfPoint(s.x, s.y), font);
            draw?.Invoke(page);
            return builder.Build();
        }

        private static TextExtStratPdfObjs ReadText(params (double x, double y, string text)[] strings)
        {
            TextExtStratPdfObjs strategy = new TextExtStratPdfObjs();
            PdfTextExtractor.GetTextFromPage(new PdfReader(MakePdf(null, strings)), 1, strategy);
            return strategy;
        }

        /// <summary>
        /// Trims each value, as the tests compare words without surrounding spaces.
        /// </summary>
        private static List<string> Values(TextExtStratPdfObjs strategy)
        {
            return strategy.Objs.Select(o => o.value.Trim()).ToList();
        }

        [Fact]
        public void GetTextFromPage_GivesLinesInReadingOrderAndAChunkPerString()
        {
            TextExtStratPdfObjs strategy = new TextExtStratPdfObjs();
            string text = PdfTextExtractor.GetTextFromPage(new PdfReader(MakePdf(null,
                (50, 700, "Second line"), (50, 750, "First line"), (300, 750, "right"), (50, 650, "..."))), 1, strategy);

            // Lines are joined by \n and chunks on one line by a space, with the 750 line first
            // even though it was drawn second.
            Assert.Equal("First line right\nSecond line\n...", text);
            Assert.Equal(4, strategy.Objs.Count);
            Assert.Equal(50, strategy.Objs[0].X, 1);
            Assert.Equal(750, strategy.Objs[0].BottomY, 1);
            // Y lies above BottomY, so Y is the chunk's top edge and BottomY its baseline side.
            Assert.True(strategy.Objs[3].Y > strategy.Objs[3].BottomY);
        }

        [Fact]
        public void SeekLineMark_FindsLinesAndReadsThem()
        {
            TextExtStratPdfObjs strategy = ReadText((50, 750, "NOTA FISCAL"), (50, 730, "CHAVE DE ACESSO"),
                (50, 710, "3521 0311"), (50, 690, "VALOR TOTAL"), (300, 690, "R$ 1.234,56"));
            PdfObjParser parser = new PdfObjParser(strategy.Objs);

            // SeekLineMark returns the index of the first chunk on the matching line and also
            // records it as the mark.
            Assert.Equal(1, parser.SeekLineMark("CHAVE"));
            Assert.Equal(1, parser.GetMark());
            Assert.Equal("CHAVE DE ACESSO", parser.ReadToLineEnd());
            // The pattern accepts alternatives separated by |, and the search continues from the
            // cursor left by the previous read.
            Assert.Equal(3, parser.SeekLineMark("AUSENTE|VALOR"));
            Assert.Equal("VALOR TOTAL R$ 1.234,56", parser.ReadToLineEnd());

            parser.SetCurrent(0);
            // SeekLineMarkEnd returns the index just past the matching line: the CHAVE line is
            // chunk 1, so the result is 2.
            Assert.Equal(2, parser.SeekLineMarkEnd("CHAVE"));
            Assert.Equal("3521 0311", parser.Read().value.Trim());
            // On a miss the result is -1, the mark becomes the cursor (3, after reading chunk 2)
            // and the mark end becomes the chunk count (5).
            Assert.Equal(-1, parser.SeekLineMark("AUSENTE"));
            Assert.Equal(3, parser.GetMark());
            Assert.Equal(5, parser.GetMarkEnd());

            // ReadAllText covers every chunk from the first, whatever the cursor is, and leaves
            // the mark unchanged.
            Assert.Equal("NOTA FISCAL\nCHAVE DE ACESSO\n3521 0311\nVALOR TOTAL R$ 1.234,56", parser.ReadAllText());
            Assert.Equal(3, parser.GetMark());
            // Splits on spaces and newlines, so only the words and their order are checked, not
            // how the lines are joined.
            Assert.Equal(new[] { "VALOR", "TOTAL", "3521", "0311", "R$", "1.234,56" },
                parser.GetTextIgnoreLine(2).Split(new[] { ' ', '\n' }, StringSplitOptions.RemoveEmptyEntries));

            // AddObjs appends the new chunks after the five existing ones, so ANEXO becomes chunk
            // 5.
            parser.AddObjs(ReadText((50, 750, "ANEXO")).Objs);
            parser.SetCurrent(5);
            Assert.Equal("ANEXO", parser.ReadToLineEnd());
        }

        [Fact]
        public void GetTable_GivesCellsAndHonoursVerticalCuts()
        {
            TextExtStratPdfObjs strategy = ReadText((50, 750, "ITENS"), (50, 730, "Produto"), (300, 730, "Valor"),
                (50, 710, "Caneta"), (300, 710, "1,50"), (50, 690, "Lapis"), (300, 690, "0,75"));
            PdfObjParser parser = new PdfObjParser(strategy.Objs);
            int mark = parser.SeekLineMarkEnd("ITENS");

            // Each line becomes one row, split into cells by position.
            Assert.Equal(new[] { "Produto|Valor", "Caneta|1,50", "Lapis|0,75" }, Rows(parser.GetTable(mark)));

            // The left cut keeps only text from the Valor column rightward and returns the same
            // row index; DisableVertCut restores full rows.
            Assert.Equal(mark, parser.SeekLineMark_VertLeftCut("Valor", 1));
            Assert.Equal(new[] { "Valor", "1,50", "0,75" }, Rows(parser.GetTable(mark)));
            parser.DisableVertCut();
            Assert.Equal(new[] { "Produto|Valor", "Caneta|1,50", "Lapis|0,75" }, Rows(parser.GetTable(mark)));

            Assert.Equal(mark, parser.SeekLineMark_VertRightCut("Valor", 1));
            // The right cut keeps only what lies left of the Valor column.
            Assert.Equal(new[] { "Produto", "Caneta", "Lapis" }, Rows(parser.GetTable(mark)));
        }

        private static IEnumerable<string> Rows(List<List<string>> table)
        {
            return table.Select(row => string.Join("|", row.Select(c => c.Trim())));
        }

        [Fact]
        public void RemoveBlocoTexto_RemovesWholeLinesFromStartMarkerToEndMarker()
        {
            TextExtStratPdfObjs strategy = ReadText((50, 750, "antes"), (50, 730, "bloco"), (300, 730, "INICIO"),
                (50, 710, "meio"), (50, 690, "FIM"), (300, 690, "resto"), (50, 670, "depois"));
            // Whole lines are removed, from the line holding INICIO to the line holding FIM, so
            // bloco and resto go with them.
            strategy.RemoveBlocoTexto("INICIO", "FIM");
            Assert.Equal(new[] { "antes", "depois" }, Values(strategy));

            strategy = ReadText((50, 750, "INICIO"), (50, 730, "meio"), (50, 710, "FIM"), (50, 690, "depois"));
            strategy.RemoveBlocoTexto("INICIO", "FIM");
            Assert.Equal(new[] { "depois" }, Values(strategy));

            strategy = ReadText((50, 750, "a"), (50, 730, "b"), (50, 710, "c"), (50, 690, "d"));
            // The index form removes an inclusive range: chunks 1 and 2, that is b and c.
            strategy.RemoveBlocoTexto(1, 2);
            Assert.Equal(new[] { "a", "d" }, Values(strategy));
        }

        [Fact]
        public void ImageFromPdfExtract_GivesBitmapAndPosition()
        {
            MemoryStream png = new MemoryStream();
            using (Bitmap bmp = new Bitmap(4, 3))
            {
                bmp.SetPixel(1, 1, Color.Red);
                bmp.Save(png, ImageFormat.Png);
            }
            ImageFromPdfExtract strategy = new ImageFromPdfExtract();
            // The 4 by 3 PNG is drawn into a 40 by 30 point box with its lower-left corner at
            // (100, 200).
            PdfTextExtractor.GetTextFromPage(new PdfReader(MakePdf(p => p.AddPng(png.ToArray(), new PdfRectangle(100, 200, 140, 230)))), 1, strategy);

            PdfImageObj image = Assert.Single(strategy.objs);
            // The bitmap keeps its pixel size, not the size of the box it was drawn into.
            Assert.Equal(new Size(4, 3), image.image.Size);
            Assert.Equal(Color.Red.ToArgb(), image.image.GetPixel(1, 1).ToArgb());
            // X and Y give the image's lower-left corner on the page.
            Assert.Equal(100, image.X, 1);
            Assert.Equal(200, image.Y, 1);
        }
    }
}
