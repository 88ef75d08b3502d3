/*
 * Contract for writing inventory records to a CSV file, where a false result means the write
 * failed and ExportException holds the cause.
 */
using Inventories.Domain.CommonParams;
using Inventories.Domain.Export;
using System;
using System.Collections.Generic;

namespace Inventories.Services.Exports
{
    public interface IExportInventoryListService
    {
        #region props
        string FileName { get; set; }

        CsvParamSettings CsvParamSettings { get; set; }

        Exception ExportException { get; set; }
        #endregion props

        bool ExportToCsv(string fileName, CsvParamSettings csvParamSettings, IList<ExportColumnsMap> exportColumnsMap, bool onlyDiff);
    }
}
