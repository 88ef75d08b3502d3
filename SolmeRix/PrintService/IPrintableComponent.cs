/*
 * Component contract driven by PrintManager: initialize from page settings, draw a page, reset;
 * PrintFinish marks completion.
 */
using System.Drawing.Printing;

namespace SolmeRix.PrintService
{
    public interface IPrintableComponent
    {
        void initPrintSettings(Margins margins, PaperSize paperSize);

        void printPage(PrintPageParams printPageParams);

        void resetPrintParams();

        bool PrintFinish { get; set; }
    }
}
