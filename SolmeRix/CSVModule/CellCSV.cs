/*
 * A single CSV cell whose text is returned unchanged or, for the Text column type, wrapped in
 * double quotes.
 */
using System;

namespace SolmeRix.CSVModule
{
    [Serializable]
    public class CellCSV
    {
        private string content;
        private ColumnCSVType columnCSVType;

        public CellCSV(string content)
        {
            this.content = content;
            this.columnCSVType = ColumnCSVType.NoType;
        }

        public CellCSV(string content, ColumnCSVType columnCSVType)
        {
            this.content = content;
            this.columnCSVType = columnCSVType;
        }

        public string Content
        {
            get
            {
                switch (columnCSVType)
                {
                    case ColumnCSVType.NoType:
                        return content;

                    case ColumnCSVType.Text:
                        // For example, content abc with type Text gives "abc".
                        return "\"" + content + "\"";
                    default:
                        return content;
                }
            }
        }

        internal void addToContent(string text)
        {
            if (text == null) throw new ArgumentNullException("text");
            // Appends to the raw text, so a Text cell still gets only one pair of quotes around
            // the joined value; the importers use this to merge several header lines.
            content += text;
        }
    }
}
