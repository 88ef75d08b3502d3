/*
 * Fetches inventory export records from the shared database manager, passing on the onlyDiff flag
 * fixed at construction; each Execute call queries again.
 */
using System.Collections.Generic;
using Inwentaryzator.Data;
using Inwentaryzator.DTO;

namespace Inwentaryzator.Logic.InventoryExportImportModule
{
    internal class ExportRecordsMapper
    {
        private readonly bool onlyDiff;
        private readonly DBManager _dbManager = DBManager.Instance;

        public ExportRecordsMapper(bool onlyDiff = false)
        {
            this.onlyDiff = onlyDiff;
        }

        public List<InventoryExportRecord> Execute()
        {
            return _dbManager.GetInventoryExportRecords(onlyDiff);
        }
    }
}
