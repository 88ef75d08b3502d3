/*
 * Writes rows into one worksheet of a new EPPlus workbook and saves the workbook to the given
 * stream.
 */
using SolmeRix.CSVModule;
using OfficeOpenXml;
using System.Collections.Generic;

namespace SolmeRix.ExcelModule
{
    public class ExportToExcel
    {
        public void exportToXlsMemoryStream(List<RowCSV> rowsToExport, System.IO.Stream outputStream)
        {
            var package = new ExcelPackage();
            var ws = package.Workbook.Worksheets.Add("Eksport");

            int row = 1;
            foreach (var r in rowsToExport)
            {
                for (int i = 0; i < r.Cells.Count; i++)
                {
                    // Worksheet cells are 1-based, hence i+1; Content is used, so Text cells keep
                    // their quotes.
                    ws.Cells[row, i+1].Value = r.Cells[i].Content ;
                }

                row++;
            }
            // Sizes every column to fit its content.
            ws.Cells.AutoFitColumns(0);

            package.Workbook.Properties.Title = "Eksport";
            package.SaveAs(outputStream);
            package.Dispose();
        }
    }
}
