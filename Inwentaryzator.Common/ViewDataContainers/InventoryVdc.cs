/*
 * One count record as the input screen's price chooser returns it; ProductInventoryVDC groups
 * these by product.
 */
using System;

namespace Inwentaryzator.Common.ViewDataContainers
{
    public class InventoryVdc
    {
        public int InventoryRecordId { get; set; }
        public double Amount { get; set; }
        public double WarehauseAmount { get; set; }
        public double UnitPrice { get; set; }
        public double UnitPrice2 { get; set; }
        public string ProductName { get; set; }
        public DateTime LastUpdate { get; set; }
    }
}
