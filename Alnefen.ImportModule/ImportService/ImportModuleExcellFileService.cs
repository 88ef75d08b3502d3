/*
 * Loads rows from an Excel workbook, read with EPPlus, into the shared DataToImport table and
 * reports problems through the OnImportDataError event instead of throwing. PrepareImportData
 * picks one of two passes based on OnlyPreviewData. The preview pass fills ImportModel.ExcelModel
 * with the workbook's sheets and tables, picks a sheet and range, rebuilds the table's columns and
 * column map, and loads up to about thirty data rows. The full pass reuses that sheet name and the
 * columns already built, reloads every row of the range and records the row count. Running a
 * preview first is what sets up the columns and sheet name the full pass expects.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using Alnefen.ImportModule.ImportService.Events;
using Alnefen.ImportModule.ImportService.Interfaces;
using Inventories.Domain.Import.ModelsDTO;
using Inventories.Domain.Import.Models;
using Inwentaryzator.LoggerModule;
using OfficeOpenXml;
using OfficeOpenXml.Table;

namespace Alnefen.ImportModule.ImportService
{
    public class ImportModuleExcellFileService : IImportModule
    {
        #region Public Fields

        /// <summary>
        /// Created once and only ever cleared, never replaced, so code holding this reference sees
        /// every later load.
        /// </summary>
        public DataTable DataToImport { get; } = new DataTable();

        #endregion

        #region Private Fields

        /// <summary>
        /// Shared logger instance; row-level failures are written here rather than raised as import
        /// errors.
        /// </summary>
        private readonly LoggerManager _logger = LoggerManager.Instance;

        #endregion

        #region Public Properties

        public ImportModel ImportModel { get; set; }

        /// <summary>
        /// When true, PrepareImportData only builds the preview and loads no full data.
        /// </summary>
        public bool OnlyPreviewData { get; set; }

        #endregion

        #region Public Events

        /// <summary>
        /// Raised for every failure in both passes: a missing file, an empty workbook or sheet, or
        /// an exception while reading.
        /// </summary>
        public event EventHandler<ImportDataErrorEventArgs> OnImportDataError;

        public event EventHandler<ImportProgressChangedEventArgs> OnUpdateProgress;

        #endregion

        #region Public Methods

        /// <summary>
        /// Entry point: sends the call to the preview pass or the full pass based on
        /// OnlyPreviewData.
        /// </summary>
        public void PrepareImportData()
        {
            if (OnlyPreviewData)
            {
                UpdatePreview();
                return;
            }

            PrepareImportDataNew();
        }

        #endregion

        #region Private Methods

        private void UpdatePreview()
        {
            var fileInfo = new FileInfo(ImportModel.FileName);
            if (!fileInfo.Exists)
            {
                OnImportDataError?.Invoke(this, new ImportDataErrorEventArgs(new ImportException($"Plik \"{ImportModel.FileName}\" nie istnieje")));
                return;
            }

            try
            {
                using (var stream = fileInfo.OpenRead())
                using (var package = new ExcelPackage(stream))
                {
                    var worksheets = package.Workbook.Worksheets;
                    // Emptied before the count check, so a workbook with no sheets leaves the
                    // model with an empty sheet list.
                    ImportModel.ExcelModel.Worksheets.Clear();

                    if (worksheets.Count == 0)
                    {
                        OnImportDataError?.Invoke(this, new ImportDataErrorEventArgs(new ImportException("Skoroszyt nie zawiera żadnych arkuszy")));
                        return;
                    }

                    ImportModel.ExcelModel.Worksheets.AddRange(worksheets);

                    if (string.IsNullOrEmpty(ImportModel.ExcelModel.WorksheetName))
                    {
                        // Defaults to the first sheet only when no sheet was chosen earlier, so a
                        // previously chosen name survives a refresh.
                        ImportModel.ExcelModel.WorksheetName = worksheets.First().Name;
                    }

                    // Looks up the sheet by the stored name, or takes the first sheet if the name
                    // is still empty.
                    var worksheet = string.IsNullOrEmpty(ImportModel.ExcelModel.WorksheetName) ? worksheets.First() : worksheets[ImportModel.ExcelModel.WorksheetName];

                    // EPPlus leaves Dimension null when the sheet has no used cells.
                    if (worksheet.Dimension == null)
                    {
                        OnImportDataError?.Invoke(this, new ImportDataErrorEventArgs(new ImportException("Arkusz nie zawiera żadnych danych")));
                        return;
                    }

                    var tables = worksheet.Tables;
                    ImportModel.ExcelModel.Tables.Clear();
                    if (tables?.Count > 0)
                    {
                        ImportModel.ExcelModel.Tables.AddRange(tables);
                        // Always selects the first table found; its range is not used for the
                        // address below.
                        ImportModel.ExcelModel.TableName = tables.First().Name;
                    }

                    // Any stored address that differs from the used range is replaced, so after
                    // this line the address always equals the sheet's full used range, e.g.
                    // "A1:D100".
                    if (string.IsNullOrEmpty(ImportModel.ExcelModel.TableAddress) || !ImportModel.ExcelModel.TableAddress.Equals(worksheet.Dimension.Address))
                    {
                        ImportModel.ExcelModel.TableAddress = worksheet.Dimension.Address;
                    }

                    var excelTab = new ExcelAddress(ImportModel.ExcelModel.TableAddress);

                    // The map starts with a placeholder entry, Id -1 and an empty name, ahead of
                    // the real columns, whose Ids count up from 0 in DataTable column order.
                    ImportModel.ColumnsMap.Columns = new List<DtoColumns>
                    {
                        new DtoColumns
                        {
                            Id = -1,
                            Name = ""
                        }
                    };

                    // Rows and columns are both rebuilt, because the new sheet or range may have a
                    // different column layout.
                    DataToImport.Clear();
                    DataToImport.Rows.Clear();
                    DataToImport.Columns.Clear();

                    var headerLineOffset = ImportModel.ExcelModel.HasHeader ? 1 : 0;
                    var ind = 0;
                    // Limits the preview size: for A1:D100, Rows is 100, so the last row is 1 + 30
                    // = 31. With a header this gives data rows 2 to 31 (30 rows); without one it
                    // gives rows 1 to 31 (31 rows).
                    var previewLastRow = excelTab.Rows > 30 ? excelTab.Start.Row + 30 : excelTab.End.Row;
                    foreach (var cell in Enumerable.Range(excelTab.Start.Column, excelTab.Columns).Select(c => worksheet.Cells[excelTab.Start.Row, c]))
                    {
                        // With a header, the first-row cell value becomes the column name, and an
                        // empty cell falls back to its address such as "B1". Without a header,
                        // every column is named by its address.
                        var colName = ImportModel.ExcelModel.HasHeader ? cell.Value == null ? cell.Address : cell.Value.ToString() : cell.Address;
                        colName = colName.Replace("\n", "");
                        // A repeated header text makes DataTable throw a DuplicateNameException,
                        // which the outer catch reports as a file read error.
                        DataToImport.Columns.Add(colName);
                        ImportModel.ColumnsMap.Columns.Add(new DtoColumns
                        {
                            Id = ind++,
                            Name = colName
                        });
                    }

                    // Starts one row below the range start when the first row holds headers.
                    for (var i = excelTab.Start.Row + headerLineOffset; i <= previewLastRow; i++)
                    {
                        // Produces one string per column in the range, with empty cells as empty
                        // strings, so the array length matches the column count.
                        var row = Enumerable.Range(excelTab.Start.Column, excelTab.Columns).Select(c => worksheet.Cells[i, c].Value?.ToString() ?? string.Empty).ToArray();
                        try
                        {
                            // A row that DataTable rejects is logged and skipped, and loading goes
                            // on with the next row.
                            DataToImport.Rows.Add(row);
                        }
                        catch (Exception ex)
                        {
                            _logger.logAppMainException(ex);
                        }
                    }

                }
            }
            catch (InvalidDataException ex)
            {
                // Matches EPPlus's message text for a package it cannot open and reports it as an
                // unsupported compression method or a password-protected file. Other
                // InvalidDataExceptions are reported as a general read error with the cause
                // attached.
                if (ex.Message.Contains("not an valid Package"))
                    OnImportDataError?.Invoke(this, new ImportDataErrorEventArgs(new ImportException("Nieobsługiwana metoda kompresji pliku lub plik zabezpieczony hasłem.")));
                else
                    OnImportDataError?.Invoke(this, new ImportDataErrorEventArgs(new ImportException($"Błąd odczytu pliku \"{ImportModel.FileName}\"", ex)));
            }
            catch (Exception ex)
            {
                OnImportDataError?.Invoke(this, new ImportDataErrorEventArgs(new ImportException($"Błąd odczytu pliku \"{ImportModel.FileName}\"", ex)));
            }
        }

        /// <summary>
        /// Full load: reads every row of the range into DataToImport using the columns built by the
        /// preview pass.
        /// </summary>
        private void PrepareImportDataNew()
        {
            var fileInfo = new FileInfo(ImportModel.FileName);
            if (!fileInfo.Exists)
            {
                OnImportDataError?.Invoke(this, new ImportDataErrorEventArgs(new ImportException($"Plik \"{ImportModel.FileName}\" nie istnieje")));
                return;
            }

            try
            {
                using (var stream = fileInfo.OpenRead())
                using (var package = new ExcelPackage(stream))
                {
                    var worksheets = package.Workbook.Worksheets;

                    if (worksheets.Count == 0)
                    {
                        OnImportDataError?.Invoke(this, new ImportDataErrorEventArgs(new ImportException("Skoroszyt nie zawiera żadnych arkuszy")));
                        return;
                    }

                    // Uses the sheet name stored in the model with no fallback to the first sheet,
                    // unlike the preview pass.
                    var worksheet = worksheets[ImportModel.ExcelModel.WorksheetName];

                    if (worksheet.Dimension == null)
                    {
                        OnImportDataError?.Invoke(this, new ImportDataErrorEventArgs(new ImportException("Arkusz nie zawiera żadnych danych")));
                        return;
                    }

                    var tables = worksheet.Tables;
                    ImportModel.ExcelModel.Tables.Clear();
                    if (tables?.Count > 0)
                    {
                        ImportModel.ExcelModel.Tables.AddRange(tables);
                        ImportModel.ExcelModel.TableName = tables.First().Name;
                    }

                    if (string.IsNullOrEmpty(ImportModel.ExcelModel.TableAddress) || !ImportModel.ExcelModel.TableAddress.Equals(worksheet.Dimension.Address))
                    {
                        ImportModel.ExcelModel.TableAddress = worksheet.Dimension.Address;
                    }

                    var excelTab = new ExcelAddress(ImportModel.ExcelModel.TableAddress);
                    // Only rows are cleared; the column set from the preview is kept, so each row
                    // array must fit those columns or Rows.Add rejects it.
                    DataToImport.Rows.Clear();
                    var headerLineOffset = ImportModel.ExcelModel.HasHeader ? 1 : 0;
                    var lastRow = excelTab.End.Row;
                    var startIndex = excelTab.Start.Row + headerLineOffset;

                    // Runs to the last row of the range with no preview cap.
                    for (var i = startIndex; i <= lastRow; i++)
                    {
                        var row = Enumerable.Range(excelTab.Start.Column, excelTab.Columns).Select(c => worksheet.Cells[i, c].Value?.ToString() ?? string.Empty).ToArray();
                        try
                        {
                            DataToImport.Rows.Add(row);
                        }
                        catch (Exception ex)
                        {
                            _logger.logAppMainException(ex);
                        }
                    }

                    // Counts only rows that were actually added, so rejected and logged rows are
                    // excluded.
                    ImportModel.ImportedRowsCount = DataToImport.Rows.Count;
                }
            }
            catch (InvalidDataException ex)
            {
                if (ex.Message.Contains("not an valid Package"))
                    OnImportDataError?.Invoke(this, new ImportDataErrorEventArgs(new ImportException("Nieobsługiwana metoda kompresji pliku lub plik zabezpieczony hasłem.")));
                else
                    OnImportDataError?.Invoke(this, new ImportDataErrorEventArgs(new ImportException($"Błąd odczytu pliku \"{ImportModel.FileName}\"", ex)));
            }
            catch (Exception ex)
            {
                OnImportDataError?.Invoke(this, new ImportDataErrorEventArgs(new ImportException($"Błąd odczytu pliku \"{ImportModel.FileName}\"", ex)));
            }
        }

        /// <summary>
        /// Protected virtual hook that lets a subclass change how progress is raised; it invokes
        /// handlers only if any are attached.
        /// </summary>
        protected virtual void OnOnUpdateProgress(ImportProgressChangedEventArgs e)
        {
            OnUpdateProgress?.Invoke(this, e);
        }

        /// <summary>
        /// Protected virtual counterpart for error notification; the passes above invoke the event
        /// directly rather than through this method.
        /// </summary>
        protected virtual void OnOnImportDataError(ImportDataErrorEventArgs e)
        {
            OnImportDataError?.Invoke(this, e);
        }

        #endregion
    }
}
