/*
 * Settings for ImportFromCSV: file path, delimiter, header line count, whether quoted fields are
 * respected, and file encoding.
 */
using SolmeRix.LanguageResBase;
using System;

namespace SolmeRix.CSVModule
{
    [Serializable]
    public class ImportFromCSVParams
    {
        public string Pathname { get; set; }

        public CsvDelimiterChar Delimiter { get; set; }

        public bool IsHeader { get; set; }

        public int NumberHeaderRows { get; set; }

        public bool IsQuotationMarks { get; set; }

        public CharEncodings CharEncode { get; set; }
    }
}
