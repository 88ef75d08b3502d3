/*
 * An ordered list of CellCSV cells that can be rendered as one delimited line.
 */
using System;
using System.Collections.Generic;

namespace SolmeRix.CSVModule
{
    [Serializable]
    public class RowCSV
    {
        public List<CellCSV> Cells { get; set; }

        public RowCSV()
        {
            this.Cells = new List<CellCSV>();
        }

        public void addColumnContent(string content, ColumnCSVType columnCSVType = ColumnCSVType.NoType)
        {
            // A null content is stored as an empty cell.
            if (content == null) content = "";
            CellCSV column = new CellCSV(content, columnCSVType);
            this.Cells.Add(column);
        }

        internal string getLine(string delimiter)
        {
            string line = "";

            for (int i = 0; i < Cells.Count; i++)
            {
                line += Cells[i].Content;
                // The delimiter goes only between cells: cells a and b with ";" give a;b, and a
                // row with no cells gives an empty string.
                if (i < Cells.Count - 1) line += delimiter;
            }

            return line;
        }
    }
}
