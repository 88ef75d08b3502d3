/*
 * Turns a header list and a list of row objects into CSV bytes in memory, using CsvHelper with the
 * delimiter, culture, encoding and quoting taken from a CsvFileConfiguration. The constructor only
 * stores its inputs and Generate does all the work. Generate can be called more than once, and
 * each call numbers the rows from 1 again.
 */
using CsvHelper;
using CsvHelper.Configuration;
using CsvConfiguration = CsvHelper.Configuration.Configuration;
using Inventories.Domain.CommonParams;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Inventories.Infrastructure.Exports
{
    public class GenericCsvExport : IGenericCsvExport
    {
        #region fields

        private readonly IList<object> _rows;
        private readonly List<string> _headerRow;
        private readonly CsvFileConfiguration csvFileConfiguration;

        #endregion fields

        public GenericCsvExport(List<string> headerRow, IList<object> rows, CsvFileConfiguration csvFileConfiguration)
        {
            _headerRow = headerRow;
            _rows = rows;
            this.csvFileConfiguration = csvFileConfiguration;
        }

        public byte[] Generate()
        {
            var csvConfiguration = new CsvConfiguration
            {
                CultureInfo = csvFileConfiguration.CultureInfo,
                Delimiter = csvFileConfiguration.Delimiter,
                Encoding = csvFileConfiguration.Encoding,
                QuoteAllFields = csvFileConfiguration.QuoteAllFields,
                HasHeaderRecord = true
            };
            // Running number for the leading column: the first data row gets 1, the second 2, and
            // so on.
            var i = 1;
            using (var memoryStream = new MemoryStream())
            {
                // The writer emits the chosen encoding (UTF-8 with a byte order mark).
                using (var streamWriter = new StreamWriter(memoryStream, csvFileConfiguration.Encoding))
                {
                    using (var csvWriter = new CsvWriter(streamWriter, csvConfiguration))
                    {
                        // The header is written field by field, after the numbering column's
                        // name, so it lines up with the rows.
                        csvWriter.WriteField("Lp.");
                        foreach (var headerField in _headerRow)
                        {
                            csvWriter.WriteField(headerField);
                        }
                        csvWriter.NextRecord();
                        foreach (var row in _rows)
                        {
                            // Example: with delimiter ';', the first row new object[] { "A", 5 }
                            // becomes 1;A;5, while a plain string "A" becomes 1;A.
                            csvWriter.WriteField(i++);
                            // A row is an object array, or a single value when only one column is
                            // exported.
                            foreach (var field in row as object[] ?? new[] { row })
                            {
                                csvWriter.WriteField(field);
                            }
                            csvWriter.NextRecord();
                        }
                    }
                }
                // ToArray runs only after the CSV writer and stream writer are disposed, so their
                // buffered output has already been flushed into the stream. MemoryStream.ToArray
                // still works after the stream is closed.
                return memoryStream.ToArray();
            }
        }
    }
}
