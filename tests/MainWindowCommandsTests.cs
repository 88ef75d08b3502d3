/*
 * Drives the main window's menu commands through Ui.Run, which runs each test body on the UI
 * thread of the one window all tests share. Most tests begin with Seed, which empties the
 * database, counts the same three products and opens the inventory, and then check either a
 * written file or the records left in Database.Manager. Pdf turns a saved PDF back into ASCII
 * text, so the assertions can look for product names and footer numbers in it.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Inventories.Domain.CommonParams;
using Inventories.Domain.Export;
using Inwentaryzator.Logic.PrintService;
using Inwentaryzator.Models.CustomSettings;
using Inwentaryzator.WinFormsGUI;
using Inwentaryzator.WinFormsGUI.Dialogs;
using iTextSharp.text.pdf;
using Xunit;

namespace Inwentaryzator.Tests
{
    /// <summary>
    /// The main window's menu commands on a count of three products, one of them
    /// ("123", Chleb) with a warehouse amount that differs.
    /// </summary>
    [Collection("Central server")]
    public class MainWindowCommandsTests
    {
        /// <summary>
        /// Gives each test the same starting count: an emptied database, three counted products and
        /// an open inventory. The CSV test shows that the second and fourth arguments of
        /// Database.Count land in the Ilość and Stan magazynu columns, so only Chleb, at 5 against
        /// 7, differs. The returned path in the temp folder is made unique by a new Guid and is not
        /// created here; callers write to it and delete it themselves.
        /// </summary>
        private static string Seed()
        {
            var db = Database.Empty();
            Database.Count(Database.Product("5901234123457", "Mleko"), 2, 3.5, 2);
            Database.Count(Database.Product("123", "Chleb"), 5, 2, 7);
            Database.Count(Database.Product("44", "Masło"), 1, 6.2, 1);
            db.openInventory();
            return Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".tmp");
        }

        /// <summary>
        /// The PDF's pages (their text drawing, as ASCII) and, last, its templates: the footers' totals.
        /// </summary>
        private static string[] Pdf(string file)
        {
            var pdf = new PdfReader(file);
            // Each page's raw content stream, where text is drawn by Tj operators, becomes one
            // entry, in page order.
            var pages = Enumerable.Range(1, pdf.NumberOfPages).Select(pdf.GetPageContent);
            // Templates are found by walking every object number in the cross-reference table,
            // skipping 0, and keeping the streams whose Subtype is Form. Their decoded bytes are
            // joined into one last entry, so the result has one more entry than the PDF has pages.
            var templates = Enumerable.Range(1, pdf.XrefSize - 1).Select(pdf.GetPdfObject).OfType<PrStream>()
                .Where(x => PdfName.Form.Equals(x.Get(PdfName.Subtype))).Select(PdfReader.GetStreamBytes);
            // ASCII decoding keeps only the plain letters intact, which is why the assertions
            // search for word beginnings such as "Mas" for Masło, whose ł would not decode.
            var text = pages.Concat(new[] { templates.SelectMany(x => x).ToArray() }).Select(Encoding.ASCII.GetString).ToArray();
            pdf.Close();
            return text;
        }

        [Fact]
        public void PdfOfTheCountHasCoverTableAndClosingPageAndTheDifferencesOnlyTheDifferingRows()
        {
            Ui.Run(Window =>
            {
                var file = Seed();
                // false writes the whole count: a cover page, the table page with all three rows
                // and a closing page, so the result has 3 + 1 entries.
                Window.SavePdf(file, false);
                var pdf = Pdf(file);
                Assert.Equal(3 + 1, pdf.Length);
                Assert.Contains("Inwentaryzacja otwarta dnia", pdf[0]);
                Assert.True(new[] { "Mleko", "Chleb", "Mas" }.All(pdf[1].Contains));
                Assert.Contains("Spis zako", pdf[2]);
                // Only the template lines ending in Tj are kept and joined, so the three footer
                // templates together must draw exactly the text 3, three times.
                Assert.Equal("(3)Tj(3)Tj(3)Tj", string.Concat(pdf[3].Split('\n').Where(x => x.EndsWith("Tj"))));

                // true keeps only the rows whose counted amount differs from the warehouse amount,
                // which leaves the single Chleb row and one page.
                Window.SavePdf(file, true);
                pdf = Pdf(file);
                Assert.Equal(1 + 1, pdf.Length);
                Assert.Contains("Chleb", pdf[0]);
                Assert.DoesNotContain("Mleko", pdf[0]);
                File.Delete(file);
            });
        }

        [Fact]
        public void PrintPreviewHasThePagesAndPrintingLandsAJobInThePrintQueue()
        {
            Ui.Run(Window =>
            {
                // Only the seeded database matters here; the returned path is not used.
                Seed();
                var server = Environment.GetEnvironmentVariable("CUPS_SERVER");
                Assert.True(server != null, "no printer: source stubs/printer/cups-setup.sh first");
                // CUPS_SERVER must name a file path. The printer stub's finished jobs are looked
                // for in the out folder next to it, and the number of files there before printing
                // tells a new job apart.
                var jobs = Path.Combine(Path.GetDirectoryName(server), "out");
                var before = Directory.GetFiles(jobs).Length;

                var document = PrintInventoryFacade.getPrintDocument();
                var controller = document.PrintController;
                // The document's own controller is swapped for a PreviewPrintController, so Print
                // renders the pages into memory rather than the queue. The original controller is
                // put back before the real print further down.
                var preview = new PreviewPrintController();
                document.PrintController = preview;
                document.Print();
                document.PrintController = controller;
                Assert.Equal(3, preview.GetPreviewPageInfo().Length);

                Window.Print(PrintInventoryFacade.getPrintDocument());
                // Waits up to 100 × 100 ms, about ten seconds, for a new file to appear in the out
                // folder.
                for (var i = 0; i < 100 && Directory.GetFiles(jobs).Length == before; i++)
                    Thread.Sleep(100);
                // The newest file by write time is taken as this job. The half-second pause gives
                // it time to be written before its PostScript header is checked.
                var job = Directory.GetFiles(jobs).OrderBy(File.GetLastWriteTime).Last();
                Thread.Sleep(500);
                Assert.StartsWith("%!PS", File.ReadAllText(job));
            });
        }

        [Fact]
        public void CsvHasTheHeaderAndOneNumberedRowPerRecordInTheChosenSeparatorAndCodePage()
        {
            Ui.Run(Window =>
            {
                var file = Seed();
                // SeparatorId 0 selects the semicolon and CodePageId 1 the Windows-1250 code page,
                // as the decoding and splitting below require. QuoteMarks false leaves the fields
                // bare, so the StartsWith checks can match them.
                var settings = new CsvParamSettings { SeparatorId = 0, CodePageId = 1, QuoteMarks = false };
                Assert.StartsWith("Zapisano", Window.ExportCsv(file, settings));
                // TrimEnd drops the final line break so no empty last line is counted, and both
                // CRLF and LF line ends are accepted.
                var lines = Encoding.GetEncoding(1250).GetString(File.ReadAllBytes(file)).TrimEnd().Split(new[] { "\r\n", "\n" }, StringSplitOptions.None);
                Assert.Equal("Lp.;Kod produktu;Nazwa;Ilość;Stan magazynu;JM;Cena;Wartość;Cena 2;Wartość 2", lines[0]);
                Assert.Equal(4, lines.Length);
                // Rows come out in the reverse of the order Seed counted them and are numbered
                // from 1 in the Lp. column.
                Assert.StartsWith("1;44;Masło;1;1;", lines[1]);
                Assert.StartsWith("2;123;Chleb;5;7;", lines[2]);
                Assert.StartsWith("3;5901234123457;Mleko;2;2;", lines[3]);
                // The last row carries all ten header columns, as the count of its separated
                // fields shows.
                Assert.Equal(10, lines[3].Split(';').Length);

                // A saved map of one column: the numbering column's name heads the numbers.
                Database.Manager.SaveExportColumnSettings(new List<ExportColumnsMap> { new ExportColumnsMap { PropertyName = "ProductName", DisplayName = "Nazwa" } });
                Window.ExportCsv(file, settings);
                // The map is reset to empty straight after the export and before any assertion, so
                // a failing check cannot leave the one-column map for later tests that share the
                // database.
                Database.Manager.SaveExportColumnSettings(new List<ExportColumnsMap>());
                Assert.Equal(new[] { "Lp.;Nazwa", "1;Masło" }, Encoding.GetEncoding(1250).GetString(File.ReadAllBytes(file)).Split('\n').Take(2));
                File.Delete(file);
            });
        }

        [Fact]
        public void TransferFileTakesTheCountAwayAndBringsItBackOnceOnly()
        {
            Ui.Run(Window =>
            {
                var file = Seed();
                // Exporting to the transfer file reports three positions and removes them from the
                // count.
                Assert.StartsWith("Wyeksportowano pozycji: 3.", Window.ExportTransferFile(file));
                Assert.Empty(Database.Manager.getAllInventoryRecords());

                // Two records here at the file's prices of one product: its amount goes to one of them.
                Database.Count(Database.Product("123", "Chleb"), 1, 2);
                Database.Count(Database.Product("123", "Chleb"), 1, 2);
                // The import brings in 3 positions. The file's amounts 2 + 5 + 1 plus the two
                // local amounts of 1 give 10, and Chleb's 5 joins an existing record rather than
                // making a new one, which leaves four records.
                Assert.EndsWith("Zaimportowano pozycji: 3.", Window.ImportTransferFile(file));
                Assert.Equal(10, Database.Manager.getAllInventoryRecords().Sum(x => x.Amount));
                // A second import of the same file is refused, and the record count stays at four.
                Assert.EndsWith("Ten plik został już zaimportowany.", Window.ImportTransferFile(file));
                Assert.Equal(4, Database.Manager.getAllInventoryRecords().Count);
                File.Delete(file);
            });
        }

        [Fact]
        public void ClearingAndZeroingDoWhatTheySayAndEachLeavesABackup()
        {
            Ui.Run(Window =>
            {
                Seed();
                var db = Database.Manager;
                // The archive count is read first, so that only the backups made by the three
                // commands below are counted.
                var archives = db.ArchiveInventory.GetAllArchiveInventory().Count;
                Window.ZeroPrices();
                Assert.All(db.getAllInventoryRecords(), x => Assert.Equal(0, x.UnitPrice));
                // Zeroing the prices must leave the amounts alone.
                Assert.True(db.getAllInventoryRecords().Sum(x => x.Amount) > 0);
                Window.ZeroAmounts();
                Assert.All(db.getAllInventoryRecords(), x => Assert.Equal(0, x.Amount));
                Window.ClearCount();
                Assert.Empty(db.getAllInventoryRecords());
                // The first three archives listed are taken as the ones just made. Each holds 3
                // positions, so even the backup for ClearCount was taken before the records were
                // removed.
                var made = db.ArchiveInventory.GetAllArchiveInventory().Take(3).ToList();
                Assert.Equal(archives + 3, db.ArchiveInventory.GetAllArchiveInventory().Count);
                Assert.Equal(new[] { 3, 3, 3 }, made.Select(x => x.PositionAmount));
            });
        }

        [Fact]
        public void ChangedColumnSettingsChangeTheListAndThePdf()
        {
            Ui.Run(Window =>
            {
                var file = Seed();
                // Find searches all nested controls, and Single demands that exactly one control
                // carries that name.
                var grid = (DataGridView)Window.Controls.Find("dataGridViewInventoryRecords", true).Single();
                try
                {
                    // The try block brings the default settings back even when an assertion fails,
                    // because the same window and settings serve every later test.
                    Window.SaveColumnSettings(new CustomColumnSettings { ShowWhAmount = true, ShowUnitPrice2 = true, CustomNameUnitPrice2 = "hurt", ExportWhAmount = true });
                    Assert.True(grid.Columns["colWhAmount"].Visible);
                    // The header is the fixed word Cena followed by CustomNameUnitPrice2.
                    Assert.Equal("Cena hurt", grid.Columns["colUnitPrice2"].HeaderText);
                    Assert.True(new[] { "txtBoxUnitPrice2", "txtBoxWhAmount" }.All(x => Window.Controls.Find(x, true).Single().Visible));
                    Window.SavePdf(file, false);
                    // With ExportWhAmount set, the PDF's table page gains the warehouse column,
                    // whose heading begins with Stan.
                    Assert.Contains("Stan", Pdf(file)[1]);
                }
                finally
                {
                    Window.SaveColumnSettings(new CustomColumnSettings());
                }
                Assert.False(grid.Columns["colWhAmount"].Visible);
                Window.SavePdf(file, false);
                Assert.DoesNotContain("Stan", Pdf(file)[1]);
                File.Delete(file);
            });
        }

        [Fact]
        public void LicenceRequestIsSentAndSavedAndTheNewestReleaseIsFound()
        {
            Ui.Run(Window =>
            {
                var fields = new[] { "Firma", "1234567890", "a@b.pl", "Adres 1", "CD", "Jan", "Kowalski" };
                Assert.StartsWith("Żądanie licencji nie zostało przyjęte", LicenseRequestForm.Send(fields));
                // GetTempFileName creates an empty file, so a positive length shows that Save
                // wrote into it.
                var file = Path.GetTempFileName();
                Assert.StartsWith("Żądanie licencji zapisano", LicenseRequestForm.Save(file, fields));
                Assert.True(new FileInfo(file).Length > 0);
                File.Delete(file);
                Assert.StartsWith("Dostępna jest nowa wersja programu: 1.14.0701.900", Window.CheckForUpdate());
            });
        }
    }
}
