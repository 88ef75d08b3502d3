/*
 * Per-page state shared by PrintManager and its components; resetToInitValues clears the flags
 * each page but keeps CurrentPageNumber counting.
 */
using System.Drawing;

namespace SolmeRix.PrintService
{
    public class PrintPageParams
    {
        public bool PagePrinted { get; set; }

        public bool HasMorePages { get; set; }

        public int CurrentPageNumber { get; set; }

        public Graphics GraphicsHandler { get; set; }

        public void resetToInitValues(Graphics gr)
        {
            GraphicsHandler = gr;
            HasMorePages = false;
            PagePrinted = false;
        }
    }
}
