/*
 * Exports inventory records to a CSV file: it checks the arguments, fetches the chosen columns
 * from the database singleton, builds the CSV bytes with GenericCsvExport and writes them to disk.
 * Only failures while writing the file are caught. Those failures are logged, kept in
 * ExportException and turned into a false result.
 */
using System;
using Inventories.Domain.CommonParams;
using System.Collections.Generic;
using System.IO;
using Inwentaryzator.Data;
using System.Linq;
using Inventories.Domain.Export;
using System.Globalization;
using System.Text;
using Inventories.Infrastructure.Exports;
using Inwentaryzator.LoggerModule;

namespace Inventories.Services.Exports
{
    public class ExportInventoryListService : IExportInventoryListService
    {
        public DBManager _dbManager = DBManager.Instance;

        public string FileName { get; set; }
        public CsvParamSettings CsvParamSettings { get; set; }
        public Exception ExportException { get; set; }
        public IList<ExportColumnsMap> ExportedColumns { get; set; }

        public ExportInventoryListService()
        {
            
        }

        public bool ExportToCsv(string fileName, CsvParamSettings csvParamSettings, IList<ExportColumnsMap> exportColumnsMap, bool onlyDiff)
        {
            FileName = fileName ?? throw new ArgumentNullException(nameof(FileName));
            CsvParamSettings = csvParamSettings ?? throw new ArgumentNullException(nameof(CsvParamSettings));
            ExportedColumns = exportColumnsMap ?? throw new ArgumentNullException(nameof(ExportColumnsMap));

            // An empty column map is rejected before the database is queried, so an export always
            // has at least one column besides the numbering column.
            if (!exportColumnsMap.Any())
            {
                throw new ArgumentException("ExportedColumns no contains any elements");
            }

            var lines = _dbManager.GetInventoryRecordsToExport(exportColumnsMap, onlyDiff);
            // CurrentCulture makes number and date formatting follow the running thread's culture.
            // An unknown code page name makes Encoding.GetEncoding throw, and that exception is
            // raised outside the try below.
            var csvFileConfiguration = new CsvFileConfiguration
            {
                CultureInfo = CultureInfo.CurrentCulture,
                Delimiter = CsvParamSettings.Delimeter,
                Encoding = Encoding.GetEncoding(CsvParamSettings.CodePageName),
                QuoteAllFields = CsvParamSettings.QuoteMarks
            };

            var csvExportGenerator = new GenericCsvExport(exportColumnsMap.Select(x => x.DisplayName).ToList(), lines, csvFileConfiguration);

            var bytesArray = csvExportGenerator.Generate();
            try
            {
                // FileMode.Create replaces any existing file of the same name. ExportException is
                // not reset when the write succeeds.
                using (var fs = new FileStream(fileName, FileMode.Create))
                {
                    fs.Write(bytesArray, 0, bytesArray.Count());
                }
            }
            catch (Exception ex)
            {
                ExportException = ex;
                LoggerManager.Instance.logAppMainError(ex.Message);
                LoggerManager.Instance.logAppMainException(ex);
                return false;
            }

            return true;
        }

    }

}
