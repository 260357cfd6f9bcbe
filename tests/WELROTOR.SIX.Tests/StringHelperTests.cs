/*
 * Checks digit stripping, CNPJ check-digit validation, and validation of the 44-digit access key,
 * where separators and spaces are ignored.
 */
using Xunit;

namespace WELROTOR.SIX.Tests
{
    public class StringHelperTests
    {
        [Fact]
        public void SomenteNumeros_KeepsDigits()
        {
            Assert.Equal("11222333000181", StringHelper.SomenteNumeros("11.222.333/0001-81"));
            // Null input gives an empty string, not null.
            Assert.Equal("", StringHelper.SomenteNumeros(null));
        }

        [Theory]
        [InlineData("11.222.333/0001-81", true)]
        [InlineData("11.222.333/0001-82", false)]
        [InlineData("00.000.000/0000-00", false)]
        [InlineData("11.222.333/0001", false)]
        public void ValidateCNPJ_ChecksDigits(string cnpj, bool valid)
        {
            Assert.Equal(valid, StringHelper.ValidateCNPJ(cnpj));
        }

        [Theory]
        [InlineData("3521 0311 2223 3300 0181 5500 1000 0001 2311 2345 6782", true)]
        [InlineData("35210311222333000181550010000001231123456783", false)]
        [InlineData("3521031122233300018155001000000123112345678", false)]
        [InlineData("35210311222333000182550010000001231123456784", false)]
        public void ValidateDigitoNFECTE_ChecksDigitAndCNPJ(string chave, bool valid)
        {
            Assert.Equal(valid, StringHelper.ValidateDigitoNFECTE(chave));
        }
    }
}
