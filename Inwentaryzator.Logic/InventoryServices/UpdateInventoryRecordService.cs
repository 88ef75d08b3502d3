/*
 * Writes edited inventory record values back to the database. The stored record is loaded by the
 * container's id, and its amount, both unit prices and warehouse amount are overwritten. It is
 * then saved, and the database manager is asked to unify double records for that same entity.
 */
using Inwentaryzator.Common.ViewDataContainers;
using Inwentaryzator.Data;

namespace Inwentaryzator.Logic.InventoryServices
{
    public class UpdateInventoryRecordService
    {
        private readonly InventoryRecordVdc inventoryRecordVdc;
        private readonly DBManager dbManager = DBManager.Instance;

        public UpdateInventoryRecordService(InventoryRecordVdc inventoryRecordVdc)
        {
            this.inventoryRecordVdc = inventoryRecordVdc;
        }

        public void Execute()
        {
            Inventories.DataAccess.Entities.InventoryRecord ir = dbManager.getInventoryRecordById(inventoryRecordVdc.InventoryRecordId);
            ir.Amount = inventoryRecordVdc.Amount;
            ir.UnitPrice = inventoryRecordVdc.UnitPrice;
            ir.UnitPrice2 = inventoryRecordVdc.UnitPrice2;
            ir.WarehauseAmount = inventoryRecordVdc.WarehauseAmount;
            dbManager.addOrUpdateInventoryRecord(ir);
            dbManager.unifyDoubleInventoryRecords(ir);
        }
    }
}
