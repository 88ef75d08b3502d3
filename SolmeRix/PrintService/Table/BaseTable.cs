/*
 * Base for printable tables that subclasses fill with columns and rows and style through protected
 * fields. printPage draws on one page the optional title, the column headers, the optional page
 * number, date and left footer text, then as many rows as fit, each with a horizontal line above
 * it. currentTableRow carries the position across pages: at the bottom limit the method sets
 * HasMorePages and returns, and the next call resumes at that row. PagePrinted makes the table
 * wait when another component already drew on the page, and PrintFinish stops it once every row is
 * out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Drawing.Printing;

namespace SolmeRix.PrintService.Table
{
    public abstract class BaseTable : IPrintableComponent
    {
        private Margins margins;
        private int pageSizeWidth;
        private int pageSizeHeight;

        private int printablePageWidth;
        private int printablePageHeight;

        private Point pagePrintStartPoint;
        private Point pagePrintEndPoint;

        /// <summary>
        /// Index of the next row to print. It persists between pages and is set back to 0 only by
        /// resetPrintParams.
        /// </summary>
        private int currentTableRow;

        private List<HeaderCell> headerCells = new List<HeaderCell>();
        private List<Row> rows = new List<Row>();

        protected int pageNrFontSize;
        protected Font pageNrFont;
        protected Brush pageNrBrush;

        protected string currDateText = "";
        protected int currDateFontSize;
        protected Font currDateFont;
        protected Brush currDateBrush;
        private SizeF currDateSize;
        private Point currDatePoint;

        protected string titleText = "";
        protected int titleFontSize;
        protected Font titleFont;
        protected Brush titleBrush;
        protected int titleOffset;
        private SizeF titleTextSize;

        protected int tableHeaderFontSize;
        protected Font tableHeaderFont;
        protected Brush tableHeaderBrush;
        protected int tableHeaderOffset;

        protected Pen tableLinePen;

        protected int tableRowFontSize;
        protected Font tableRowFont;
        protected Brush tableRowBrush;

        private int upLineOffset;
        protected int spaceAfterLastRow;

        protected Point pageNrPoint;

        protected string footerLeftText = "";
        protected int footerTextOffsetY;

        protected abstract void init();

        protected abstract void initHeaderCells();

        protected abstract void addRows();

        /// <summary>
        /// Subclasses set fonts, brushes, offsets and flags in init, then columns, then rows. These
        /// abstract calls run inside the base constructor, before the subclass constructor body.
        /// </summary>
        public BaseTable()
        {
            init();
            initHeaderCells();
            addRows();
        }

        private void checkTableIntegrity()
        {
            int numbOfHeaderCells = headerCells.Count;
            foreach (Row r in rows)
            {
                if (numbOfHeaderCells != r.Cells.Count)
                {
                    throw new Exception("PrintableTableIntegrityError");
                }
            }
        }

        protected void addHeaderCell(HeaderCell headerCell)
        {
            headerCells.Add(headerCell);
        }

        protected void addRow(Row row)
        {
            rows.Add(row);
        }

        protected bool IsTitle { get; set; }

        protected bool IsPageNumber { get; set; }

        protected bool IsCurrentDate { get; set; }

        public bool IsFooterLeftText { get; set; }
        
        public void initPrintSettings(Margins margins, PaperSize paperSize)
        {
            // The margins argument is replaced by fixed margins of 50 left and right and 100 top
            // and bottom. For example, paper 850 by 1100 gives a print area from (50, 100) to
            // (800, 1000).
            this.margins = new Margins(50,50,100,100);
            pageSizeWidth = paperSize.Width;
            pageSizeHeight = paperSize.Height;

            printablePageWidth = pageSizeWidth - this.margins.Left - this.margins.Right;
            printablePageHeight = pageSizeHeight - this.margins.Top - this.margins.Bottom;

            pagePrintStartPoint = new Point(this.margins.Left, this.margins.Top);
            pagePrintEndPoint = new Point(pageSizeWidth - this.margins.Right, pageSizeHeight - this.margins.Bottom);

            // The page number starts at the paper's horizontal middle, e.g. x 425 on 850-wide
            // paper, and sits footerTextOffsetY below the print area's bottom.
            pageNrPoint = new Point((int)(pageSizeWidth / 2f), pagePrintEndPoint.Y + footerTextOffsetY);
        }

        public void printPage(PrintPageParams p)
        {
            // A table that finished on an earlier page draws nothing.
            if (PrintFinish)
                return;

            // Another component already used this page, so this table asks for a further page and
            // waits.
            if (p.PagePrinted)
            {
                p.HasMorePages = true;
                return;
            }

            // Gap above each row's text: a quarter of the row font size, truncated, so a size of
            // 10 gives 2.
            upLineOffset = (int)(tableRowFont.Size / 4);
            // Text sizes depend on this page's Graphics, so they are measured again on every page.
            setMeasureText(p.GraphicsHandler);

            if (IsTitle)
            {
                // The title is centred on the paper width; width 850 and a 200-wide title start at
                // x 325.
                PointF titleUpperLeftPoint = new PointF(pageSizeWidth / 2f - titleTextSize.Width / 2, pagePrintStartPoint.Y);
                p.GraphicsHandler.DrawString(titleText, titleFont, titleBrush, titleUpperLeftPoint);
            }

            // Headers repeat on every page. Each starts at the sum of the previous widths, so
            // widths 100 and 200 put the second header at the left edge plus 100.
            uint currHeaderCellXPosition = 0;
            foreach (var headerCell in headerCells)
            {
                printHeaderCell(headerCell, currHeaderCellXPosition, p.GraphicsHandler);
                currHeaderCellXPosition += headerCell.Width;
            }
            if (IsPageNumber)
                p.GraphicsHandler.DrawString(p.CurrentPageNumber.ToString(), pageNrFont, pageNrBrush, pageNrPoint);

            if (IsCurrentDate)
                p.GraphicsHandler.DrawString(currDateText, currDateFont, currDateBrush, currDatePoint);

            // Uses the page-number font and brush, on the date's line at the left edge.
            if (IsFooterLeftText)
                p.GraphicsHandler.DrawString(footerLeftText, pageNrFont, pageNrBrush, pagePrintStartPoint.X, currDatePoint.Y);

            int currentTableRowOnPage = 0;
            // Rows begin below the top edge plus the title and header offsets.
            int currYPrintPos = pagePrintStartPoint.Y + titleOffset + tableHeaderOffset;
            for (int currentRow = currentTableRow; currentRow < rows.Count; currentRow++)
            {
                // A row starts only if its top lies above the bottom minus spaceAfterLastRow and
                // the page-number font size. With bottom 1000, space 20 and size 10, rows start
                // above 970; only the starting y is checked.
                if (currYPrintPos < pagePrintEndPoint.Y - spaceAfterLastRow - pageNrFontSize)
                {
                    p.GraphicsHandler.DrawLine(tableLinePen, pagePrintStartPoint.X, currYPrintPos, pagePrintEndPoint.X, currYPrintPos);
                    currYPrintPos = printRow(currentTableRowOnPage, currYPrintPos, rows[currentRow], p.GraphicsHandler);
                    currentTableRowOnPage++;
                    currentTableRow++;
                }
                else
                {
                    // The bottom line is drawn before the break. currentTableRow already points at
                    // the first row for the next page.
                    p.GraphicsHandler.DrawLine(tableLinePen, pagePrintStartPoint.X, currYPrintPos, pagePrintEndPoint.X, currYPrintPos);
                    if (currentTableRow < rows.Count)
                    {
                        p.HasMorePages = true;
                        p.PagePrinted = true;
                        return;
                    }
                    else
                    {
                        p.PagePrinted = true;
                        return;
                    }
                }
            }
            // All remaining rows fit, so the table is closed and marked as finished.
            p.GraphicsHandler.DrawLine(tableLinePen, pagePrintStartPoint.X, currYPrintPos, pagePrintEndPoint.X, currYPrintPos);
            p.PagePrinted = true;
            PrintFinish = true;
        }

        /// <summary>
        /// PrintManager calls this before and after a job, so the table restarts at row 0.
        /// </summary>
        public void resetPrintParams()
        {
            currentTableRow = 0;
            PrintFinish = false;
        }

        public bool PrintFinish { get; set; }

        private void setMeasureText(Graphics gr)
        {
            currDateSize = gr.MeasureString(currDateText, currDateFont);
            // The date is right-aligned to the print area's edge; edge 800 and 120-wide text give
            // x 680.
            currDatePoint = new Point(pagePrintEndPoint.X - (int)currDateSize.Width, pagePrintEndPoint.Y + footerTextOffsetY);

            titleTextSize = gr.MeasureString(titleText, titleFont);
        }

        private void printHeaderCell(HeaderCell headerCell, uint currHeaderCellXPosition, Graphics gr)
        {
            // Headers sit at the top edge plus titleOffset, the same for every page.
            gr.DrawString(headerCell.Text, tableHeaderFont,
                tableHeaderBrush,
                new PointF(pagePrintStartPoint.X + currHeaderCellXPosition, pagePrintStartPoint.Y + titleOffset));
        }

        /// <summary>
        /// Returns the y below the row, which is the tallest cell's height plus the offset.
        /// Image-only cells draw nothing and add no height; image-text cells are at least their
        /// 16-pixel icon high.
        /// </summary>
        private int printRow(int currentTableRowOnPage, int currYPrintPos, Row currentRow, Graphics gr)
        {
            float maxHeight = 0;

            SolidBrush lightYellowBrush = new SolidBrush(Color.LightYellow);

            currYPrintPos += upLineOffset;
            int currentCellIndex = 0;
            SizeF textSize;
            uint currentHeaderWidth;
            uint currHeaderCellXPosition = 0;

            foreach (Cell c in currentRow.Cells)
            {
                // Cells beyond the header count are ignored; a row with fewer cells leaves its
                // later columns blank.
                if (currentCellIndex >= headerCells.Count)
                    break;
                switch (c.CellType)
                {
                    case CellType.Text:

                        currentHeaderWidth = headerCells[currentCellIndex].Width;
                        // Measured with a layout width of the column plus 7 so long text wraps. A
                        // 100-wide column wraps at 107, and the height grows with each line.
                        textSize = gr.MeasureString(c.Text, tableRowFont, (int)currentHeaderWidth + 7);
                        maxHeight = Math.Max(textSize.Height, maxHeight);

                        // The rectangle has the measured size, so DrawString wraps the text the
                        // same way.
                        RectangleF printRowCellRectangle = new RectangleF(new PointF(pagePrintStartPoint.X + currHeaderCellXPosition, currYPrintPos), textSize);
                        gr.DrawString(c.Text, tableRowFont,
                            tableRowBrush,
                            printRowCellRectangle);

                        break;
                    case CellType.ImageText:
                        // Image cells start at the column's x offset, like Text cells.
                        // The icon is drawn 16 by 16 and the text starts three font sizes further
                        // on.
                        PointF[] lp = { new PointF(pagePrintStartPoint.X + currHeaderCellXPosition, currYPrintPos),
                                  new PointF(pagePrintStartPoint.X + currHeaderCellXPosition + 16, currYPrintPos),
                                  new PointF(pagePrintStartPoint.X + currHeaderCellXPosition, currYPrintPos + 16)
                                };
                        // DrawImage maps the whole source image onto the upper-left, upper-right
                        // and lower-left points, here a 16 by 16 square. A null image is skipped
                        // and the text still prints.
                        if (c.Image != null)
                            gr.DrawImage(c.Image, lp, new Rectangle(0, 0, c.Image.Width, c.Image.Height), GraphicsUnit.Pixel);
                        gr.DrawString(c.Text, tableRowFont, tableRowBrush, new PointF(pagePrintStartPoint.X + currHeaderCellXPosition + (tableRowFontSize * 3), currYPrintPos));
                        maxHeight = Math.Max(Math.Max(gr.MeasureString(c.Text, tableRowFont).Height, 16), maxHeight);
                        break;
                    case CellType.TextImage:
                        SizeF size = gr.MeasureString(c.Text, tableRowFont);
                        // TextImage puts the 16 by 16 icon right after the text's measured width.
                        PointF[] lp_ = { new PointF(pagePrintStartPoint.X + currHeaderCellXPosition + size.Width, currYPrintPos),
                                  new PointF(pagePrintStartPoint.X + currHeaderCellXPosition + 16 + size.Width, currYPrintPos),
                                  new PointF(pagePrintStartPoint.X  + currHeaderCellXPosition + size.Width, currYPrintPos + 16)
                                };
                        if (c.Image != null)
                            gr.DrawImage(c.Image, lp_, new Rectangle(0, 0, c.Image.Width, c.Image.Height), GraphicsUnit.Pixel);
                        gr.DrawString(c.Text, tableRowFont, tableRowBrush, new PointF(pagePrintStartPoint.X + currHeaderCellXPosition, currYPrintPos));
                        maxHeight = Math.Max(Math.Max(size.Height, 16), maxHeight);
                        break;
                }
                // Advances by the column width for every cell type, image-only cells included.
                currHeaderCellXPosition += headerCells[currentCellIndex].Width;
                currentCellIndex++;
            }

            lightYellowBrush.Dispose();
            // The returned y adds upLineOffset and the tallest cell, e.g. y 300, offset 2 and
            // tallest 18 give 320.
            currYPrintPos += (int)maxHeight;
            return currYPrintPos;
        }
    }
}
