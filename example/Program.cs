/*
 * Reads page 1 of the PDF named on the command line, prints its text, then picks out the access
 * key, emission date, total and item table by seeking label lines with PdfObjParser over the
 * chunks that TextExtStratPdfObjs gathered during extraction. A second pass over the same reader
 * with ImageFromPdfExtract counts the page's images. It then writes a log line and, given three
 * more arguments, signs in to a TorroDor SOAP endpoint and sends an empty pre-occurrence item.
 * Parser seeks move a shared cursor, so every lookup after the first moves it back to chunk 0
 * first.
 */
using System;
using System.IO;
using System.ServiceModel;
using iTextSharp.text.pdf;
using iTextSharp.text.pdf.parser;
using WELROTOR.SIX;
using WELROTOR.SIX.Helpers;
using WELROTOR.SIX.WSNIXSR;

namespace Example
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            // Accepts either the PDF alone or the PDF plus address, login and password; any other
            // count exits with 1.
            if (args.Length != 1 && args.Length != 4)
            {
                Console.Error.WriteLine("usage: Example <file.pdf> [<TorroDor address> <login> <password>]");
                return 1;
            }
            PdfReader reader = new PdfReader(args[0]);
            TextExtStratPdfObjs texto = new TextExtStratPdfObjs();
            // The strategy fills texto.Objs while the page is extracted, and the parser below
            // works on those chunks rather than on the printed string.
            Console.WriteLine(PdfTextExtractor.GetTextFromPage(reader, 1, texto));
            Console.WriteLine("----");

            PdfObjParser parser = new PdfObjParser(texto.Objs);
            if (parser.SeekLineMark("CHAVE DE ACESSO") != -1)
            {
                // the key stands on the label's line or on a line after it
                string chave = "";
                // Reads line after line until one yields exactly 44 digits once everything else is
                // stripped, or until the chunks run out; in that case the last line's digits are
                // printed as they are.
                while (chave.Length != 44 && !parser.isEOF())
                    chave = StringHelper.SomenteNumeros(parser.ReadToLineEnd());
                Console.WriteLine("chave de acesso: " + chave + (StringHelper.ValidateDigitoNFECTE(chave) ? " (valida)" : " (invalida)"));
            }
            string linha = Linha(parser, "DATA DE EMISSAO");
            if (linha != null)
                Console.WriteLine("data de emissao: " + TextParser.GetDateTime(linha));
            linha = Linha(parser, "VALOR TOTAL");
            if (linha != null)
                Console.WriteLine("valor total: " + TextParser.GetDecimal(linha));
            // Moves the cursor back to the start, because the lookups above left it after the
            // total's line.
            parser.SetCurrent(0);
            // SeekLineMarkEnd gives the index just after the matching line, so GetTable starts at
            // the row below the label.
            int itens = parser.SeekLineMarkEnd("ITENS");
            if (itens != -1)
                foreach (var row in parser.GetTable(itens))
                    Console.WriteLine("item: " + String.Join(" | ", row.ConvertAll(c => c.Trim())));

            ImageFromPdfExtract imagens = new ImageFromPdfExtract();
            // Runs a second extraction because this strategy collects images, not text chunks.
            PdfTextExtractor.GetTextFromPage(reader, 1, imagens);
            Console.WriteLine("imagens: " + imagens.objs.Count);

            // DebugPath is relative to the example's output folder
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            // LogMessageToFile returns the line it wrote, which is printed here.
            Console.WriteLine("log: " + LogHelper.LogMessageToFile("lido " + args[0], "EXEMPLO"));

            if (args.Length == 4)
                TorroDor(args[1], args[2], args[3]);
            return 0;
        }

        /// <summary>
        /// Searches from the first chunk and returns the whole matching line, label included, so
        /// callers pull the value out of it; gives null when no line matches.
        /// </summary>
        private static string Linha(PdfObjParser parser, string marca)
        {
            parser.SetCurrent(0);
            return parser.SeekLineMark(marca) == -1 ? null : parser.ReadToLineEnd();
        }

        private static void TorroDor(string endereco, string login, string senha)
        {
            ChannelFactory<TorroDorSoap> factory = new ChannelFactory<TorroDorSoap>(new BasicHttpBinding(), new EndpointAddress(endereco));
            TorroDorSoap torroDor = factory.CreateChannel();
            try
            {
                // A refused login arrives as FaultException<AuthenticatedException> and is caught
                // below; other faults and communication errors propagate to Main once the factory
                // has been aborted.
                Guid sessao = torroDor.AuthenticateRequest(login, senha);
                Console.WriteLine("sessao: " + sessao);
                Console.WriteLine("minutos restantes: " + torroDor.RemainingTimeSession(sessao));
                torroDor.GeneratePreOccurrenceItems(sessao, new PreOccurrenceItemInbound());
                Console.WriteLine("pre-ocorrencia enviada");
            }
            catch (FaultException<AuthenticatedException> ex)
            {
                Console.WriteLine("login recusado: " + ex.Reason);
            }
            finally
            {
                // Abort tears the factory down at once, whether the calls succeeded or threw.
                factory.Abort();
            }
        }
    }
}
