/*
 * Pulls field values, dates and numbers out of extracted page text. The ValorCampo overloads take
 * txt by reference: each call finds a label and removes the text up to it plus the value read, so
 * successive calls walk forward through the same string. The remaining methods are independent
 * helpers for dates, numbers, Hashtable keys and byte buffers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Collections;
using System.Globalization;
using System.Text.RegularExpressions;
namespace WELROTOR.SIX
{
    public static class TextParser
    {
        /// <summary>
        /// Returns two strings: the text after strBegin up to strEnd, and the text after strEnd.
        /// includeBegin and includeEnd keep those tokens in the first string. If strBegin is absent
        /// the whole source is the second string; if strEnd is absent both are empty. Example: "x
        /// A:1; y" with "A:" and ";" gives "1" and " y".
        /// </summary>
        public static string[] GetStringInBetween(string strBegin, string strEnd, string strSource, bool includeBegin, bool includeEnd)
        {
            string[] result = { "", "" };
            int iIndexOfBegin = strSource.IndexOf(strBegin);
            if (iIndexOfBegin != -1)
            {
                if (includeBegin)
                    iIndexOfBegin -= strBegin.Length;
                strSource = strSource.Substring(iIndexOfBegin + strBegin.Length);
                int iEnd = strSource.IndexOf(strEnd);
                if (iEnd != -1)
                {
                    int iRest = iEnd + strEnd.Length;
                    if (includeEnd) iEnd = iRest;
                    result[0] = strSource.Substring(0, iEnd);
                    if (iRest < strSource.Length)
                        result[1] = strSource.Substring(iRest);
                }
            }
            else
                result[1] = strSource;
            return result;
        }
        #region Busca de Campos Textos
        public static string ValorCampo(ref string txt, string campo, string proximocampo)
        {
            return ValorCampo(ref txt, campo, proximocampo, true, 0);
        }
        /// <summary>
        /// Finds campo and drops everything through it from txt, then returns the value up to
        /// proximocampo, also removing what was read. Returns "" and leaves txt unchanged when
        /// campo is absent.
        /// </summary>
        public static string ValorCampo(ref string txt, string campo, string proximocampo, bool containSpace, int qtdMaximaCaracteres)
        {
            int valorInicio = InicioValor(txt, campo);
            if (valorInicio == -1)
                return "";
            txt = txt.Remove(0, valorInicio);
            return PegaValor(ref txt, 0, proximocampo, containSpace, qtdMaximaCaracteres).Trim();
        }
        /// <summary>
        /// Same as the overload above, but the value is a fixed count of kept characters instead of
        /// text up to the next label.
        /// </summary>
        public static string ValorCampo(ref string txt, string campo, int qtdCaracteres, bool containSpaces)
        {
            int valorInicio = InicioValor(txt, campo);
            if (valorInicio == -1)
                return "";
            txt = txt.Remove(0, valorInicio);
            return PegaValor(ref txt, 0, qtdCaracteres, containSpaces).Trim();
        }
        public static string ValorCampo(ref string txt, string campo, int qtdCaracteres)
        {
            return TextParser.ValorCampo(ref txt, campo, qtdCaracteres, true);
        }
        private static int InicioValor(string txt, string campo)
        {
            try
            {
                int inicio = txt.IndexOf(campo);
                if (inicio == -1)
                    return -1;
                else
                    inicio += campo.Length;
                return inicio;
            }
            catch
            {
                return -1;
            }
        }
        /// <summary>
        /// Copies characters from inicio, skipping line breaks, tabs and any space after a space,
        /// and dropping all spaces when containSpaces is false, until qtdCaracteres are kept. txt
        /// then loses everything through the last character read. If the count is never reached,
        /// fim stays 0 and txt is unchanged. Example: "  AB  CD" with count 4 collects " AB " and
        /// returns "AB".
        /// </summary>
        private static string PegaValor(ref string txt, int inicio, int qtdCaracteres, bool containSpaces)
        {
            int i;
            int fim = 0;
            string valor = "";
            char charAnt = '_';
            try
            {
                for (i = inicio; i <= txt.Length; i++)
                {
                    if (txt[i] == '\n' ||
                        txt[i] == '\t' ||
                        txt[i] == '\r')
                    {

                    }
                    else
                    {
                        if (charAnt == ' ' && txt[i] == ' ')
                        {
                        }
                        else
                        {
                            if (txt[i] == ' ' & containSpaces || txt[i] != ' ')
                                valor = valor + txt[i];
                        }
                        charAnt = txt[i];
                    }

                    if (valor.Length == qtdCaracteres)
                    {

                        fim = i + 1;
                        break;
                    }
                }
            }
            catch
            {
            }
            valor = valor.Trim();
            if (fim > 0)
                txt = txt.Remove(0, fim);
            return valor;
        }
        /// <summary>
        /// Reads up to the first proximocampo, or up to the last space when proximocampo is absent,
        /// with the same skipping rules. A positive qtdMaximaCaracteres stops the read once that
        /// many characters are kept. txt loses everything before the stop point, so proximocampo
        /// stays at its front.
        /// </summary>
        private static string PegaValor(ref string txt, int inicio, string proximocampo, bool containSpace, int qtdMaximaCaracteres)
        {
            int i;
            int fim;
            string valor = "";
            char charAnt = '_';
            try
            {
                fim = txt.IndexOf(proximocampo, 0);
                if (fim == -1)
                {
                    fim = txt.LastIndexOf(" ");
                }
                for (i = inicio; i < fim; i++)
                {
                    if (txt[i] == '\n' ||
                        txt[i] == '\t' ||
                        txt[i] == '\r')
                        continue;
                    if (charAnt == ' ' && txt[i] == ' ')
                        continue;
                    if (txt[i] == ' ' & containSpace || txt[i] != ' ')
                        valor = valor + txt[i];
                    charAnt = txt[i];
                    if (qtdMaximaCaracteres > 0 && valor.Length == qtdMaximaCaracteres)
                    {
                        fim = i + 1;
                        break;
                    }
                }
            }
            catch
            {
                fim = txt.Length;
            }
            valor = valor.Trim();
            if (fim > 0)
                txt = txt.Remove(0, fim);
            return valor;
        }
        /// <summary>
        /// Keeps only the text before the first textoProcura; texto is unchanged when it is absent.
        /// </summary>
        public static void ApagaTextoApartirDe(ref string texto, string textoProcura)
        {
            int iInicio = texto.IndexOf(textoProcura);
            if (iInicio >= 0)
            {
                texto = texto.Remove(iInicio);
            }
        }
        #endregion

        /// <summary>
        /// Replaces the longest runs first, then makes repeated two-space passes. Example: seven
        /// spaces become three after the five-space pass, then one after the three-space pass.
        /// </summary>
        public static void retiraEspacosDuplos(ref string texto)
        {
            texto = texto.Replace("     ", " ");
            texto = texto.Replace("    ", " ");
            texto = texto.Replace("   ", " ");
            texto = texto.Replace("  ", " ");
            texto = texto.Replace("  ", " ");
            texto = texto.Replace("  ", " ");
        }

        /// <summary>
        /// Uses key, then key1, key2 and so on when earlier keys already hold a value, so repeated
        /// labels keep every value: adding "Total" twice stores "Total" and "Total1".
        /// </summary>
        public static void AddToHash(Hashtable HT, string key, string value)
        {
            int i = 0;
            while (HT[key + (i == 0 ? "" : i.ToString())] != null)
                i++;
            HT.Add(key + (i == 0 ? "" : i.ToString()), value);
        }

        public static string GetHashValue(Hashtable HT, string key)
        {
            if (HT[key] == null)
                return "";
            else
                return (HT[key]).ToString();
        }

        public static string GetDateTime(string value)
        {
            if (String.IsNullOrEmpty(value)) return "";

            return GetDateTime(value, "o");
        }

        /// <summary>
        /// Matches day, month and year separated by '-', '/' or a space, optionally followed by
        /// "às" and hours:minutes[:seconds], and formats the result with format ("o" by default).
        /// Two-digit years are expanded by the invariant calendar. Without a match,
        /// DateTime.TryParse is tried, and if that fails DateTime.MinValue is formatted.
        /// </summary>
        public static string GetDateTime(string value, string format)
        {
            if (format == null) format = "o";

            string dateRegexTest ="(?:\\D|^)(\\d\\d?)[-/ ](\\d\\d?)[-/ ](\\d\\d\\d\\d|\\d\\d)(?:\\s+|\\D|$)(?:às\\s*)?(?:(\\d\\d?):(\\d\\d?)(?::(\\d\\d)(?:\\D|$)|[^\\d:])?)?";
            DateTime dtRet;

        
            Regex regex = new Regex(dateRegexTest);
            Match m = regex.Match(value);
            if (!m.Success)
            {
                //tenta converter diretamente
                if (DateTime.TryParse(value, out dtRet))
                {
                    return dtRet.ToString(format);
                }
                else
                    return DateTime.MinValue.ToString(format);

            }
            // Group 1 is the day, 2 the month and 3 the year, so dates are read day first.
            dtRet = new DateTime(CultureInfo.InvariantCulture.Calendar.ToFourDigitYear(int.Parse(m.Groups[3].Value)), int.Parse(m.Groups[2].Value), int.Parse(m.Groups[1].Value), 0, 0, 0);
            if (String.IsNullOrEmpty(m.Groups[4].Value))
            {
                return dtRet.ToString(format);
            }
            else
            {
                dtRet = dtRet.AddHours(int.Parse(m.Groups[4].Value));
                dtRet = dtRet.AddMinutes(int.Parse(m.Groups[5].Value));
                if (String.IsNullOrEmpty(m.Groups[6].Value))
                    return dtRet.ToString(format);
                else
                {
                    dtRet = dtRet.AddSeconds(int.Parse(m.Groups[6].Value));
                    return dtRet.ToString(format);
                }
            }

        }

        /// <summary>
        /// Returns capture group 1, or "0" when nothing matches, so the callers parse the result as
        /// zero.
        /// </summary>
        public static string GetDecimalByRegex(string value, string regex)
        {

            Regex decimalRegex = new Regex(regex);
            Match m = decimalRegex.Match(value);
            if (!m.Success)
                return "0";
            return m.Groups[1].Value;
        }
        /// <summary>
        /// Reads a number with '.' thousands separators and a ',' decimal separator. Example:
        /// "Total 1.234,56" captures "1.234,56", which becomes "1234,56", then "1234.56", and
        /// parses to 1234.56.
        /// </summary>
        private static double _GetDecimal(string value)
        {
                string decimalRegexBR = @"(?:[^\d\.,]|^)(-?(?:\d+|\d{1,3}(?:\.\d{3})+)(?:,\d{1,})?)(?:$|\.[$\s]|[^\d\.,])";
                return double.Parse(TextParser.GetDecimalByRegex(value, decimalRegexBR).Replace(".", "").Replace(",", "."), NumberFormatInfo.InvariantInfo);
        }
        /// <summary>
        /// Null stays null; text without a number becomes "0.00".
        /// </summary>
        public static string GetDecimal(string value)
        {
            if (value != null)
                return _GetDecimal(value).ToString("0.00", NumberFormatInfo.InvariantInfo);
            return null;
        }

        public static string GetDecimalMask(string value, string mask, IFormatProvider provider)
        {
            if (String.IsNullOrEmpty(mask)) mask = "0.00";
            if (provider == null) provider = NumberFormatInfo.InvariantInfo;
            return _GetDecimal(value).ToString(mask, provider);
        }

        /// <summary>
        /// Counterpart for ',' thousands and '.' decimal separators: "1,234.56" gives "1234.56",
        /// and text without a number gives "0.00".
        /// </summary>
        public static string GetDecimalUS(string value)
        {
            if (String.IsNullOrEmpty(value)) return null;
            string decimalRegexUS =@"(?:[^\d\.,]|^)(-?(?:\d+|\d{1,3}(?:\,\d{3})+)(?:\.\d{1,})?)(?:$|\.[$\s]|[^\d\.,])";
            return decimal.Parse(TextParser.GetDecimalByRegex(value, decimalRegexUS), NumberFormatInfo.InvariantInfo).ToString("0.00", NumberFormatInfo.InvariantInfo);
        }

        public static string Cut(this string s, string tok, string tok2)
        {
            return s;
        }

        /// <summary>
        /// Returns the buffer itself when its first four bytes already match; otherwise returns a
        /// new array, four bytes longer, with those bytes in front.
        /// </summary>
        public static byte[] CorrectPDFHeader(byte[] buffer)
        {
            if (buffer[0] == 0x25 && buffer[1] == 0x50 && buffer[2] == 0x44 && buffer[3] == 0x46)
            {
                return buffer;
            }

            List<byte> l = new List<byte>();
            l.AddRange(buffer);
            l.Insert(0, 0x25);
            l.Insert(1, 0x50);
            l.Insert(2, 0x44);
            l.Insert(3, 0x46);
            return l.ToArray();


        }
    }

}
