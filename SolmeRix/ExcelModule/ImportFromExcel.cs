/*
 * Reads a worksheet of an .xls or .xlsx file through OLE DB into RowCSV rows, with the same header
 * folding as the CSV import: when IsHeader is set, the first NumberHeaderRows rows become one
 * HeaderRow and the rest go to DataRows. The constructor builds the connection string from the
 * file extension. getSheets lists worksheet names and importData loads one of them, each opening
 * and closing its own connection. Errors are logged and then rethrown.
 */
using SolmeRix.CSVModule;
using SolmeRix.LoggerModule;
using OfficeOpenXml;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.IO;
using System.Linq;

namespace SolmeRix.ExcelModule
{
    public class ImportFromExcel
    {
        private ImportFromExcelParams importParams;
        private string strConnectionString = "";

        public ImportFromExcel(ImportFromExcelParams importParams)
        {
            if (importParams == null) throw new ArgumentNullException("importParams");
            if (string.IsNullOrEmpty(importParams.Pathname)) throw new ArgumentNullException("importParams.Pathname");
            if (importParams.IsHeader && importParams.NumberHeaderRows <= 0) throw new ArgumentException("importParams.NumberHeaderRows <= 0");

            // The extension picks the provider: ACE 12.0 for .xlsx and Jet 4.0 for .xls. HDR=NO
            // makes the provider return the first row as data, which leaves header handling to
            // this class, and IMEX=1 reads mixed-type columns as text.
            if(importParams.Pathname.Trim().EndsWith(".xlsx", StringComparison.OrdinalIgnoreCase)) strConnectionString = string.Format("Provider=Microsoft.ACE.OLEDB.12.0;Data Source={0};Extended Properties=\"Excel 12.0 Xml;HDR=NO;IMEX=1\";", importParams.Pathname);
            else if (importParams.Pathname.Trim().EndsWith(".xls", StringComparison.OrdinalIgnoreCase)) strConnectionString = string.Format("Provider=Microsoft.Jet.OLEDB.4.0;Data Source={0};Extended Properties=\"Excel 8.0;HDR=NO;IMEX=1\";", importParams.Pathname);
            else throw new Exception("File must be of XLS or XLSX extension!");


            this.importParams = importParams;
            this.DataRows = new List<RowCSV>();
            this.HeaderRow = null;
            this.SheetsNames = new List<string>();
        }

        public List<RowCSV> DataRows { get; private set; }

        public RowCSV HeaderRow { get; private set; }

        public List<string> SheetsNames { get; set; }

        public int GetColumnCount
        {
            get
            {
                if (HeaderRow != null) return HeaderRow.Cells.Count;
                if (DataRows.Count > 0) return DataRows[0].Cells.Count;
                return 0; // tylko wtedy gdy import jeszcze nie został wykonany
            }
        }

        public void getSheets()
        {
            OleDbConnection excelConn = null;

            try
            {
                SheetsNames.Clear();

                excelConn = new OleDbConnection(strConnectionString);
                excelConn.Open();

                DataTable dt = null;
                dt = excelConn.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, null);

                if (dt == null)
                {
                    return;
                }

                foreach (DataRow dr in dt.Rows)
                {
                    // The provider lists worksheets with a '$' in TABLE_NAME, such as Sheet1$, and
                    // importData accepts a name in that form.
                    if (dr["TABLE_NAME"].ToString().Contains("$") == true) SheetsNames.Add(dr["TABLE_NAME"].ToString());
                }
            }
            catch (Exception ex)
            {
                // A failure while logging is swallowed, so the bare throw rethrows the original
                // exception with its stack trace.
                try { LoggerManager.Instance.logAppMainException(ex); }
                catch { }
                throw;
            }
            finally
            {
                // Also runs on the early return, so the connection is closed on every path.
                if (excelConn != null) excelConn.Close();
            }
        }

        public void importData(string sheetName)
        {
            OleDbConnection excelConn = null;

            try
            {
          
                excelConn = new OleDbConnection(strConnectionString);
                excelConn.Open();

                OleDbDataAdapter excelAdapter = new OleDbDataAdapter();
                // Removing ']' keeps the name inside the brackets of the query; Sheet1$ gives
                // SELECT * FROM [Sheet1$].
                string safeSheetName = sheetName == null ? null : sheetName.Replace("]", "");
                string sql1 = "SELECT * FROM [" + safeSheetName + "]";

                OleDbCommand excelCommand1 = new OleDbCommand(sql1, excelConn);

                excelAdapter.SelectCommand = excelCommand1;

                DataTable dtExcelDataSet = new DataTable(sheetName);

                excelAdapter.Fill(dtExcelDataSet);

                // Cleared only after Fill succeeds, so a failed import leaves the previous results
                // in place.
                DataRows.Clear();
                HeaderRow = null;

                int rowCounter = 1;

                // Prints the sheet's column and row counts to the console.
                Console.WriteLine("Ilość kolumn: " + dtExcelDataSet.Columns.Count);
                Console.WriteLine("Ilość wierszy: " + dtExcelDataSet.Rows.Count);

                foreach (DataRow row in dtExcelDataSet.Rows)
                {
                    RowCSV rowCSV = new RowCSV();

                    for (int colCounter = 0; colCounter < dtExcelDataSet.Columns.Count; colCounter++)
                    {
                        // DBNull cells become empty strings through ToString; every row gets
                        // Columns.Count cells, so all rows are the same width.
                        rowCSV.addColumnContent(row[colCounter].ToString().Trim(), ColumnCSVType.NoType);
                    }

                    // rowCounter starts at 1, so with NumberHeaderRows set to 2, the first two
                    // sheet rows form the header.
                    if (importParams.IsHeader && rowCounter <= importParams.NumberHeaderRows)
                    {
                        if (HeaderRow == null) HeaderRow = rowCSV;
                        else
                        {

                            int counter = 0;
                            // Header rows are merged cell by cell without a separator, e.g. Name
                            // and first give Namefirst.
                            foreach (CellCSV c in HeaderRow.Cells)
                            {
                                string str = null;
                                try // jak nie ma takiej kolumny w analizowanym wierszu to wyjątek
                                {
                                    str = rowCSV.Cells[counter].Content;
                                }
                                catch (Exception) // przyjmij pusty string
                                {
                                    str = "";
                                }

                                HeaderRow.Cells[counter].addToContent(str);
                                counter++;
                            }
                        }
                    }
                    else
                    {
                        DataRows.Add(rowCSV);
                    }

                    rowCounter++;
                }


            }
            catch (Exception ex)
            {
                try { LoggerManager.Instance.logAppMainException(ex); }
                catch { }
                throw;
            }
            finally
            {
                if (excelConn != null) excelConn.Close();
            }
        }
    }
}
