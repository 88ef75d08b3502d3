/*
 * Input for one ShowChooseInventoryUnitPrice overload, which answers with an InventoryVdc.
 */
using System.Collections.Generic;

namespace Inwentaryzator.Common.ViewDataContainers
{
    /// <summary>
    /// A product with its count records.
    /// </summary>
    public class ProductInventoryVDC
    {
        public string Code { get; set; }
        public string Name { get; set; }
        public int UnitId { get; set; }
        public string UnitShortName { get; set; }
        /// <summary>
        /// Starts as an empty list, so a new object never has a null list.
        /// </summary>
        public List<InventoryVdc> InventoryVDCList { get; set; } = new List<InventoryVdc>();
    }
}
