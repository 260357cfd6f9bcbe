/*
 * Checks TextParser's string helpers: extracting label values while consuming the text that was
 * read, splitting around delimiters, truncating and squeezing spaces, parsing dates and amounts
 * out of free text, numbering repeated Hashtable keys, and restoring a missing PDF header.
 */
using System;
using System.Collections;
using System.Text;
using Xunit;

namespace WELROTOR.SIX.Tests
{
    public class TextParserTests
    {
        [Fact]
        public void ValorCampo_GivesValueAfterLabelAndConsumesText()
        {
            string txt = "Nome: Maria  da Silva CPF: 123.456 UF: SP";
            // Returns the value between the two labels, with its double space squeezed, and leaves
            // txt starting at the end label.
            Assert.Equal("Maria da Silva", TextParser.ValorCampo(ref txt, "Nome:", "CPF:"));
            Assert.Equal("CPF: 123.456 UF: SP", txt);
            // The numeric form takes 3 characters after the label, and txt keeps what follows
            // them.
            Assert.Equal("123", TextParser.ValorCampo(ref txt, "CPF: ", 3));
            Assert.Equal(".456 UF: SP", txt);
            Assert.Equal("SP", TextParser.ValorCampo(ref txt, "UF:", 2, false));

            txt = "Nome: Maria da Silva CPF: 1";
            // A length of 4 gives Mari, and txt then resumes right after those four characters
            // rather than at the end label.
            Assert.Equal("Mari", TextParser.ValorCampo(ref txt, "Nome:", "CPF:", false, 4));
            Assert.Equal("a da Silva CPF: 1", txt);
        }

        [Fact]
        public void ValorCampo_AbsentLabelGivesEmptyAndKeepsText()
        {
            string txt = "Nome: Maria";
            // A missing label gives an empty string with either form and leaves txt unchanged.
            Assert.Equal("", TextParser.ValorCampo(ref txt, "CPF:", "UF:"));
            Assert.Equal("", TextParser.ValorCampo(ref txt, "CPF:", 3));
            Assert.Equal("Nome: Maria", txt);
        }

        [Fact]
        public void GetStringInBetween_GivesMiddleAndRest()
        {
            // The first element is the text between the delimiters and the second is the rest;
            // with both flags true the delimiters stay in the first part.
            Assert.Equal(new[] { "b", "cde" }, TextParser.GetStringInBetween("[", "]", "a[b]cde", false, false));
            Assert.Equal(new[] { "[b]", "cde" }, TextParser.GetStringInBetween("[", "]", "a[b]cde", true, true));
            // Without the delimiters the first element is empty and the second is the whole input.
            Assert.Equal(new[] { "", "abc" }, TextParser.GetStringInBetween("[", "]", "abc", false, false));
        }

        [Fact]
        public void ApagaTextoApartirDe_And_RetiraEspacosDuplos()
        {
            string texto = "Total 10 FIM rodape";
            // Everything from the marker on is removed, and the space before it stays.
            TextParser.ApagaTextoApartirDe(ref texto, "FIM");
            Assert.Equal("Total 10 ", texto);

            texto = "a      b  c   d";
            TextParser.retiraEspacosDuplos(ref texto);
            Assert.Equal("a b c d", texto);
        }

        [Theory]
        [InlineData("Emissao: 05/03/2021", "2021-03-05 00:00:00")]
        [InlineData("Emitido em 05/03/2021 às 10:30", "2021-03-05 10:30:00")]
        [InlineData("05-03-2021 10:30:15", "2021-03-05 10:30:15")]
        [InlineData("05/03/21 10:30", "2021-03-05 10:30:00")]
        [InlineData("sem data", "0001-01-01 00:00:00")]
        public void GetDateTime_ReadsDateAndTime(string value, string expected)
        {
            Assert.Equal(expected, TextParser.GetDateTime(value, "yyyy-MM-dd HH:mm:ss"));
        }

        [Fact]
        public void GetDateTime_DefaultFormatAndEmpty()
        {
            // The default output has the round-trip shape with seven fraction digits, while empty
            // input gives an empty string.
            Assert.Equal("2021-03-05T10:30:00.0000000", TextParser.GetDateTime("05/03/2021 às 10:30"));
            Assert.Equal("", TextParser.GetDateTime(""));
        }

        [Fact]
        public void GetDecimal_ReadsBrazilianAndUSAmounts()
        {
            // Thousand dots and the decimal comma are read, and the result uses a dot, so 1.234,56
            // gives 1234.56.
            Assert.Equal("1234.56", TextParser.GetDecimal("R$ 1.234,56"));
            // The mask and culture shape the output: 1234.56 with mask 0.0 under pt-BR gives
            // 1234,6.
            Assert.Equal("1234,6", TextParser.GetDecimalMask("1.234,56", "0.0", new System.Globalization.CultureInfo("pt-BR")));
            Assert.Equal("1234.56", TextParser.GetDecimalUS("$1,234.56"));
            // Only the first number counts and two decimals are written: 10 20 gives 10.00.
            Assert.Equal("10.00", TextParser.GetDecimalUS("10 20"));
            // Without a match the result is 0.
            Assert.Equal("0", TextParser.GetDecimalByRegex("sem valor", @"(\d+)"));
        }

        [Fact]
        public void AddToHash_NumbersRepeatedKeys()
        {
            Hashtable ht = new Hashtable();
            // A repeated key is stored with a counter appended, so the second item goes under
            // item1; an absent key reads as an empty string.
            TextParser.AddToHash(ht, "item", "a");
            TextParser.AddToHash(ht, "item", "b");
            Assert.Equal("a", TextParser.GetHashValue(ht, "item"));
            Assert.Equal("b", TextParser.GetHashValue(ht, "item1"));
            Assert.Equal("", TextParser.GetHashValue(ht, "outro"));
        }

        [Fact]
        public void CorrectPDFHeader_PrefixesMissingHeaderOnly()
        {
            byte[] comHeader = Encoding.ASCII.GetBytes("%PDF-1.4");
            // A header that is already present gives back the same array; otherwise %PDF is put in
            // front.
            Assert.Same(comHeader, TextParser.CorrectPDFHeader(comHeader));
            Assert.Equal("%PDF-1.4", Encoding.ASCII.GetString(TextParser.CorrectPDFHeader(Encoding.ASCII.GetBytes("-1.4"))));
        }
    }
}
