using System;

namespace Inwentaryzator.Common.ViewDataContainers
{
    /// <summary>
    /// One row of the count list. The grid and ToObjectArray take the properties in this order.
    /// </summary>
    public class InventoryRecordVdc
    {
        public int InventoryRecordId { get; set; }
        public string ProductCode { get; set; }
        public string ProductName { get; set; }
        public double Amount { get; set; }
        public double WarehauseAmount { get; set; }
        public string UnitShortName { get; set; }
        public double UnitPrice { get; set; }
        public double UnitPrice2 { get; set; }
        public double Value { get; set; }
        public double Value2 { get; set; }
        public DateTime LastUpdate { get; set; }

        /// <summary>
        /// Counted less warehouse amount.
        /// </summary>
        public double WhAmountDiff => Amount - WarehauseAmount;

        public double WhValue => WarehauseAmount * UnitPrice;
    }
}
