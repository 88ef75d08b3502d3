/*
 * Builds an inventory export package. The records come from ExportRecordsMapper with the same
 * onlyDiff flag, and the identifier comes from a new MachineUserIdGenerator. The inventory open
 * date is added only when the database manager has one stored.
 */
using System.Collections.Generic;
using Inwentaryzator.Common;
using Inwentaryzator.Data;
using Inwentaryzator.DTO;

namespace Inwentaryzator.Logic.InventoryExportImportModule
{
    public class GetInventoryExportContainerService
    {
        private readonly DBManager _dbManager = DBManager.Instance;
        public InventoryExportContainer GetInventoryContainerData(bool onlyDiff = false)
        {
            ExportRecordsMapper m = new ExportRecordsMapper(onlyDiff);
            List<InventoryExportRecord> ierList = m.Execute();

            InventoryExportContainer container = new InventoryExportContainer
            {
                Id = new MachineUserIdGenerator().Id,
                Records = ierList
            };
            // With no stored open date the container keeps the property's default. The date is
            // read twice: once to test it and once to copy it.
            if (_dbManager.getInventoryOpenDate().HasValue)
                container.InventoryOpenDate = _dbManager.getInventoryOpenDate().Value;

            return container;
        }
    }
}
