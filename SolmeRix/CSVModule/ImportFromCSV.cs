/*
 * Reads a delimited text file line by line into RowCSV objects, using the encoding named in the
 * parameters, and splits either plainly or with double-quoted fields respected. When IsHeader is
 * set, the first NumberHeaderRows lines fold into one HeaderRow; all later lines go to DataRows.
 * importData clears earlier results, so it can be repeated, and GetColumnCount and IsIntegrity
 * reflect its last run.
 */
using SolmeRix.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.IO;

namespace SolmeRix.CSVModule
{
    public class ImportFromCSV
    {
        private ImportFromCSVParams importParams;

        public ImportFromCSV(ImportFromCSVParams importParams)
        {
            if (importParams == null) throw new ArgumentNullException("importParams");
            if (string.IsNullOrEmpty(importParams.Pathname)) throw new ArgumentNullException("importParams.Pathname");
            if (importParams.IsHeader && importParams.NumberHeaderRows <= 0) throw new ArgumentException("importParams.NumberHeaderRows <= 0");

            this.importParams = importParams;
            this.DataRows = new List<RowCSV>();
            this.HeaderRow = null;
        }

        public void importData()
        {
            DataRows.Clear();
            HeaderRow = null;

            // Encoding.GetEncoding throws for a name it does not recognise.
            Encoding encodeObj = Encoding.GetEncoding(importParams.CharEncode.getRealName());

            using (StreamReader reader = new StreamReader(importParams.Pathname, encodeObj))
            {
                int lineCounter = 1;
                while (reader.EndOfStream == false)
                {
                    string[] parts;
                    string str;
                    RowCSV row = new RowCSV();

                    if (importParams.IsQuotationMarks)
                    {
                        // The lookahead lets a delimiter split only when an even number of quotes
                        // follows it to the end of the line, meaning it lies outside quotes; with
                        // ';', the line a;"b;c";d gives a, "b;c" and d.
                        parts = Regex.Split(reader.ReadLine(), Regex.Escape(importParams.Delimiter.getChar().ToString()) + "(?=(?:[^\"]*\"[^\"]*\")*(?![^\"]*\"))");
                        foreach (var s in parts)
                        {

                            string content = s;

                            // Strips one pair of surrounding quotes only when the field starts and
                            // ends with a quote and is longer than one character, so "b;c" becomes
                            // b;c and "" becomes empty; trimming happens afterwards, so a field
                            // with spaces before its opening quote keeps its quotes.
                            if (string.IsNullOrEmpty(content) == false && content.IndexOf('"') == 0 && content.LastIndexOf('"') == content.Length - 1 && content.LastIndexOf('"') != 0)
                            {
                                content = content.Remove(0, 1);
                                content = content.Remove(content.Length - 1, 1);
                            }
                            row.addColumnContent(content.Trim(), ColumnCSVType.NoType);
                        }
                    }
                    else
                    {
                        // An empty line still yields one empty cell, both here and in the regex
                        // branch.
                        parts = reader.ReadLine().Split(importParams.Delimiter.getChar());
                        foreach (string s in parts)
                        {
                            row.addColumnContent(s.Trim(), ColumnCSVType.NoType);
                        }
                    }

                    if (importParams.IsHeader && lineCounter <= importParams.NumberHeaderRows)
                    {
                        if (HeaderRow == null) HeaderRow = row;
                        else
                        {
                            int counter = 0;
                            // Iterates over the header's cells, so cells beyond the header's width
                            // in later header lines are dropped; text is joined without a
                            // separator, e.g. Name then first gives Namefirst.
                            foreach (CellCSV c in HeaderRow.Cells)
                            {
                                str = null;
                                try // jak nie ma takiej kolumny w analizowanym wierszu to wyjątek
                                {
                                    str = row.Cells[counter].Content;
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
                        DataRows.Add(row);
                    }

                    lineCounter++;
                }
            }
        }

        public List<RowCSV> DataRows { get; set; }

        public RowCSV HeaderRow { get; set; }

        public int GetColumnCount
        {
            get
            {
                if (HeaderRow != null) return HeaderRow.Cells.Count;
                if (DataRows.Count > 0) return DataRows[0].Cells.Count;
                return 0; // tylko wtedy gdy import jeszcze nie został wykonany
            }
        }

        public bool IsIntegrity
        {
            get
            {
                foreach (RowCSV r in DataRows)
                {
                    // Rows with more cells than GetColumnCount still pass, and with no data rows
                    // the result is true.
                    if (r.Cells.Count < GetColumnCount) return false;
                }

                return true;
            }
        }
    }
}
