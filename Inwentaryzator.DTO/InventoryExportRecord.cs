/*
 * Carries the same product code, name, amount, two unit prices, unit names and warehouse amount as
 * ExportInventoryRecord, but has no Id and no derived totals, so every value it holds is one that
 * was set directly.
 */
namespace Inwentaryzator.DTO
{
    public class InventoryExportRecord
    {
        public string ProductCode
        {
            get;
            set;
        }

        public string ProductName
        {
            get;
            set;
        }

        public double InventoryAmount
        {
            get;
            set;
        }

        public double InventoryUnitPrice
        {
            get;
            set;
        }

        public double InventoryUnitPrice2
        {
            get;
            set;
        }

        public string UnitShortName
        {
            get;
            set;
        }

        public string UnitName
        {
            get;
            set;
        }

        public double WarehauseAmount
        {
            get;
            set;
        }
    }
}
