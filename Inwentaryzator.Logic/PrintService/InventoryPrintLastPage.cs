/*
 * Draws the closing page of the printed inventory: four fixed lines with dotted blanks for the end
 * of the count and the signatures, plus the page number and program version in the footer. It
 * follows the same call order as InventoryPrintFirstPage: initPrintSettings computes layout points
 * from paper size and margins, then printPage draws once and sets PrintFinish until
 * resetPrintParams clears it. Unlike the title page, it reads no database data and draws on
 * whatever page number it is given.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using SolmeRix.PrintService;
using Inwentaryzator.Common;
using Inwentaryzator.Data;

namespace Inwentaryzator.Logic.PrintService
{
    public  class InventoryPrintLastPage : IPrintableComponent
    {
        #region Private data

        private readonly Brush contentBrush;
        private readonly Font contentFont;
        private readonly int contentFontSize;
        private readonly Font currDateFont;
        private readonly int currDateFontSize;
        private readonly string currDateText;
        private readonly int footerTextOffsetY;
        private readonly Brush pageNrBrush;
        private readonly Font pageNrFont;
        private readonly int pageNrFontSize;
        private readonly Font titleFont;
        private readonly int titleFontSize;
        private readonly int titleOffset;
        private readonly string titleText;
        private Brush currDateBrush;
        private Point currDatePoint;
        private SizeF currDateSize;
        private Margins margins;
        private Point pageNrPoint;
        private Point pagePrintEndPoint;
        private Point pagePrintStartPoint;
        private int pageSizeHeight;
        private int pageSizeWidth;
        private int printablePageHeight;
        private int printablePageWidth;
        private Brush titleBrush;
        private SizeF titleTextSize;
        private DBManager dbManager = DBManager.Instance;
        #endregion

        /// <summary>
        /// True once the page is drawn; printPage then returns immediately.
        /// </summary>
        public bool PrintFinish { get; set; }

        /// <summary>
        /// Builds the fonts, brushes and timestamp string; nothing depends on paper or margins yet.
        /// </summary>
        public InventoryPrintLastPage()
        {
            //stopka strony z nr strony i datą
            pageNrFontSize = 8;
            pageNrFont = new Font("Courier New", pageNrFontSize);
            pageNrBrush = new SolidBrush(Color.Black);

            currDateFontSize = 8;
            currDateFont = new Font("Courier New", currDateFontSize);
            currDateBrush = new SolidBrush(Color.Black);
            currDateText = DateTime.Now.ToLongDateString() + "  " + DateTime.Now.ToLongTimeString();

            //tytuł strony
            titleFontSize = 12;
            titleFont = new Font("Microsoft Sans Serif", titleFontSize);
            titleBrush = new SolidBrush(Color.Black);
            titleOffset = titleFontSize*3;
            titleText = "Inwentaryzacja otwarta dnia ";

            //tekst ogólny
            contentFontSize = 10;
            contentFont = new Font("Microsoft Sans Serif", contentFontSize);
            contentBrush = new SolidBrush(Color.Black);

            footerTextOffsetY = 30;
        }


        #region Implementation of IPrintableComponent

        /// <summary>
        /// Margins and paper size are in hundredths of an inch. With 100 margins on an 827-wide
        /// sheet, the page number is centred at x = 413 and placed 30 below the bottom margin.
        /// </summary>
        public void initPrintSettings(Margins margins, PaperSize paperSize)
        {
            this.margins = margins;
            pageSizeWidth = paperSize.Width;
            pageSizeHeight = paperSize.Height;
            printablePageWidth = pageSizeWidth - this.margins.Left - this.margins.Right;
            printablePageHeight = pageSizeHeight - this.margins.Top - this.margins.Bottom;
            pagePrintStartPoint = new Point(this.margins.Left, this.margins.Top);
            pagePrintEndPoint = new Point(pageSizeWidth - this.margins.Right, pageSizeHeight - this.margins.Bottom);

            pageNrPoint = new Point(pageSizeWidth/2, pagePrintEndPoint.Y + footerTextOffsetY);
        }

        /// <summary>
        /// If an earlier component has drawn on the current page, it sets HasMorePages and returns
        /// without drawing, so its text never lands on that page.
        /// </summary>
        public void printPage(PrintPageParams p)
        {
            if (PrintFinish)
                return;

            if (p.PagePrinted)
            {
                p.HasMorePages = true;
                return;
            }

            // Measuring needs the page's Graphics, so currDatePoint is only known here; the
            // version text below takes its Y.
            setMeasureText(p.GraphicsHandler);

            // The number printed is whatever the current page is, since there is no page-1 check
            // here.
            p.GraphicsHandler.DrawString(p.CurrentPageNumber.ToString(),
                                         pageNrFont,
                                         pageNrBrush,
                                         pageNrPoint);
            p.GraphicsHandler.DrawString("Inwentaryzator v. " + CommonTools.VersionEntryAssembly,
                                         pageNrFont,
                                         pageNrBrush,
                                         pagePrintStartPoint.X,
                                         currDatePoint.Y);

            // The body starts 72 units below the top margin (titleOffset 36, doubled). With a top
            // margin of 100, the four lines fall at 172, 222, 272 and 322.
            int yPos = pagePrintStartPoint.Y + titleOffset*2;

            p.GraphicsHandler.DrawString(@"Spis zakończono dn. .................... o godzinie .....................", contentFont, contentBrush,
                                         pagePrintStartPoint.X, yPos);
            yPos += 50;
            p.GraphicsHandler.DrawString(@"Spis zakończono na pozycji .......................", contentFont, contentBrush, pagePrintStartPoint.X,
                                         yPos);
            yPos += 50;
            p.GraphicsHandler.DrawString(@"Podpis osoby sporządzaj spis ...........................", contentFont, contentBrush, pagePrintStartPoint.X,
                                         yPos);
            yPos += 50;
            p.GraphicsHandler.DrawString(@"Podpis właściciela zakładu (wspólników) ...........................", contentFont, contentBrush, pagePrintStartPoint.X,
                                         yPos);

            // Claims the page and stops further output from this instance.
            p.PagePrinted = true;
            PrintFinish = true;
        }

        /// <summary>
        /// Clears PrintFinish so the same instance can print again.
        /// </summary>
        public void resetPrintParams()
        {
            PrintFinish = false;
        }

        #endregion

        /// <summary>
        /// Places the date's box flush with the printable right edge on the footer line; the title
        /// is measured too.
        /// </summary>
        private void setMeasureText(Graphics gr)
        {
            currDateSize = gr.MeasureString(currDateText, currDateFont);
            currDatePoint = new Point(pagePrintEndPoint.X - (int) currDateSize.Width,
                                      pagePrintEndPoint.Y + footerTextOffsetY);

            titleTextSize = gr.MeasureString(titleText, titleFont);
        }
    }
}
