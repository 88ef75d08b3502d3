/*
 * Writes rows either to a new file or to one string, joining cells with a delimiter that defaults
 * to tab.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace SolmeRix.CSVModule
{
    public class ExportToCSV
    {
        private string delimiter = "\t";

        public void saveToNewFile(List<RowCSV> rows, string csvFilename, string delimiter = null)
        {
            // A non-empty delimiter replaces the instance field for good, so later convertToString
            // calls on the same object use it too.
            if (delimiter != null && string.IsNullOrEmpty(delimiter) == false) this.delimiter = delimiter;

            if (csvFilename == null || string.IsNullOrEmpty(csvFilename)) throw new ArgumentNullException("csvFilename");

            // append is false, so an existing file is overwritten.
            using (StreamWriter fileWriter = new StreamWriter(csvFilename, false))
            {
                foreach (RowCSV r in rows)
                {
                    fileWriter.WriteLine(r.getLine(this.delimiter));
                }
            }
        }

        public string convertToString(List<RowCSV> rows)
        {
            string ret = "";

            // Every row, the last one included, ends with Environment.NewLine.
            rows.ForEach(x => ret += x.getLine(this.delimiter) + Environment.NewLine);

            return ret;
        }
    }
}
