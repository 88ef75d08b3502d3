/*
 * Maps CsvDelimiterChar values to localized display names from Strings and to the separator
 * characters used when splitting CSV lines.
 */
using SolmeRix.LanguageResBase;
using System;

namespace SolmeRix.CSVModule
{
    public static class CsvDelimiterCharHelper
    {
        public static string getUIName(Enum delimiter)
        {
            string ret = "";
            switch ((CsvDelimiterChar)delimiter)
            {
                case CsvDelimiterChar.Tab:
                    ret = Strings.String1;
                    break;
                case CsvDelimiterChar.Comma:
                    ret = Strings.String2;
                    break;
                case CsvDelimiterChar.Semicolon:
                    ret = Strings.String3;
                    break;
                // A value outside the three known cases gets an empty name.
                default:
                    break;
            }
            return ret;
        }

        /// <summary>
        /// Extension method, so callers can write importParams.Delimiter.getChar(); for example,
        /// Semicolon gives ';'.
        /// </summary>
        public static char getChar(this CsvDelimiterChar delimiter)
        {
            // Tab is the fallback, so any value outside the three known cases splits on '\t'.
            char c = '\t';
            switch (delimiter)
            {
                case CsvDelimiterChar.Tab:
                    c = '\t';
                    break;
                case CsvDelimiterChar.Comma:
                    c = ',';
                    break;
                case CsvDelimiterChar.Semicolon:
                    c = ';';
                    break;
                default:
                    break;
            }
            return c;
        }
    }
}
