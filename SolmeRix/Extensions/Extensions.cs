using System;
using System.Globalization;
using SolmeRix.CSVModule;

namespace SolmeRix.Extensions
{
    public static class Extensions
    {
        /// <summary>
        /// The name of the code page that Encoding.GetEncoding accepts, e.g. "windows-1250".
        /// </summary>
        public static string getRealName(this CharEncodings value)
        {
            switch (value)
            {
                case CharEncodings.ISO_8859_2:
                    return "iso-8859-2";
                case CharEncodings.Windows_1250:
                    return "windows-1250";
                default:
                    return "utf-8";
            }
        }

        /// <summary>
        /// Parses "12.50" and "12,50" alike, whatever the culture of the machine.
        /// </summary>
        public static decimal ParseDecimalWithPointOrComma(this string value)
        {
            return decimal.Parse(value.Trim().Replace(',', '.'), NumberStyles.Number, CultureInfo.InvariantCulture);
        }

        public static string ToStringAsCurrencyFormat(this double value)
        {
            return value.ToString("N2");
        }
    }
}
