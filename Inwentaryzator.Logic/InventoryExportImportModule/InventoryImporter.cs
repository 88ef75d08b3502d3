/*
 * Imports an encrypted inventory file of the kind InventoryExporter writes. execute decrypts the
 * container and, in the demo version, trims its records to the remaining free slots before handing
 * it to ImportRecordsMapper. A false result raises onImportExists, while a true one logs the
 * elapsed time and raises onImportSuccess. Every exception, including a failed read or decryption,
 * raises onImportFailed and is logged rather than propagated.
 */
using System;
using System.Linq;
using Inwentaryzator.Common;
using Inwentaryzator.DTO;
using Inwentaryzator.Data;
using Inwentaryzator.LoggerModule;
using Inwentaryzator.OnlineLicencing;


namespace Inwentaryzator.Logic.InventoryExportImportModule
{
    public class InventoryImporter
    {
        private readonly DBManager dbManager = DBManager.Instance;
        private readonly LoggerManager logger = LoggerManager.Instance;

        private readonly string filename;

        public InventoryImporter(string filename)
        {
            this.filename = filename;
        }

        public event onImportSuccessHandler onImportSuccess;
        public delegate void onImportSuccessHandler(int amountRecordsImported);

        public event onImportFailedHandler onImportFailed;
        public delegate void onImportFailedHandler();

        public event onImportExistsHandler onImportExists;
        public delegate void onImportExistsHandler();

        public event onDemoVersionMessageHandler onDemoVersionMessage;
        public delegate void onDemoVersionMessageHandler(string message);

        public void execute()
        {
            var timer = System.Diagnostics.Stopwatch.StartNew();
            try
            {
                var records = CommonTools.ReadXmlSerializedCryptoSymmetricDataFromFile<InventoryExportContainer>(filename, Helpers.IV, Helpers.Key);

                // The stopwatch restarts after the file is read, so the logged time excludes
                // reading and decryption.
                timer.Reset();
                timer.Start();

                if (DemoLimitManager.Instance.IsDemoVersionAndFreeActionsActive)
                {
                    var iventoryRecords = dbManager.getAllInventoryRecords();
                    // Free slots are the demo limit minus the number of inventory records already
                    // stored, so earlier imports and entries count against the same limit.
                    int freeslots = DemoLimitManager.Instance.FreeActionsLimitGetter - iventoryRecords.Count;

                    if (freeslots <= 0)
                    {
                        if (onDemoVersionMessage != null)
                            onDemoVersionMessage("Uwaga! Brak możliwości wykonania importu w wersji DEMO!\n Ilość testowych pozycji inwentaryzowanych osiągnęła limit. (50)");
                        // Returns without raising any other event; only the demo message tells the
                        // caller that the import was refused.
                        return;
                    }
                    else
                    {
                        if (onDemoVersionMessage != null)
                            onDemoVersionMessage("Uwaga! Import w wersji DEMO!\n Ilość możliwych pozycji do importu: " + freeslots);
                    }

                    // Example: a limit of 50 with 45 stored records gives 5 free slots, so a file
                    // of 12 records loses 7 entries starting at index 5, keeping the first 5.
                    int recordsToRemove = records.Records.Count - freeslots;
                    if (recordsToRemove > 0)
                    {
                        records.Records.RemoveRange(freeslots, recordsToRemove);
                    }
                }

                var recordsImporter = new ImportRecordsMapper(records);
                // The demo trimming has already changed the container, so only the kept records
                // reach the database.
                if (!recordsImporter.Execute())
                {
                    if (onImportExists != null)
                    {
                        onImportExists();
                    }
                }
                else
                {
                    timer.Stop();
                    logger.logTimer("Inwentaryzacja import 4", timer.ElapsedMilliseconds);

                    if (onImportSuccess != null)
                    {
                        // The count is the number of records in the container after any trimming,
                        // not the number of rows created; records merged into existing rows or
                        // skipped for an unknown product are counted too.
                        onImportSuccess(records.Records.Count);
                    }
                }
            }
            catch (Exception ex)
            {
                if (onImportFailed != null)
                {
                    onImportFailed();
                }

                LoggerManager.Instance.error(LoggerChannels.WinForms, " *** EXCEPTION: " + ex.GetType().Name + " *** Message: " + ex.Message + " *** StackTrace: " + ex.StackTrace);

                if (ex.InnerException != null)
                    LoggerManager.Instance.error(LoggerChannels.WinForms, " *** INNER EXCEPTION: " + ex.InnerException.GetType().Name + " *** Message: " + ex.InnerException.Message + " *** StackTrace: " + ex.InnerException.StackTrace);
            }
        }
    }
}
