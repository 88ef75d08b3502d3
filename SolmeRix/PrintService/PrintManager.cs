/*
 * Singleton that turns a list of printable components into one PrintDocument. getPrintDocument
 * stores the list, resets every component and hands it the default margins and paper size. The
 * document's PrintPage handler then runs per page and passes the shared PrintPageParams to the
 * components in list order. The first component that draws on a page sets PagePrinted, and later
 * ones only ask for another page, so components follow one another page by page.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;

namespace SolmeRix.PrintService
{
    public class PrintManager
    {
        private PrintDocument printDocument;
        private PrinterSettings printerSettings;
        private PageSettings pageSettings;
        private Margins margins;
        private PaperSize paperSize;

        private PrintPageParams p;

        private List<IPrintableComponent> printableComponentList;

        /// <summary>
        /// resetParameters reads the list, so the list is assigned first. With tables A and B, page
        /// 1 draws A while B asks for more pages; page 2 skips the finished A and draws B.
        /// </summary>
        public PrintDocument getPrintDocument(List<IPrintableComponent> printableComponentList)
        {
            this.printableComponentList = printableComponentList;
            resetParameters();
            // initSettings replaces p and the page settings, so the components receive the fresh
            // 100-unit margins.
            initSettings();

            foreach (IPrintableComponent ipc in this.printableComponentList)
            {
                ipc.initPrintSettings(margins, paperSize);
            }

            return printDocument;
        }

        private PrintManager()
        {
            printDocument = new PrintDocument();
            printDocument.PrintPage += printDocument_PrintPage;
            printDocument.QueryPageSettings += printDocument_QueryPageSettings;

            initSettings();
        }

        /// <summary>
        /// Lazy singleton: the nested class's static constructor delays creating the instance until
        /// Instance is first read.
        /// </summary>
        public static PrintManager Instance
        {
            get { return InstanceCreator.instance; }
        }

        private void initSettings()
        {
            p = new PrintPageParams { CurrentPageNumber = 0, HasMorePages = false, PagePrinted = false };

            printerSettings = new PrinterSettings();
            pageSettings = new PageSettings(printerSettings);
            pageSettings.Margins = new Margins(100, 100, 100, 100);
            pageSettings.Landscape = false;
            paperSize = pageSettings.PaperSize;
            margins = pageSettings.Margins;

            printDocument.DefaultPageSettings = pageSettings;
            printDocument.PrinterSettings = printerSettings;
        }

        private void resetParameters()
        {
            p.CurrentPageNumber = 0;
            p.GraphicsHandler = null;
            p.HasMorePages = false;
            p.PagePrinted = false;

            foreach (IPrintableComponent ipc in this.printableComponentList)
            {
                ipc.resetPrintParams();
            }
        }

        private void printDocument_QueryPageSettings(object sender, QueryPageSettingsEventArgs e)
        {
        }

        private void printDocument_PrintPage(object sender, PrintPageEventArgs e)
        {
            // Clears the per-page flags and binds this page's Graphics. CurrentPageNumber is kept,
            // so it counts across pages.
            p.resetToInitValues(e.Graphics);

            foreach (IPrintableComponent ipc in printableComponentList)
            {
                ipc.initPrintSettings(e.PageSettings.Margins, e.PageSettings.PaperSize);
            }
            p.CurrentPageNumber++;

            foreach (IPrintableComponent ipc in printableComponentList)
            {
                ipc.printPage(p);
            }

            // When no component asked for more pages, the job is over. Everything is reset so the
            // same document can be printed again.
            e.HasMorePages = p.HasMorePages;
            if (!e.HasMorePages)
                resetParameters();
        }

        private class InstanceCreator
        {
            static InstanceCreator() { }

            internal static readonly PrintManager instance = new PrintManager();
        }
    }
}
