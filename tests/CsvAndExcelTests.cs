/*
 * Writes CSV and Excel data with the export classes and reads it back through the import classes,
 * checking how header rows are joined, quoting, code pages and trimming. It also checks the Excel
 * importer's constructor checks, the workbook import service's preview limit and its error events,
 * and how the wizard page list steps over a disabled page. Files get unique names in the temp
 * folder, and the tests that create files delete them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Alnefen.ImportModule.ImportService;
using Alnefen.ImportModule.ImportService.Events;
using Alnefen.ImportModule.ImportService.Interfaces;
using Inventories.Domain.Import.Models;
using OfficeOpenXml;
using SolmeRix.CSVModule;
using Inwentaryzator.WinFormsGUI.ImportFiles.Common;
using SolmeRix.ExcelModule;
using Xunit;

namespace Inwentaryzator.Tests
{
    public class CsvAndExcelTests
    {
        /// <summary>
        /// Cells holding a comma or semicolon are typed Text and the rest NoType. The round trip
        /// below expects such a cell back whole when quotation marks are on.
        /// </summary>
        private static RowCSV Row(params string[] cells)
        {
            var row = new RowCSV();
            foreach (var cell in cells)
                row.addColumnContent(cell, cell.IndexOfAny(new[] { ',', ';' }) >= 0 ? ColumnCSVType.Text : ColumnCSVType.NoType);
            return row;
        }

        private static string TempFile(string extension)
        {
            // Only builds a unique path and creates no file; the unreadable-file check below
            // relies on that.
            return Path.Combine(Path.GetTempPath(), Guid.NewGuid() + extension);
        }

        [Fact]
        public void CsvWrittenIsReadBackWithQuotesJoinedHeadersAndCodePages()
        {
            var file = TempFile(".csv");
            // The second row holds only a unit under the third column, so with two header rows it
            // joins into that column's name.
            new ExportToCSV().saveToNewFile(new List<RowCSV> { Row("Kod", "Nazwa", "Ilość"), Row("", "", "[szt]"), Row("1", "Mleko; 2,5%", "3") }, file, ";");
            var import = new ImportFromCSV(new ImportFromCSVParams
            {
                Pathname = file, Delimiter = CsvDelimiterChar.Semicolon, IsHeader = true, NumberHeaderRows = 2, IsQuotationMarks = true, CharEncode = CharEncodings.UTF_8
            });
            import.importData();
            // Header rows are joined per column: "Ilość" and "[szt]" give "Ilość[szt]", while
            // empty cells leave the other names unchanged.
            Assert.Equal(new[] { "Kod", "Nazwa", "Ilość[szt]" }, import.HeaderRow.Cells.Select(x => x.Content));
            Assert.Equal(new[] { "1", "Mleko; 2,5%", "3" }, import.DataRows.Single().Cells.Select(x => x.Content));

            // Padding around the middle cell and the Windows-1250 code page check trimming and
            // decoding together.
            File.WriteAllText(file, "5901234123457; Łódzka żółć ;2\r\n7;Śledź;1\r\n", Encoding.GetEncoding("windows-1250"));
            import = new ImportFromCSV(new ImportFromCSVParams { Pathname = file, Delimiter = CsvDelimiterChar.Semicolon, CharEncode = CharEncodings.Windows_1250 });
            import.importData();
            // Without IsHeader no header row is taken, so both lines come back as data.
            Assert.Null(import.HeaderRow);
            Assert.Equal(new[] { "5901234123457", "Łódzka żółć", "2" }, import.DataRows[0].Cells.Select(x => x.Content));
            Assert.Equal("Śledź", import.DataRows[1].Cells[1].Content);
            File.Delete(file);

            Assert.Equal(new[] { "Tablulator", "Przecinek", "Średnik" },
                new[] { CsvDelimiterChar.Tab, CsvDelimiterChar.Comma, CsvDelimiterChar.Semicolon }.Select(x => CsvDelimiterCharHelper.getUIName(x)));
        }

        [Fact]
        public void ExcelWrittenToAStreamReadsBackAndTheOleDbImportChecksItsFile()
        {
            var stream = new MemoryStream();
            new ExportToExcel().exportToXlsMemoryStream(new List<RowCSV> { Row("Kod", "Nazwa"), Row("7", "Śledź") }, stream);
            // Writing leaves the stream at its end, so it must be rewound before EPPlus reads it.
            stream.Position = 0;
            using (var package = new ExcelPackage(stream))
            {
                var sheet = package.Workbook.Worksheets["Eksport"];
                // End address B2 shows the sheet holds just two rows of two cells, with no extra
                // row or column.
                Assert.Equal("B2", sheet.Dimension.End.Address);
                Assert.Equal("Nazwa", sheet.Cells["B1"].Value);
                Assert.Equal("Śledź", sheet.Cells["B2"].Value);
            }

            Assert.NotNull(new ImportFromExcel(new ImportFromExcelParams { Pathname = "spis.xlsx" }));
            Assert.NotNull(new ImportFromExcel(new ImportFromExcelParams { Pathname = "spis.xls", IsHeader = true, NumberHeaderRows = 1 }));
            Assert.Equal("File must be of XLS or XLSX extension!",
                Assert.Throws<Exception>(() => new ImportFromExcel(new ImportFromExcelParams { Pathname = "spis.csv" })).Message);
            // A header asked for without a count of header rows is refused.
            Assert.Throws<ArgumentException>(() => new ImportFromExcel(new ImportFromExcelParams { Pathname = "spis.xlsx", IsHeader = true }));
            // A file that can't be read is an error for the caller, not an empty import.
            Assert.ThrowsAny<Exception>(() => new ImportFromExcel(new ImportFromExcelParams { Pathname = TempFile(".xlsx") }).importData("Arkusz1$"));
        }

        [Fact]
        public void WorkbookIsPreviewedThenLoadedWholeAndErrorsComeAsEvents()
        {
            var file = TempFile(".xlsx");
            using (var package = new ExcelPackage())
            {
                var sheet = package.Workbook.Worksheets.Add("Towary");
                sheet.Cells["A1"].Value = "Kod";
                sheet.Cells["B1"].Value = "Nazwa";
                sheet.Cells["C1"].Value = "Ilość";
                for (var i = 1; i <= 40; i++)
                {
                    sheet.Cells[i + 1, 1].Value = i;
                    // Row 17 has a blank name.
                    if (i != 16)
                        sheet.Cells[i + 1, 2].Value = "Towar " + i;
                    sheet.Cells[i + 1, 3].Value = i * 2;
                }
                package.Workbook.Worksheets.Add("Pusty");
                package.SaveAs(new FileInfo(file));
            }
            var errors = new List<string>();
            // No worksheet is named, and preparing settles on Towary, the first sheet added.
            var model = new ImportModel { FileName = file };
            model.ExcelModel.HasHeader = true;
            var service = new ImportModuleExcellFileService { ImportModel = model, OnlyPreviewData = true };
            // Errors arrive through this event rather than as exceptions, so their messages are
            // collected here.
            service.OnImportDataError += (s, e) => errors.Add(e.Exception.Message);

            service.PrepareImportData();
            Assert.Equal("Towary", model.ExcelModel.WorksheetName);
            // The column map starts with an unnamed entry before the three header names.
            Assert.Equal(new[] { "", "Kod", "Nazwa", "Ilość" }, model.ColumnsMap.Columns.Select(x => x.Name));
            // The preview stops at 30 rows although the sheet holds 40.
            Assert.Equal(30, service.DataToImport.Rows.Count);
            Assert.Equal("Towar 1", service.DataToImport.Rows[0]["Nazwa"]);

            service.OnlyPreviewData = false;
            service.PrepareImportData();
            Assert.Equal(40, model.ImportedRowsCount);
            Assert.Equal("40", service.DataToImport.Rows[39]["Kod"]);
            // Cells come back as strings, and the blank name of item 16 comes back as an empty
            // string.
            Assert.Equal(new object[] { "16", "", "32" }, service.DataToImport.Rows[15].ItemArray);
            Assert.Empty(errors);

            // The same service is reused: the empty sheet and then the missing file each add one
            // message, in that order.
            model.ExcelModel.WorksheetName = "Pusty";
            service.OnlyPreviewData = true;
            service.PrepareImportData();
            model.FileName = file + ".brak";
            service.PrepareImportData();
            Assert.Equal(new[] { "Arkusz nie zawiera żadnych danych", "Plik \"" + file + ".brak\" nie istnieje" }, errors);
            File.Delete(file);
        }

        /// <summary>
        /// A minimal wizard page; IsEnabled starts true, so every page in the list starts enabled.
        /// </summary>
        private class Page : IWizardPageControl
        {
            public ImportModel ImportParamsModel { get; set; }
            public event EventHandler<PageCompletedEventArgs> OnPageCompleted;
            public bool PageCompleted { get; set; }
            public bool IsEnabled { get; set; } = true;
            public void Initialize() { }
            public void UnInitialize() { }
        }

        [Fact]
        public void WizardStepsOverADisabledPage()
        {
            // DisablePage and EnablePage return true here. Next and Previous skip a disabled page
            // in both directions, and IsLastPage turns true on the third page.
            var pages = new WizardPagesListExt { new Page(), new Page(), new Page() };
            Assert.Same(pages[0], pages.InitialPage());
            Assert.True(pages.DisablePage(pages[1]));
            Assert.Same(pages[2], pages.Next());
            Assert.True(pages.IsLastPage);
            Assert.Same(pages[0], pages.Previous());
            Assert.True(pages.EnablePage(pages[1]));
            Assert.Same(pages[1], pages.Next());
        }
    }
}
