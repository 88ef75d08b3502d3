/*
 * Exports the open inventory to an encrypted file and then clears the inventory records. execute
 * asks ExportRecordsMapper for the records and raises onNoDataToExport when there are none.
 * Otherwise it wraps them with a machine and user Id and the inventory open date, writes them as
 * encrypted XML and raises onExportSuccess with the record count. Any exception raises
 * onFailedExport and is logged instead of propagating.
 */
using System;
using System.Linq;
using Alnefen.Networking.Crypt;
using Inwentaryzator.Common;
using Inwentaryzator.DTO;
using Inwentaryzator.Data;
using Inwentaryzator.LoggerModule;

namespace Inwentaryzator.Logic.InventoryExportImportModule
{
    public class InventoryExporter
    {
        private DBManager dbManager = DBManager.Instance;

        private readonly string filename;

        public InventoryExporter(string filename)
        {
            this.filename = filename;
        }

        public event onExportSuccessHandler onExportSuccess;
        public delegate void onExportSuccessHandler(int amountExportedRecords);

        public event onNoDataToExportHandler onNoDataToExport;
        public delegate void onNoDataToExportHandler();
        public event onFailedExportHandler onFailedExport;
        public delegate void onFailedExportHandler();

        public void execute()
        {
            try
            {
                var exportRecordMapper = new ExportRecordsMapper(false);
                var records = exportRecordMapper.Execute();

                if (records.Count == 0)
                {
                    if (onNoDataToExport != null)
                        onNoDataToExport();
                }
                else
                {
                    var inventoryIdentify = new MachineUserIdGenerator();

                    // Value throws when getInventoryOpenDate returns no date; the catch then
                    // reports a failed export and nothing is written or deleted.
                    var inventoryExportContainer = new InventoryExportContainer()
                    {
                        Id = inventoryIdentify.Id,
                        InventoryOpenDate = dbManager.getInventoryOpenDate().Value,
                        Records = records
                    };

                    // Helpers.IV and Helpers.Key must match the ones InventoryImporter decrypts
                    // with, or the file cannot be read back.
                    CommonTools.WriteDataToXmlSerializedCryptoSymmetricFile(inventoryExportContainer, filename, new CryptoRijndael(Helpers.IV, Helpers.Key));

                    // Records are deleted only after the file write returns, so a failed write
                    // leaves them in place.
                    dbManager.deleteAllInventoryRecords(false);

                    if (onExportSuccess != null)
                        onExportSuccess(records.Count);
                }

            }
            catch (Exception ex)
            {
                if (onFailedExport != null)
                {
                    onFailedExport();
                }

                LoggerManager.Instance.error(LoggerChannels.WinForms, " *** EXCEPTION: " + ex.GetType().Name + " *** Message: " + ex.Message + " *** StackTrace: " + ex.StackTrace);

                // Only one level of inner exception is logged; deeper causes are lost.
                if (ex.InnerException != null)
                    LoggerManager.Instance.error(LoggerChannels.WinForms, " *** INNER EXCEPTION: " + ex.InnerException.GetType().Name + " *** Message: " + ex.InnerException.Message + " *** StackTrace: " + ex.InnerException.StackTrace);
            }
        }
    }
}
