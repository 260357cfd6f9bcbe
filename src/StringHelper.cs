/*
 * Filters digits and validates check digits in identifier strings; ValidateDigitoNFECTE reuses
 * ValidateCNPJ on a slice of its 44-digit key.
 */
using System;
using System.Linq;
namespace WELROTOR.SIX
{
    public static class StringHelper
    {
        /// <summary>
        /// Keeps only characters for which Char.IsDigit is true; null or empty input gives "".
        /// </summary>
        public static string SomenteNumeros(string texto)
        {
            if (String.IsNullOrEmpty(texto))
                return "";
            string retorno = "";
            for (int i = 0; i < texto.Length; i++)
                if (Char.IsDigit(texto[i]))
                    retorno += texto[i];
            return retorno;
        }

        /// <summary>
        /// Strips '.', '/' and '-', then checks digits 12 and 13 as mod-11 check digits of the ones
        /// before them. Null input, fewer than fourteen digits or a non-digit gives false.
        /// Characters after the fourteenth are ignored.
        /// </summary>
        public static bool ValidateCNPJ(string CNPJ)
        {

            try
            {
                CNPJ = CNPJ.Replace(".", "");
                CNPJ = CNPJ.Replace("/", "");
                CNPJ = CNPJ.Replace("-", "");

                if (CNPJ.Contains("00000000000000")) return false;

                int[] digitos, soma, resultado;
                int nrDig;

                // Weights: the first sum multiplies digits 0–11 by characters 1–12 of this string
                // (5,4,3,2,9,8,7,6,5,4,3,2). The second multiplies digits 0–12 by characters 0–12.
                string ftmt = "6543298765432";

                digitos = new int[14];
                soma = new int[2];
                soma[0] = 0;
                soma[1] = 0;
                resultado = new int[2];
                resultado[0] = 0;
                resultado[1] = 0;
                bool[] CNPJOk = new bool[2];
                CNPJOk[0] = false;
                CNPJOk[1] = false;

                try
                {
                    for (nrDig = 0; nrDig < 14; nrDig++)
                    {
                        digitos[nrDig] = int.Parse(
                            CNPJ.Substring(nrDig, 1));
                        if (nrDig <= 11)
                            soma[0] += (digitos[nrDig] *
                              int.Parse(ftmt.Substring(
                              nrDig + 1, 1)));
                        if (nrDig <= 12)
                            soma[1] += (digitos[nrDig] *
                              int.Parse(ftmt.Substring(
                              nrDig, 1)));
                    }

                    for (nrDig = 0; nrDig < 2; nrDig++)
                    {
                        resultado[nrDig] = (soma[nrDig] % 11);
                        // A remainder of 0 or 1 requires check digit 0; otherwise the digit must
                        // be 11 minus the remainder, so remainder 7 needs 4.
                        if ((resultado[nrDig] == 0) || (resultado[nrDig] == 1))
                            CNPJOk[nrDig] = (digitos[12 + nrDig] == 0);
                        else
                            CNPJOk[nrDig] = (digitos[12 + nrDig] == (11 - resultado[nrDig]));

                    }
                    return (CNPJOk[0] && CNPJOk[1]);
                }
                catch
                {
                    return false;
                }
            }
            catch
            {
                return false;
            }

        }

        /// <summary>
        /// After non-digits are dropped, the key must have exactly 44 digits. The last digit must
        /// equal the mod-11 digit of the first 43, weighted 2 to 9 from the right and restarting at
        /// 2. Digits 6 to 19 must also pass ValidateCNPJ.
        /// </summary>
        public static bool ValidateDigitoNFECTE(String Chave)
        {
            Chave = SomenteNumeros(Chave);
            if (Chave.Length != 44)
                return false;
            try
            {
                int Digito;
                int Soma = 0, Ponderacao;
                Ponderacao = 2;
                for (int i = (Chave.Length - 2); i >= 0; i--)
                {
                    Soma += Convert.ToInt16(Chave[i].ToString()) * Ponderacao;
                    Ponderacao++;
                    if (Ponderacao > 9) Ponderacao = 2;
                }
                Soma = Soma % 11;
                if ((Soma == 0) || (Soma == 1))
                    Digito = 0;
                else
                    Digito = 11 - Soma;

                return (Chave[43].ToString() == Convert.ToString(Digito)) && ValidateCNPJ(Chave.Substring(6, 14));
            }
            catch
            {
                return false;
            }
        }


    }
}
