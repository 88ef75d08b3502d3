/*
 * Builds the main window's menu and the commands behind it. Each item's handler goes through
 * SaveFile, OpenFile or Confirm to get a file name or a yes. It then hands a string-returning
 * command to Run, which catches and logs any exception and shows the outcome in a message box. The
 * public commands do the work through the database manager and the export, print, PDF and licence
 * services. Import and column settings also refresh the list through ReloadList.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Linq;
using System.Windows.Forms;
using Inventories.Domain.CommonParams;
using Inventories.Domain.Export;
using Inventories.Services.Exports;
using Inwentaryzator.Logic;
using Inwentaryzator.Logic.InventoryExportImportModule;
using Inwentaryzator.Logic.PdfService;
using Inwentaryzator.Logic.PrintService;
using Inwentaryzator.LoggerModule;
using Inwentaryzator.Models.CustomSettings;
using Inwentaryzator.OnlineLicencing;
using Inwentaryzator.WinFormsGUI.Dialogs;

namespace Inwentaryzator.WinFormsGUI
{
    /// <summary>
    /// The main window's menu: each command asks for a file or a confirmation, runs its job
    /// (the public methods below, which return the outcome) and shows the outcome.
    /// </summary>
    public partial class MainForm
    {
        private const string PdfFilter = "Plik PDF (*.pdf)|*.pdf";
        /// <summary>
        /// The transfer filter adds an all-files choice after the .inw pattern.
        /// </summary>
        private const string TransferFilter = "Plik przeniesienia inwentaryzacji (*.inw)|*.inw|Wszystkie pliki (*.*)|*.*";

        /// <summary>
        /// The CSV columns when no export column map is saved: every column the export knows (the export numbers the rows itself).
        /// </summary>
        private static readonly string[,] DefaultExportColumns =
        {
            { "ProductCode", "Kod produktu" }, { "ProductName", "Nazwa" }, { "InventoryAmount", "Ilość" },
            { "WarehauseAmount", "Stan magazynu" }, { "UnitShortName", "JM" }, { "InventoryUnitPrice", "Cena" },
            { "InventoryValue", "Wartość" }, { "InventoryUnitPrice2", "Cena 2" }, { "InventoryValue2", "Wartość 2" }
        };

        private MenuStrip menuStrip;

        private void InitializeMenu()
        {
            menuStrip = new MenuStrip();
            // Both PDF items share SavePdf and differ only in onlyDiff; the CSV item asks for its
            // settings first and for a file second.
            menuStrip.Items.Add(new ToolStripMenuItem("Plik", null,
                new ToolStripMenuItem("Zapisz do PDF...", null, (s, e) => SaveFile(PdfFilter, file => SavePdf(file, false))),
                new ToolStripMenuItem("Zapisz różnice do PDF...", null, (s, e) => SaveFile(PdfFilter, file => SavePdf(file, true))),
                new ToolStripSeparator(),
                new ToolStripMenuItem("Podgląd wydruku...", null, (s, e) => Run(PrintPreview)),
                new ToolStripMenuItem("Drukuj...", null, (s, e) => Run(PrintWithDialog)),
                new ToolStripSeparator(),
                new ToolStripMenuItem("Eksport do CSV...", null, (s, e) => ExportCsvWithDialog()),
                new ToolStripSeparator(),
                new ToolStripMenuItem("Eksport do pliku przeniesienia...", null, (s, e) => SaveFile(TransferFilter, ExportTransferFile)),
                new ToolStripMenuItem("Import z pliku przeniesienia...", null, (s, e) => OpenFile(TransferFilter, ImportTransferFile))));
            // Each of these asks Yes/No first; No or closing the box runs nothing.
            menuStrip.Items.Add(new ToolStripMenuItem("Inwentaryzacja", null,
                new ToolStripMenuItem("Wyczyść inwentaryzację...", null, (s, e) => Confirm("Usunąć wszystkie pozycje inwentaryzacji?", ClearCount)),
                new ToolStripMenuItem("Wyzeruj ilości...", null, (s, e) => Confirm("Wyzerować ilości wszystkich pozycji?", ZeroAmounts)),
                new ToolStripMenuItem("Wyzeruj ceny...", null, (s, e) => Confirm("Wyzerować ceny wszystkich pozycji?", ZeroPrices))));
            menuStrip.Items.Add(new ToolStripMenuItem("Ustawienia", null,
                new ToolStripMenuItem("Ustawienia kolumn...", null, (s, e) => EditColumnSettings())));
            // The licence form is shown modally and disposed by the using once it closes.
            menuStrip.Items.Add(new ToolStripMenuItem("Licencja", null,
                new ToolStripMenuItem("Żądanie licencji...", null, (s, e) => { using (var form = new LicenseRequestForm()) form.ShowDialog(this); }),
                new ToolStripMenuItem("Sprawdź dostępność nowej wersji", null, (s, e) => Run(CheckForUpdate))));
            // MainMenuStrip marks this strip as the form's main menu, which drives keyboard access
            // and MDI menu merging.
            MainMenuStrip = menuStrip;
            Controls.Add(menuStrip);
        }

        public string SavePdf(string fileName, bool onlyDiff)
        {
            // onlyDiff is true only from the "differences" menu item.
            new PdfGenerator(fileName, onlyDiff).Generate();
            return "Zapisano plik PDF: " + fileName;
        }

        public string Print(PrintDocument document)
        {
            // Prints with whatever settings the caller left on the document, e.g. the printer
            // picked in PrintDialog, whose name the message reports.
            document.Print();
            return "Wysłano wydruk do drukarki: " + document.PrinterSettings.PrinterName;
        }

        public string ExportCsv(string fileName, CsvParamSettings csvParamSettings)
        {
            var service = new ExportInventoryListService();
            // The exported columns come from ExportColumns; on a false result the message takes
            // the text of the service's ExportException.
            return service.ExportToCsv(fileName, csvParamSettings, ExportColumns(), false)
                ? "Zapisano plik CSV: " + fileName
                : "Nie udało się zapisać pliku CSV: " + service.ExportException.Message;
        }

        public string ExportTransferFile(string fileName)
        {
            // The handlers below set outcome; if none fires before execute returns, the empty
            // string makes Run show nothing.
            var outcome = "";
            var exporter = new InventoryExporter(fileName);
            exporter.onExportSuccess += count => outcome = "Wyeksportowano pozycji: " + count + ". Inwentaryzacja została wyczyszczona.";
            exporter.onNoDataToExport += () => outcome = "Brak pozycji do eksportu.";
            exporter.onFailedExport += () => outcome = "Eksport nie powiódł się.";
            exporter.execute();
            return outcome;
        }

        public string ImportTransferFile(string fileName)
        {
            // Messages collect in the order their events fire and are joined one per line, so a
            // demo notice and a count become two lines.
            var outcome = new List<string>();
            var importer = new InventoryImporter(fileName);
            importer.onDemoVersionMessage += message => outcome.Add(message);
            importer.onImportSuccess += count => outcome.Add("Zaimportowano pozycji: " + count + ".");
            importer.onImportExists += () => outcome.Add("Ten plik został już zaimportowany.");
            importer.onImportFailed += () => outcome.Add("Import nie powiódł się.");
            // The reload that follows runs whichever event fired, but not when execute throws,
            // since Run catches that first.
            importer.execute();
            // The import writes past the count's events: the list is loaded anew.
            ReloadList();
            return string.Join("\n", outcome);
        }

        public string ClearCount()
        {
            // The menu calls this only after Confirm; the method itself asks nothing.
            _dbManager.deleteAllInventoryRecords();
            return "Usunięto wszystkie pozycje inwentaryzacji. Kopia zapasowa jest w archiwum.";
        }

        public string ZeroAmounts()
        {
            _dbManager.clearInventoryAmountValue();
            return "Wyzerowano ilości wszystkich pozycji. Kopia zapasowa jest w archiwum.";
        }

        public string ZeroPrices()
        {
            _dbManager.clearInventoryPriceValue();
            return "Wyzerowano ceny wszystkich pozycji. Kopia zapasowa jest w archiwum.";
        }

        public string SaveColumnSettings(CustomColumnSettings settings)
        {
            // Save, reload, then push the two show flags from the same settings object to the
            // input control.
            _dbManager.SaveCustomColumnSettings(settings);
            ReloadList();
            inventoryInputUserControl.SetShowValue2(settings.ShowUnitPrice2);
            inventoryInputUserControl.SetShowWarehouseAmount(settings.ShowWhAmount);
            return "Zapisano ustawienia kolumn.";
        }

        public string CheckForUpdate()
        {
            var service = new GetReleaseAppVerInfoService(Helpers.UrlCenralDatabase, Helpers.AppVersion, "Inwentaryzator",
                LicenseManager.Instance.GetOsVerInformation(), LicenseManager.Instance.GetRealMachineId());
            // Order matters: a found update wins; otherwise a null UpdateInfo is read as no
            // connection and a non-null one as up to date.
            if (service.CheckForUpdate())
                return "Dostępna jest nowa wersja programu: " + service.UpdateInfo.AppVer + " (obecna: " + Helpers.AppVersion + ").";
            return service.UpdateInfo == null
                ? "Nie udało się połączyć z serwerem."
                : "Masz najnowszą wersję programu (" + Helpers.AppVersion + ").";
        }

        private IList<ExportColumnsMap> ExportColumns()
        {
            // A saved map is used whenever it has any entry.
            var saved = _dbManager.GetExportColumnSettings();
            if (saved.Any())
                return saved;
            // Ids follow row order: row 2 gives Id 2, property InventoryAmount, header Ilość; all
            // nine rows are used.
            return Enumerable.Range(0, DefaultExportColumns.GetLength(0)).Select(i => new ExportColumnsMap
            {
                Id = i,
                PropertyName = DefaultExportColumns[i, 0],
                DisplayName = DefaultExportColumns[i, 1]
            }).ToList();
        }

        private void ReloadList()
        {
            // ClearAllData runs before StateViewOnInit: the control is emptied and then brought to
            // its initial state.
            inventoryRecordsUserControl.ClearAllData();
            inventoryRecordsUserControl.StateViewOnInit();
        }

        private string PrintPreview()
        {
            // Returns null after the preview closes, so Run shows no message.
            using (var dialog = new PrintPreviewDialog { Document = PrintDocumentToShow(), Width = 900, Height = 700 })
                dialog.ShowDialog(this);
            return null;
        }

        private string PrintWithDialog()
        {
            var document = PrintDocumentToShow();
            // Cancel yields null and nothing prints; OK prints with the printer chosen in the
            // dialog.
            using (var dialog = new PrintDialog { Document = document })
                return dialog.ShowDialog(this) == DialogResult.OK ? Print(document) : null;
        }

        /// <summary>
        /// The (one) print document with a plain controller: under Mono the print dialog and the preview
        /// leave theirs on it, and a later preview would draw into the printer's or an old preview's.
        /// </summary>
        private static PrintDocument PrintDocumentToShow()
        {
            var document = PrintInventoryFacade.getPrintDocument();
            document.PrintController = new StandardPrintController();
            return document;
        }

        private void ExportCsvWithDialog()
        {
            using (var form = new CsvExportForm())
            {
                // The save dialog and export run inside the using, so form.Settings is read before
                // the form is disposed; cancelling either dialog exports nothing.
                if (form.ShowDialog(this) == DialogResult.OK)
                    SaveFile("Plik CSV (*.csv)|*.csv", file => ExportCsv(file, form.Settings));
            }
        }

        private void EditColumnSettings()
        {
            // The grid edits this object in place, and it is saved only after OK.
            var settings = _dbManager.GetCustomColumnSettings();
            using (var form = new PropertyGridForm("Ustawienia kolumn", settings))
            {
                if (form.ShowDialog(this) == DialogResult.OK)
                    Run(() => SaveColumnSettings(settings));
            }
        }

        private void SaveFile(string filter, Func<string, string> command)
        {
            using (var dialog = new SaveFileDialog { Filter = filter })
            {
                // The command runs inside the using, while dialog.FileName is still set.
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    Run(() => command(dialog.FileName));
            }
        }

        private void OpenFile(string filter, Func<string, string> command)
        {
            using (var dialog = new OpenFileDialog { Filter = filter })
            {
                // Same pattern as SaveFile: a cancelled dialog runs nothing.
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    Run(() => command(dialog.FileName));
            }
        }

        private void Confirm(string question, Func<string> command)
        {
            // Only Yes runs the command; the question box has a fixed caption.
            if (MessageBox.Show(this, question, "Inwentaryzator", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                Run(command);
        }

        /// <summary>
        /// Runs a command and shows its outcome (none when it has nothing to tell), or the error that stopped it.
        /// </summary>
        private void Run(Func<string> command)
        {
            string outcome;
            try
            {
                // Any exception is logged and shown as "Błąd: " plus its message instead of
                // escaping the menu handler.
                outcome = command();
            }
            catch (Exception ex)
            {
                LoggerManager.Instance.logAppMainException(ex);
                outcome = "Błąd: " + ex.Message;
            }
            // A null or empty outcome, as from a preview or a cancelled print, shows nothing.
            if (!string.IsNullOrEmpty(outcome))
                MessageBox.Show(this, outcome, "Inwentaryzator");
        }
    }
}
