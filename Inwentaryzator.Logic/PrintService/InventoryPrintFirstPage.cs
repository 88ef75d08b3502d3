/*
 * Draws the title page of the printed inventory with System.Drawing: fixed labels with dotted
 * blanks, the record count and the inventory value, plus a page number and the program version in
 * the footer. The constructor reads the column settings, record count and totals from the database
 * and captures a timestamp string, so the figures reflect when the component was built, not when
 * printing starts. initPrintSettings turns paper size and margins into layout points and must run
 * before printPage, which uses them. printPage draws once, on page 1, and then returns at once
 * until resetPrintParams clears PrintFinish.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using SolmeRix.PrintService;
using SolmeRix.PrintService.Table;
using Inwentaryzator.Common;
using Inwentaryzator.Common.Extensions;
using Inwentaryzator.Data;
using Inwentaryzator.Models.CustomSettings;

namespace Inwentaryzator.Logic.PrintService
{
    public class InventoryPrintFirstPage : IPrintableComponent
    {
        #region Private data

        /// <summary>
        /// Item1 is printed as the inventory value, and Item2, when PrintValue2 is set, as the
        /// second value.
        /// </summary>
        private readonly Tuple<double, double> allInventoryValue;
        private readonly int amountInventoryRecords;
        private readonly Brush contentBrush;
        private readonly Font contentFont;
        private readonly int contentFontSize;
        private readonly Font currDateFont;
        private readonly int currDateFontSize;
        /// <summary>
        /// Measured in setMeasureText to compute currDatePoint, whose Y places the version text.
        /// </summary>
        private readonly string currDateText;
        private readonly int footerTextOffsetY;
        private readonly Brush pageNrBrush;
        private readonly Font pageNrFont;
        private readonly int pageNrFontSize;
        private readonly Brush titleBrush;
        private readonly Font titleFont;
        private readonly int titleFontSize;
        /// <summary>
        /// Three times the title font size, so 36; printPage starts the body at twice this below
        /// the top margin, 72 units.
        /// </summary>
        private readonly int titleOffset;
        private readonly string titleText;
        private Brush currDateBrush;
        private Point currDatePoint;
        private SizeF currDateSize;
        private CustomColumnSettings columnSettings;
        private readonly DBManager dbManager = DBManager.Instance;
        private Margins margins;
        private Point pageNrPoint;
        private Point pagePrintEndPoint;
        private Point pagePrintStartPoint;
        private int pageSizeHeight;
        private int pageSizeWidth;
        private int printablePageHeight;
        private int printablePageWidth;
        private SizeF titleTextSize;
        #endregion

        /// <summary>
        /// Set after the page is drawn so later printPage calls return immediately;
        /// resetPrintParams clears it for another run.
        /// </summary>
        public bool PrintFinish { get; set; }

        /// <summary>
        /// Fonts and brushes are created once here and kept for the component's life.
        /// </summary>
        public InventoryPrintFirstPage()
        {
            columnSettings = dbManager.GetCustomColumnSettings();

            //stopka strony z nr strony i datą
            pageNrFontSize = 8;
            pageNrFont = new Font("Courier New", pageNrFontSize);
            pageNrBrush = new SolidBrush(Color.Black);

            currDateFontSize = 8;
            currDateFont = new Font("Courier New", currDateFontSize);
            currDateBrush = new SolidBrush(Color.Black);
            // Local long date and time, fixed at construction.
            currDateText = DateTime.Now.ToLongDateString() + "  " + DateTime.Now.ToLongTimeString();

            //tytuł strony
            titleFontSize = 12;
            titleFont = new Font("Microsoft Sans Serif", titleFontSize);
            titleBrush = new SolidBrush(Color.Black);
            titleOffset = titleFontSize*3;
            titleText = "Inwentaryzacja otwarta dnia ....................";

            //tekst ogólny
            contentFontSize = 10;
            contentFont = new Font("Microsoft Sans Serif", contentFontSize);
            contentBrush = new SolidBrush(Color.Black);

            footerTextOffsetY = 30;

            //podsumowanie
            amountInventoryRecords = dbManager.getAllInventoryRecords().Count;
            allInventoryValue = dbManager.getAllInventoryValue();
        }

        #region Implementation of IPrintableComponent

        /// <summary>
        /// Paper size and margins come in hundredths of an inch. For A4 at 827 by 1169 with 100 on
        /// every side, the printable area runs from (100, 100) to (727, 1069). The page number then
        /// sits at (413, 1099): centred on the paper and 30 below the bottom margin.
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
        /// If output is finished, it does nothing. If another component has already drawn on this
        /// page, it asks for more pages through HasMorePages and returns without drawing. Otherwise
        /// it draws only when the page is page 1.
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

            // On any other page nothing is drawn and PrintFinish stays false, so this content can
            // only appear as page 1.
            if (p.CurrentPageNumber == 1)
            {
                // Text sizes need the Graphics of the page being printed, so they are measured
                // here rather than in initPrintSettings.
                setMeasureText(p.GraphicsHandler);

                // Centred on the whole paper width, not the printable area: on an 827-wide page
                // with a 300-wide title, x = 413.5 - 150 = 263.5.
                p.GraphicsHandler.DrawString(titleText,
                                             titleFont,
                                             titleBrush,
                                             new PointF(pageSizeWidth/2f - titleTextSize.Width/2f,
                                                        pagePrintStartPoint.Y));

                p.GraphicsHandler.DrawString(p.CurrentPageNumber.ToString(),
                                             pageNrFont,
                                             pageNrBrush,
                                             pageNrPoint);
                // Version text sits at the left margin on the footer line; currDatePoint.Y equals
                // pageNrPoint.Y, footerTextOffsetY below the bottom margin.
                p.GraphicsHandler.DrawString("Inwentaryzator v. " + CommonTools.VersionEntryAssembly,
                                             pageNrFont,
                                             pageNrBrush,
                                             pagePrintStartPoint.X,
                                             currDatePoint.Y);

                // With a top margin of 100, the first line lands at 172 and the next five at 222
                // through 422, 50 apart. The summary starts 100 lower at 522, with the value at
                // 572 and, if enabled, the second value at 622.
                int yPos = pagePrintStartPoint.Y + titleOffset*2;

                p.GraphicsHandler.DrawString(@"Arkusz spisu z natury towarów handlowych (materiałów) sporządzony na dzień ......................", contentFont,
                                             contentBrush, pagePrintStartPoint.X, yPos);
                yPos += 50;
                p.GraphicsHandler.DrawString(@"Adres i nazwa jednostki inwentaryzowanej ..............................................................", contentFont,
                                             contentBrush, pagePrintStartPoint.X, yPos);
                yPos += 50;
                p.GraphicsHandler.DrawString(@"Imię i nazwisko osoby odpowiedzialnej materialnie .........................", contentFont,
                                             contentBrush, pagePrintStartPoint.X, yPos);
                yPos += 50;
                p.GraphicsHandler.DrawString(@"Skład komisji inwentaryzacyjnej (zespołu spisującego, imiona nazwiska, stanowiska służbowe) ...........................", contentFont,
                                             contentBrush, pagePrintStartPoint.X, yPos);
                yPos += 50;
                p.GraphicsHandler.DrawString(@"Inne osoby obecne przy spisie (imiona nazwiska, stanowiska służbowe) .............................", contentFont,
                                             contentBrush, pagePrintStartPoint.X, yPos);
                yPos += 50;
                p.GraphicsHandler.DrawString(@"Spis rozpoczęto dnia .................. o godzinie ..................", contentFont,
                                             contentBrush, pagePrintStartPoint.X, yPos);
                yPos += 100;

                //Podsumowanie
                p.GraphicsHandler.DrawString(@"Ilość pozycji inwentaryzacji:", contentFont,
                                             contentBrush, pagePrintStartPoint.X, yPos);
                // Figures start 300 units right of the labels' left edge so they form a column.
                p.GraphicsHandler.DrawString(amountInventoryRecords.ToString(), contentFont,
                                             contentBrush, pagePrintStartPoint.X + 300, yPos);

                yPos += 50;
                p.GraphicsHandler.DrawString(@"Wartość inwentaryzacji:", contentFont,
                                             contentBrush, pagePrintStartPoint.X, yPos);
                p.GraphicsHandler.DrawString(allInventoryValue.Item1.ToStringAsCurrencyFormat() + " zł", contentFont,
                                             contentBrush, pagePrintStartPoint.X + 300, yPos);

                if (columnSettings.PrintValue2)
                {
                    yPos += 50;
                    p.GraphicsHandler.DrawString(@"Wartość 2 inwentaryzacji:", contentFont,
                                                 contentBrush, pagePrintStartPoint.X, yPos);
                    p.GraphicsHandler.DrawString(allInventoryValue.Item2.ToStringAsCurrencyFormat() + " zł", contentFont,
                                                 contentBrush, pagePrintStartPoint.X + 300, yPos);
                }

                // PagePrinted tells components that check it, such as the closing page, that this
                // page is taken; PrintFinish ends this component's output.
                p.PagePrinted = true;
                PrintFinish = true;
            }
        }

        /// <summary>
        /// Must be called before the same instance prints again, or printPage returns without
        /// drawing.
        /// </summary>
        public void resetPrintParams()
        {
            PrintFinish = false;
        }

        #endregion

        /// <summary>
        /// Places the date's box flush with the printable right edge on the footer line, and
        /// measures the title for centring.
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
