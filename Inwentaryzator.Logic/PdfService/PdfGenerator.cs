/*
 * Writes the inventory as a PDF file with iTextSharp. The file has a title page with blank fields
 * and the record count and value totals, then a records table that breaks across pages, then a
 * closing page with signature lines. Generate loads the column settings and opens the document and
 * writer, then calls the page builders in order; they share the settings field and the writer's
 * direct content. The table is built in two places that must agree: InitInventoryTable sets the
 * widths and header cells, and PrintInventoryTablePages adds the data cells under the same
 * conditions. In difference mode the title and closing pages are skipped and the warehouse and
 * difference columns are always shown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SolmeRix.Extensions;
using Inwentaryzator.Data;
using Inwentaryzator.DTO;
using Inwentaryzator.Logic.InventoryExportImportModule;
using Inwentaryzator.Models.CustomSettings;
using iTextSharp.text;
using iTextSharp.text.pdf;
using PdfWriter = iTextSharp.text.pdf.PdfWriter;

namespace Inwentaryzator.Logic.PdfService
{
    public class PdfGenerator
    {
        /// <summary>
        /// Source of the column settings, the record count and the inventory totals.
        /// </summary>
        private readonly DBManager _dbManager = DBManager.Instance;
        private readonly string _pdfFilename;
        /// <summary>
        /// Difference mode drops the title and closing pages and forces the warehouse amount,
        /// difference and warehouse value columns. It is also passed to the data service that picks
        /// the records.
        /// </summary>
        private readonly bool _onlyDiff;
        /// <summary>
        /// Loaded at the start of each Generate call and read by every page builder, so those
        /// builders must not run before it is set.
        /// </summary>
        private CustomColumnSettings columnSettings;

        /// <summary>
        /// Only stores the arguments; nothing is read or written until Generate.
        /// </summary>
        public PdfGenerator(string pdfFilename, bool onlyDiff = false)
        {
            _pdfFilename = pdfFilename;
            _onlyDiff = onlyDiff;
        }

        public void Generate()
        {
            // Settings are reread on every call, so a change made between two calls shows in the
            // second file.
            columnSettings = _dbManager.GetCustomColumnSettings();
            // A4 with 30-point left, right and top margins and a 40-point bottom margin.
            // iTextSharp measures in points, so A4 is 595 by 842 and the table width comes to 535.
            var doc = new Document(PageSize.A4, 30f, 30f, 30f, 40f);
            // FileMode.Create overwrites any existing file with the same name.
            // Closed after the document: closing the document leaves the stream open.
            var stream = new FileStream(_pdfFilename, FileMode.Create);
            // The writer is bound to the document before Open, so everything added later goes to
            // this stream.
            var writer = PdfWriter.GetInstance(doc, stream);

            // Registered before the document is opened so it receives events from the first page
            // on.
            var pageEvent = new PdfGeneratorPageEventHelper();

            //Zdarzenia dla strony
            writer.PageEvent = pageEvent;

            //Otwieram dokument
            doc.Open();

            // Direct content draws text at absolute coordinates; the title and closing pages use
            // it, while the table goes through the document and flows across pages.
            var cb = writer.DirectContent;

            // Any exception during drawing is passed on to the caller. The document is still
            // closed in finally, so a partial file can be left behind.
            try
            {
                //Strona tytulowa
                if (!_onlyDiff)
                {
                    PrintInventoryFirstPage(doc, cb);

                    //Nastepna strona
                    doc.NewPage();
                }

                //Generowanie tabeli
                PrintInventoryTablePages(doc, cb, writer);

                // In difference mode the file holds only the table pages.
                if (!_onlyDiff)
                {
                    //Nastepna strona
                    doc.NewPage();

                    //Strona końcowa
                    PrintInventoryLastPage(doc, cb, writer);
                }
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                //Zamknij dokument
                doc.Close();
                stream.Close();
            }
        }

        /// <summary>
        /// Draws the title page as absolute text from the top down; PDF coordinates start at the
        /// bottom-left, so currY falls as lines move down. The title sits at 750, and the first
        /// field line is 70 lower at 680, followed by 645, 610, 575, 540 and 505. A double gap puts
        /// the record count at 435, the value at 400 and, with PrintValue2, the second value at
        /// 365.
        /// </summary>
        private void PrintInventoryFirstPage(Document document, PdfContentByte cb)
        {
            // The count covers all inventory records, not only the records the table prints.
            int records = _dbManager.getAllInventoryRecords().Count;
            Tuple<double, double> inventoryValue = _dbManager.getAllInventoryValue();

            // Standard Helvetica, not embedded, with the Cp1257 code page; the Polish letters in
            // the labels are encoded through it.
            var bf = BaseFont.CreateFont("Helvetica", "Cp1257", false);

            float element_margin = 35f;
            float currY = 750f;

            cb.BeginText();

            cb.SetFontAndSize(bf, 12);
            // The title is centred on the full page width at 12 points; the lines below use 10
            // points and start 70 points from the left edge.
            cb.ShowTextAligned(PdfContentByte.ALIGN_CENTER, @"Inwentaryzacja otwarta dnia ..................", document.PageSize.Width/2, currY,
                               0f);
            cb.SetFontAndSize(bf, 10);
            currY -= 70;
            cb.ShowTextAligned(PdfContentByte.ALIGN_LEFT, @"Arkusz spisu z natury towarów handlowych (materiałów) sporządzony na dzień ................", 70f, currY, 0f);
            currY -= element_margin;
            cb.ShowTextAligned(PdfContentByte.ALIGN_LEFT, @"Adres i nazwa jednostki inwentaryzowanej ..............................................................", 70f, currY, 0f);
            currY -= element_margin;
            cb.ShowTextAligned(PdfContentByte.ALIGN_LEFT, @"Imię i nazwisko osoby odpowiedzialnej materialnie .........................", 70f, currY, 0f);
            currY -= element_margin;
            cb.ShowTextAligned(PdfContentByte.ALIGN_LEFT, @"Skład komisji inwentaryzacyjnej (zespołu spisującego, imiona nazwiska, stanowiska służbowe) ...........................", 70f, currY, 0f);
            currY -= element_margin;
            cb.ShowTextAligned(PdfContentByte.ALIGN_LEFT, @"Inne osoby obecne przy spisie (imiona nazwiska, stanowiska służbowe) .............................", 70f, currY, 0f);
            currY -= element_margin;
            cb.ShowTextAligned(PdfContentByte.ALIGN_LEFT, @"Spis rozpoczęto dnia .................. o godzinie ..................", 70f, currY, 0f);

            currY -= 2 * element_margin;

            //Podsumowanie
            cb.ShowTextAligned(PdfContentByte.ALIGN_LEFT, @"Ilość pozycji inwentaryzacji:", 70f, currY, 0f);
            // Figures sit at x = 270 so they form a column to the right of their labels.
            cb.ShowTextAligned(PdfContentByte.ALIGN_LEFT, records.ToString(), 270f, currY, 0f);

            currY -= element_margin;
            cb.ShowTextAligned(PdfContentByte.ALIGN_LEFT, @"Wartość inwentaryzacji:", 70f, currY, 0f);
            cb.ShowTextAligned(PdfContentByte.ALIGN_LEFT, inventoryValue.Item1.ToStringAsCurrencyFormat() + " zł", 270f, currY, 0f);
            // This uses the print setting, not the export settings that decide the table's
            // columns.
            if (columnSettings.PrintValue2)
            {
                currY -= element_margin;
                cb.ShowTextAligned(PdfContentByte.ALIGN_LEFT, @"Wartość 2 inwentaryzacji:", 70f, currY, 0f);
                cb.ShowTextAligned(PdfContentByte.ALIGN_LEFT, inventoryValue.Item2.ToStringAsCurrencyFormat() + " zł", 270f, currY, 0f);
            }
            cb.EndText();
        }

        /// <summary>
        /// Fills the header-only table from InitInventoryTable with one row per export record, then
        /// adds the table to the document in one piece. Each row must add exactly the cells
        /// InitInventoryTable declared, in the same order and under the same conditions. A missing
        /// or extra cell would put values under the wrong headers.
        /// </summary>
        private void PrintInventoryTablePages(Document document, PdfContentByte cb, PdfWriter writer)
        {
            var table = InitInventoryTable(document, cb, writer);

            GetInventoryExportContainerService exportService
                = new GetInventoryExportContainerService();
            InventoryExportContainer exportContainer =
                exportService.GetInventoryContainerData(_onlyDiff);

            // lp starts at 1 and is both the printed ordinal and, minus one, the list index. With
            // no records the table has only its header row.
            for (int lp = 1; lp <= exportContainer.Records.Count; lp++)
            {
                InventoryExportRecord rec = exportContainer.Records[lp - 1];

                //Dodaj wiersz
                table.HorizontalAlignment = Element.ALIGN_LEFT;
                table.AddCell(GetRowCell(lp.ToString(), Element.ALIGN_RIGHT));
                table.AddCell(GetRowCell(rec.ProductCode, Element.ALIGN_LEFT));
                table.AddCell(GetRowCell(rec.ProductName, Element.ALIGN_LEFT));
                if (columnSettings.ExportWhAmount || _onlyDiff)
                {
                    table.AddCell(GetRowCell(rec.WarehauseAmount.ToString(), Element.ALIGN_RIGHT));
                    // The difference is the counted amount minus the warehouse amount: 8 counted
                    // against 10 in stock prints -2.
                    table.AddCell(GetRowCell((rec.InventoryAmount - rec.WarehauseAmount).ToString(), Element.ALIGN_RIGHT));
                }
                table.AddCell(GetRowCell(rec.InventoryAmount.ToString(), Element.ALIGN_RIGHT));
                table.AddCell(GetRowCell(rec.UnitShortName, Element.ALIGN_CENTER));
                table.AddCell(GetRowCell(rec.InventoryUnitPrice.ToStringAsCurrencyFormat(), Element.ALIGN_RIGHT));
                if (columnSettings.ExportWhAmount || _onlyDiff)
                {
                    // The warehouse value uses the inventory unit price: 10 in stock at 2.50 gives
                    // 25 before formatting.
                    table.AddCell(GetRowCell((rec.WarehauseAmount * rec.InventoryUnitPrice).ToStringAsCurrencyFormat(), Element.ALIGN_RIGHT));
                }
                table.AddCell(GetRowCell((rec.InventoryAmount * rec.InventoryUnitPrice).ToStringAsCurrencyFormat(), Element.ALIGN_RIGHT));
                if (columnSettings.ExportUnitPrice2)
                {
                    table.AddCell(GetRowCell(rec.InventoryUnitPrice2.ToStringAsCurrencyFormat(), Element.ALIGN_RIGHT));
                }
                if (columnSettings.ExportValue2)
                {
                    table.AddCell(GetRowCell((rec.InventoryAmount * rec.InventoryUnitPrice2).ToStringAsCurrencyFormat(),
                                             Element.ALIGN_RIGHT));
                }
                // Empty cell for the remarks column, which is always last.
                table.AddCell(GetRowCell(""));
                // Pads a short row with default cells so the next row starts in the first column.
                table.CompleteRow();
            }

            //Zaakceptuj wygenerowaną tablicę
            table.ElementComplete = true;
            // With the header and split settings from InitInventoryTable, the added table repeats
            // its header on each page and keeps rows whole.
            document.Add(table);
        }

        /// <summary>
        /// Draws the four closing lines at x = 70 from y = 750 down in 35-point steps: 750, 715,
        /// 680 and 645. No data is read.
        /// </summary>
        private void PrintInventoryLastPage(Document document, PdfContentByte cb, PdfWriter writer)
        {
            var bf = BaseFont.CreateFont("Helvetica", "Cp1257", false);

            float yPos = 750;

            cb.BeginText();

            cb.SetFontAndSize(bf, 10);
            cb.ShowTextAligned(PdfContentByte.ALIGN_LEFT, @"Spis zakończono dn. .................... o godzinie .....................", 70f, yPos, 0f);
            yPos -= 35;
            cb.ShowTextAligned(PdfContentByte.ALIGN_LEFT, @"Spis zakończono na pozycji .......................", 70f, yPos, 0f);
            yPos -= 35;
            cb.ShowTextAligned(PdfContentByte.ALIGN_LEFT, @"Podpis osoby sporządzaj spis ...........................", 70f, yPos, 0f);
            yPos -= 35;
            cb.ShowTextAligned(PdfContentByte.ALIGN_LEFT, @"Podpis właściciela zakładu (wspólników) ...........................", 70f, yPos, 0f);

            cb.EndText();
        }

        /// <summary>
        /// Sets the column widths and header row under the same conditions and order that
        /// PrintInventoryTablePages uses for data cells. The widths are relative: with no optional
        /// column they add up to 88, so Nazwa's 30 takes about 182 of the 535-point table. Each
        /// optional column shrinks all the others in proportion.
        /// </summary>
        private PdfPTable InitInventoryTable(Document document, PdfContentByte cb, PdfWriter writer)
        {
            List<float> colWidths = new List<float>
            {
                 5f, //Lp
                13.5f,//Kod produktu
                30f, //Nazwa
            };
            // Warehouse amount and difference sit between Nazwa and Ilość.
            if (columnSettings.ExportWhAmount || _onlyDiff)
            {
                colWidths.AddRange(new[]
                {
                     5f, //Ilość mag
                     4f, //Różnica w ilości
                });
            }
            colWidths.AddRange(new[]
            {
                     5f, //Ilość
                     4f, //JM
                     6.5f, //Cena
            });
            // Warehouse value sits just before Wartość.
            if (columnSettings.ExportWhAmount || _onlyDiff)
            {
                colWidths.AddRange(new[]
                {
                     9f, //Wartość mag
                });
            }
            colWidths.Add(9f); //Wartość
            if (columnSettings.ExportUnitPrice2)
            {
                colWidths.Add(7f); //Cena 2
            }

            if (columnSettings.ExportValue2)
            {
                colWidths.Add(10); //Wartość 2
            }
            colWidths.Add(15); //Uwagi

            //Tworzenie tablicy
            var table = new PdfPTable(colWidths.Count());
            table.SetWidths(colWidths.ToArray());
            // Full width between the document margins; LockedWidth makes this absolute width the
            // one used.
            table.TotalWidth = document.PageSize.Width - document.RightMargin - document.LeftMargin;
            table.WidthPercentage = 100;
            table.LockedWidth = true;
            table.HorizontalAlignment = Element.ALIGN_CENTER;

            //Dodawanie nagłówka do tablicy
            table.AddCell(GetHeaderCell("Lp."));
            table.AddCell(GetHeaderCell("Kod produktu"));
            table.AddCell(GetHeaderCell("Nazwa"));
            if (columnSettings.ExportWhAmount || _onlyDiff)
            {
                table.AddCell(GetHeaderCell("Stan magazynu"));
                table.AddCell(GetHeaderCell("Różnica"));
            }
            table.AddCell(GetHeaderCell("Ilość"));
            table.AddCell(GetHeaderCell("JM"));
            table.AddCell(GetHeaderCell("Cena zł"));
            if (columnSettings.ExportWhAmount || _onlyDiff)
            {
                table.AddCell(GetHeaderCell("Wartość mag."));
            }
            table.AddCell(GetHeaderCell("Wartość zł"));

            if (columnSettings.ExportUnitPrice2)
            {
                table.AddCell(GetHeaderCell("Cena 2 zł"));
            }
            if (columnSettings.ExportValue2)
            {
                table.AddCell(GetHeaderCell("Wartość 2 zł"));
            }
            table.AddCell(GetHeaderCell("Uwagi"));

            // The header has to be the table's first row, because HeaderRows = 1 repeats exactly
            // that row.
            table.CompleteRow();

            //Tworzy powtarzający się wiersz nagłówka na początku każdej
            //strony wynikowej
            table.HeaderRows = 1;


            //Ustawia żeby tablica zaczęła nową stronę dopiero, jeśli nowy wiersz nie może
            //być dodany do obecnej strony
            table.SplitLate = true;

            //Ustawia żeby wiersze nie były dzielone między strony
            table.SplitRows = false;

            table.SpacingAfter = 10f;
            return table;
        }

        private Phrase GetHeaderCellPhrase(string text)
        {
            // Header text is bold 8-point Helvetica in Cp1257, one point larger than row text.
            var font = FontFactory.GetFont("Helvetica", "Cp1257", 8f, Font.BOLD);
            var phrase = new Phrase(text, font);

            return phrase;
        }

        private PdfPCell GetHeaderCell(string text)
        {
            return new PdfPCell(GetHeaderCellPhrase(text));
        }

        private Phrase GetRowCellPhrase(string text)
        {
            // Row text is 7-point Helvetica in Cp1257, fetched anew for each cell.
            Font font = FontFactory.GetFont("Helvetica", "Cp1257", 7f, Font.NORMAL);
            var phrase = new Phrase(text, font);

            return phrase;
        }

        /// <summary>
        /// Every data cell is centred vertically. Horizontal alignment defaults to left; callers
        /// pass right for numbers and centre for the unit.
        /// </summary>
        private PdfPCell GetRowCell(string text, int horizontalAligment = Element.ALIGN_LEFT)
        {
            return new PdfPCell(GetRowCellPhrase(text))
            {
                VerticalAlignment = Element.ALIGN_MIDDLE,
                HorizontalAlignment = horizontalAligment
            };
        }
    }
}
