/*
 * Turns PDF page text into positioned chunks and reads them back as lines, fields and tables.
 * TextExtStratPdfObjs stores each chunk iTextSharp reports. Its GetResultantText sorts the chunks
 * into reading order and rewrites their values: a chunk that starts a line gets a leading "\n",
 * and a chunk after a wide gap gets a leading space. PdfObjParser walks that list with a cursor
 * and a line-start mark, and it finds line starts by the leading "\n", so the rewrite must come
 * first. Its seek methods move both marks, and GetTable cuts the chunks between two marks into a
 * grid of strings. ImageFromPdfExtract collects page images with their positions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using iTextSharp.text.pdf.parser;
using System.Drawing;
using iTextSharp.text;


namespace WELROTOR.SIX
{
    public class PdfStringObj
    {
        public float x, y;
        public float right_x, bottom_y;
        public float SpaceWidth;
        public string value;
    }
    /// <summary>
    /// Text chunk with its box in PDF user space, where Y grows upward: X and Y are the top-left
    /// (ascent line start), RightX and BottomY the baseline end. Its natural order is reading
    /// order.
    /// </summary>
    public class PdfObj : IComparable<PdfObj>
    {
        public float X, RightX, Y, BottomY;
        public float SpaceWidth;
        public string value;

        public int CompareTo(PdfObj other)
        {
            return PdfObj.Compare(this, other);
        }


        /// <summary>
        /// Orders two chunks by line from their vertical extents: -1 when obj1 lies wholly above
        /// obj2, 1 when wholly below, 0 when they overlap vertically and so count as one line.
        /// Example: obj1 with Y 700 and BottomY 690 against obj2 with Y 688 gives 690 &gt;= 688, so
        /// -1.
        /// </summary>
        public static int SameLine(PdfObj obj1, PdfObj obj2)
        {
            if (obj1.BottomY >= obj2.Y) return -1;
            else if (obj1.Y <= obj2.BottomY) return 1;
            else
                return 0;
        }

        /// <summary>
        /// Chunks on different lines sort top to bottom; chunks on the same line sort left to right
        /// by X.
        /// </summary>
        public static int Compare(PdfObj obj1, PdfObj obj2)
        {
            int oNextLine = PdfObj.SameLine(obj1, obj2);
            if (oNextLine != 0) return oNextLine;
            else if (obj1.X < obj2.X) return -1;
            else if (obj1.X > obj2.X) return 1;
            else
                return 0;
        }
    }


    /// <summary>
    /// current is the next chunk Read returns; currentLine is the index of the last chunk read
    /// whose value starts with "\n", i.e. the start of the line just read. The seek methods return
    /// these indexes as marks for GetTable and GetTextIgnoreLine.
    /// </summary>
    public class PdfObjParser
    {
        private List<PdfObj> objs;

        private int current;
        private int currentLine;

        /// <summary>
        /// When VertCut is on, GetTable skips chunks starting left of VertLeftCutIdx and ending
        /// right of VertRightCutIdx. The defaults make either half of that test true for every
        /// chunk, so a left cut alone skips every chunk starting left of it, and a right cut alone
        /// skips every chunk ending right of it.
        /// </summary>
        private bool VertCut;
        private float VertLeftCutIdx;
        private float VertRightCutIdx;

        public void AddObjs(List<PdfObj> objs)
        {
            this.objs.AddRange(objs);
        }
        /// <summary>
        /// Keeps the caller's list itself, so AddObjs also grows that list.
        /// </summary>
        public PdfObjParser(List<PdfObj> objs)
        {

            this.objs = objs;
            current = 0;
            currentLine = 0;

            VertCut = false;
            VertLeftCutIdx = float.MaxValue;
            VertRightCutIdx = float.MinValue;

        }
       



        public int GetMark()
        {
            return current;
        }

        public int GetLineMark()
        {
            return currentLine;
        }


        public void SetCurrent(int current)
        {
            this.current = currentLine = current;
        }

        /// <summary>
        /// Searches forward line by line for a line matching one of the '|'-separated regexes,
        /// trying each alternative in turn from the same start. An earlier alternative that matches
        /// anywhere therefore wins over a later one that would match sooner. On a match both marks
        /// sit at the start of the matched line and that index is returned; on failure both are
        /// restored and -1 is returned.
        /// </summary>
        public int SeekLineMark(string pattern)
        {
            string[] patterns = pattern.Split('|');
            foreach (string p in patterns)
            {
                int OrigMark = current;
                int OrigMarkL = currentLine;
                Regex regex = new Regex(p);

                while (!isEOF())
                {

                    string Line = ReadToLineEnd();
                    if (!String.IsNullOrEmpty(p))
                    {
                        if (regex.IsMatch(Line))
                        {
                            // currentLine holds the first chunk of the line just read, so this
                            // rewinds the cursor to that line's start.
                            current = currentLine;
                            return currentLine;
                        }
                    }
                }
                current = OrigMark;
                currentLine = OrigMarkL;
            }
            // failed
            return -1;
        }


        /// <summary>
        /// Same search as SeekLineMark, but on a match both marks are left just past the matched
        /// line, at the first chunk of the next line.
        /// </summary>
        public int SeekLineMarkEnd(string pattern)
        {
            string[] patterns = pattern.Split('|');
            foreach (string p in patterns)
            {
                int OrigMark = current;
                int OrigMarkL = currentLine;
                Regex regex = new Regex(p);

                while (!isEOF())
                {

                    string Line = ReadToLineEnd();
                    if (!String.IsNullOrEmpty(p))
                    {
                        if (regex.IsMatch(Line))
                        {
                            currentLine = current;

                            return currentLine;
                        }
                    }
                }
                current = OrigMark;
                currentLine = OrigMarkL;
            }
            // failed
            return -1;
        }


        /// <summary>
        /// Returns the chunk at the cursor and advances it, or returns null at the end. A chunk
        /// whose value starts with "\n" begins a line, so currentLine moves to it.
        /// </summary>
        public PdfObj Read()
        {
            if (isEOF()) return null;

            PdfObj pdf = objs[current];

            if (pdf.value.StartsWith("\n"))
                currentLine = current;

            current++;
            return pdf;

        }

        /// <summary>
        /// Concatenates chunks until the next chunk is on a different line or the list ends,
        /// leaving the cursor at the next line's first chunk. Trim drops the leading "\n".
        /// </summary>
        public string ReadToLineEnd()
        {

            StringBuilder textoSb = new StringBuilder();

            PdfObj pdf;
            while ((pdf = Read()) != null)
            {
                textoSb.Append(pdf.value);

                if (Current() != null && PdfObj.SameLine(pdf, Current()) != 0)
                {
                    break;
                }
            }

            return textoSb.ToString().Trim();
        }
        /// <summary>
        /// Reads every chunk from index 0, then restores both marks; SetCurrent writes both marks,
        /// so the line mark is put back separately.
        /// </summary>
        public string ReadAllText()
        {
            StringBuilder textoSb = new StringBuilder();

            PdfObj pdf;
            int temp = current;
            int tempL = currentLine;
            SetCurrent(0);
            while ((pdf = Read()) != null)
            {
                textoSb.Append(pdf.value);
            }
            SetCurrent(temp);
            currentLine = tempL;
            return textoSb.ToString().Trim();
        }

        public PdfObj Current()
        {
            if (isEOF()) return null;
            return objs[current];
        }

        public bool isEOF()
        {
            return current >= objs.Count;
        }

        /// <summary>
        /// Joins the chunks in [MarkFrom, MarkTo) with single spaces, ordered by position rather
        /// than line; MarkTo 0 means the end of the list.
        /// </summary>
        public string GetTextIgnoreLine(int MarkFrom, int MarkTo = 0)
        {
            string rettxt = "";
            if (MarkTo == 0) MarkTo = objs.Count;

            List<PdfObj> tmpObjs = new List<PdfObj>();
            for (int i = MarkFrom; i < MarkTo; i++)
                tmpObjs.Add(objs[i]);

            // OrderBy is stable, so the result is ordered by X, and chunks with equal X come in
            // ascending Y, lower on the page first.
            tmpObjs = tmpObjs.OrderBy(a => a.Y).ToList();
            tmpObjs = tmpObjs.OrderBy(a => a.X).ToList();

            foreach (PdfObj obj in tmpObjs)
            {
                rettxt += (string.IsNullOrEmpty(rettxt) ? "" : " ") + obj.value;
            }

            return rettxt;

        }

        /// <summary>
        /// Builds a grid from the chunks in [MarkFrom, MarkTo): columns split at horizontal gaps of
        /// at least ColSepSize, and rows split at vertical gaps of at least RowSepSize. Each cell
        /// joins, in reading order, the chunks that are in both its row and its column. Returns one
        /// list of strings per row with one entry per column.
        /// </summary>
        public List<List<string>> GetTable(int MarkFrom, int MarkTo = 0, float ColSepSize = 3f, float RowSepSize = 3f)
        {
            if (MarkTo == 0) MarkTo = objs.Count;

            List<PdfObj> tmpObjs = new List<PdfObj>();
            for (int i = MarkFrom; i < MarkTo; i++)
                tmpObjs.Add(objs[i]);

            List<List<PdfObj>> columns = new List<List<PdfObj>>();
            tmpObjs.Sort(delegate(PdfObj o1, PdfObj o2)
            {
                if (o1.X < o2.X) return -1;
                else if (o1.X == o2.X) return 0;
                else return 1;
            });

            // prevobj is the chunk reaching furthest right in the current column, so
            // prevobj.RightX is the column's right edge.
            PdfObj prevobj = null;
            List<PdfObj> currobj = new List<PdfObj>();
            foreach (PdfObj obj in tmpObjs)
            {
                // Chunks cut here belong to no column and so appear in no cell, though they still
                // take part in row splitting.
                if (VertCut && obj.X < VertLeftCutIdx && obj.RightX > VertRightCutIdx) continue;
                if (prevobj != null)
                {
                    // Example with ColSepSize 3: a column ending at RightX 150 keeps a chunk at X
                    // 152, since 152 < 153, but a chunk at X 160 opens a new column.
                    if (obj.X >= prevobj.RightX + ColSepSize)
                    {
                        columns.Add(currobj);

                        prevobj = obj;
                        currobj = new List<PdfObj>();
                    }
                    else if (obj.RightX > prevobj.RightX)
                        prevobj = obj;
                }
                else
                    prevobj = obj;
                currobj.Add(obj);
            }
            columns.Add(currobj);

            // Indexes of blank columns are collected in ascending order, so each RemoveAt
            // subtracts the number of columns already removed.
            List<int> dummyCols = new List<int>();
            foreach (List<PdfObj> col in columns)
            {
                string tmpS = string.Empty;
                foreach (PdfObj col2 in col)
                    tmpS += col2.value;
                if (String.IsNullOrEmpty(tmpS.Trim()))
                    dummyCols.Add(columns.IndexOf(col));
            }
            int _dummycount = 0;
            foreach (int i in dummyCols)
            {
                columns.RemoveAt(i - _dummycount);
                _dummycount++;
            }


            List<List<PdfObj>> rows = new List<List<PdfObj>>();
            tmpObjs.Sort(delegate(PdfObj o1, PdfObj o2)
            {
                if (o1.Y > o2.Y) return -1;
                else if (o1.Y == o2.Y) return 0;
                else return 1;
            });


            prevobj = null;
            currobj = new List<PdfObj>();
            foreach (PdfObj obj in tmpObjs)
            {
                if (prevobj != null)
                {
                    // A chunk starts a new row when its top is at least RowSepSize below the row's
                    // lowest baseline. Only non-blank chunks lower that baseline.
                    if (obj.Y <= prevobj.BottomY - RowSepSize)
                    {
                        rows.Add(currobj);
                        prevobj = obj;
                        currobj = new List<PdfObj>();
                    }
                    else if (obj.BottomY < prevobj.BottomY && !String.IsNullOrEmpty(obj.value.Trim()))
                        prevobj = obj;
                }
                else
                    prevobj = obj;
                currobj.Add(obj);
            }
            rows.Add(currobj);


            tmpObjs.Sort();

            List<List<string>> retorno = new List<List<string>>();
            for (int i = 0; i < rows.Count; i++)
            {
                List<string> tmpRow = new List<string>();
                for (int j = 0; j < columns.Count; j++)
                {
                    PdfObj prevcell = null;
                    StringBuilder val = new StringBuilder();
                    IEnumerable<PdfObj> tmpcells = tmpObjs.Where(o => rows[i].Contains(o) && columns[j].Contains(o));
                    foreach (PdfObj cell in tmpcells)
                    {
                        string celltext = cell.value;
                        // The first chunk in a cell loses its leading "\n". A later chunk on a
                        // different line from the previous one gains a "\n", so cells that span
                        // several lines keep their line breaks.
                        if (prevcell == null)
                        {
                            if (celltext.StartsWith("\n"))
                                celltext = celltext.Substring(1);
                        }
                        else if (PdfObj.SameLine(prevcell, cell) != 0 && !celltext.StartsWith("\n"))
                        {
                            celltext = "\n" + celltext;
                        }
                        val.Append(celltext);
                        prevcell = cell;
                    }
                    tmpRow.Add(val.ToString());
                }
                retorno.Add(tmpRow);
            }

            return retorno;
        }

        public int GetMarkEnd()
        {
            return objs.Count;
        }

        /// <summary>
        /// Finds the first line matching pattern and turns on cutting. It then counts down from the
        /// index after that line, re-reading to line end from each index until the text matches.
        /// The chunk at the index where this stops supplies X, and the left cut is that X minus
        /// tolerance. Returns the matched line's start, with the cursor there, or -1 with both
        /// marks restored.
        /// </summary>
        public int SeekLineMark_VertLeftCut(string pattern, float tolerance)
        {
            int OrigMark = current;
            int OrigMarkL = currentLine;

            Regex regex = new Regex(pattern);

            while (!isEOF())
            {
                string Line = ReadToLineEnd();
                if (regex.IsMatch(Line))
                {
                    int targetline = currentLine;
                    int lineEnd = current;
                    int currline = lineEnd;

                    while (lineEnd > targetline)
                    {
                        current = currline;
                        if (regex.IsMatch(ReadToLineEnd()))
                        {
                            break;
                        }
                        currline--;
                    }
                    VertCut = true;
                    VertLeftCutIdx = objs[currline].X - tolerance;
                    current = targetline;
                    return current;
                }
            }


            current = OrigMark;
            currentLine = OrigMarkL;
            // falhou
            return -1;
        }

        /// <summary>
        /// Same search and backward scan as SeekLineMark_VertLeftCut, but sets the right cut, again
        /// from the chunk's X minus tolerance.
        /// </summary>
        public int SeekLineMark_VertRightCut(string pattern, float tolerance)
        {
            int OrigMark = current;
            int OrigMarkL = currentLine;

            Regex regex = new Regex(pattern);

            while (!isEOF())
            {
                string Line = ReadToLineEnd();
                if (regex.IsMatch(Line))
                {
                    int targetline = currentLine;
                    int lineEnd = current;
                    int currline = lineEnd;

                    while (lineEnd > targetline)
                    {
                        current = currline;
                        if (regex.IsMatch(ReadToLineEnd()))
                        {
                            break;
                        }
                        currline--;
                    }
                    VertCut = true;
                    VertRightCutIdx = objs[currline].X - tolerance;
                    current = targetline;
                    return current;
                }
            }


            current = OrigMark;
            currentLine = OrigMarkL;
            // falhou
            return -1;
        }

        public void DisableVertCut()
        {
            VertCut = false;
            VertLeftCutIdx = float.MaxValue;
            VertRightCutIdx = float.MinValue;
        }

    }



    public class TextExtStratPdfObjs : ITextExtractionStrategy, IRenderListener
    {
        private List<PdfObj> objs;

        public List<PdfObj> Objs { get { return objs; } }

        public TextExtStratPdfObjs()
        {

            objs = new List<PdfObj>();
        }

        public void BeginTextBlock()
        {

        }

        public void EndTextBlock()
        {

        }

        public void RenderImage(ImageRenderInfo renderInfo)
        {

        }


        /// <summary>
        /// Takes the top-left corner from the ascent line's start and the bottom-right corner from
        /// the baseline's end. Non-breaking spaces become plain spaces and soft hyphens become '-'.
        /// Example: Y 700 and BottomY 690 give SpaceWidth 7.
        /// </summary>
        public void RenderText(TextRenderInfo renderInfo)
        {
            Vector startLocation = renderInfo.GetAscentLine().GetStartPoint();
            Vector endLocation = renderInfo.GetBaseline().GetEndPoint();

            PdfObj pdf = new PdfObj();
            pdf.X = startLocation[0];
            pdf.RightX = endLocation[0];
            pdf.Y = startLocation[1];
            pdf.BottomY = endLocation[1];
            pdf.SpaceWidth = (pdf.Y - pdf.BottomY) * 0.7f;
            pdf.value = renderInfo.GetText().Replace('\u00A0',' ').Replace('\u00AD','-');
            objs.Add(pdf);
        }

        private bool TerminatesWithSpace(string val)
        {
            return val.Length > 0 && val[val.Length - 1] == ' ';
        }
        private bool StartsWithSpace(string val)
        {
            return val.Length > 0 && val[0] == ' ';
        }
        /// <summary>
        /// Sorts the chunks into reading order in place and rewrites each value. A chunk on a new
        /// line gets a leading "\n". A chunk on the same line gets a leading space when the gap
        /// after the previous chunk exceeds that chunk's SpaceWidth and neither side already has
        /// one. Example: previous RightX 100 and SpaceWidth 7 with X 110 gives 107 &lt; 110, so a
        /// space is added.
        /// </summary>
        public string GetResultantText()
        {
            objs.Sort();

            StringBuilder retorno = new StringBuilder();
            PdfObj pLast = null;
            foreach (PdfObj o in objs)
            {
                if (pLast != null)
                {
                    if (PdfObj.SameLine(pLast, o) != 0)
                        o.value = "\n" + o.value;
                    else
                        if (pLast.RightX + pLast.SpaceWidth < o.X && !StartsWithSpace(o.value) && !TerminatesWithSpace(pLast.value))
                        o.value = ' ' + o.value;
                }
                retorno.Append(o.value);
                pLast = o;
            }
            return retorno.ToString();

        }

        /// <summary>
        /// Removes chunks from the first chunk on the line of the first chunk containing Inicio
        /// through the last chunk on the line of the first chunk containing Final. Does nothing if
        /// either text is absent. Positions follow the list's current order.
        /// </summary>
        public void RemoveBlocoTexto(string Inicio, string Final)
        {
            PdfObj objini = objs.Find(a => a.value.Contains(Inicio));
            if (objini == null) return;
            PdfObj primeiroIni = objs.Find(a => PdfObj.SameLine(a, objini) == 0);
            int idxIni = objs.IndexOf(primeiroIni);
            PdfObj objfin = objs.Find(a => a.value.Contains(Final));
            if (objfin == null) return;
            PdfObj primeiroFin = objs.FindLast(a => PdfObj.SameLine(a, objfin) == 0);
            int idxFin = objs.IndexOf(primeiroFin);
            RemoveBlocoTexto(idxIni, idxFin);
        }
        /// <summary>
        /// Removes the inclusive range, with idxFim 0 meaning the last chunk. The end index becomes
        /// a count: 3..5 gives 5 - (3 - 1) = 3.
        /// </summary>
        public void RemoveBlocoTexto(int idxIni, int idxFim)
        {
            if (idxFim == 0) idxFim = objs.Count - 1;
            idxFim -= idxIni - 1;
            objs.RemoveRange(idxIni, idxFim);
        }
    }

    public class PdfImageObj
    {
        public float X, Y;

        public Bitmap image;
    }
    /// <summary>
    /// Collects each page image with its start point; text events are ignored.
    /// </summary>
    public class ImageFromPdfExtract : ITextExtractionStrategy, IRenderListener
    {
        public List<PdfImageObj> objs;

        public ImageFromPdfExtract()
        {
            objs = new List<PdfImageObj>();
        }

        public void BeginTextBlock()
        {

        }

        public void EndTextBlock()
        {

        }

        public void RenderImage(ImageRenderInfo renderInfo)
        {
            try
            {
                PdfImageObj pdfObj = new PdfImageObj();
                pdfObj.X = renderInfo.GetStartPoint()[0];
                pdfObj.Y = renderInfo.GetStartPoint()[1];

                // The image is copied into a Bitmap so the drawing image can be disposed; any
                // failure skips just that image.
                using (System.Drawing.Image drawingImage = renderInfo.GetImage().GetDrawingImage())
                    pdfObj.image = new Bitmap(drawingImage);
                objs.Add(pdfObj);
            }
            catch
            {

            }
        }

        public void RenderText(TextRenderInfo renderInfo)
        {
        }

        public string GetResultantText()
        {
            return "";
        }
    }
    
}
