/*
 * Column heading text and width; BaseTable sums the widths to place columns, in the page's drawing
 * units.
 */
namespace SolmeRix.PrintService.Table
{
    public class HeaderCell
    {
        private string text;
        private uint width;

        public HeaderCell(string text, uint width)
        {
            this.text = text;
            this.width = width;
        }

        public string Text
        {
            get { return text; }
        }

        public uint Width
        {
            get { return width; }
        }
    }
}
