/*
 * Holds one product's inventory data: counted amount, two unit prices, unit names and a warehouse
 * amount, plus two read-only totals derived from them.
 */
namespace Inwentaryzator.DTO
{
    public class ExportInventoryRecord
    {
        public int Id
        {
            get;
            set;
        }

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

        /// <summary>
        /// Counted amount times the first unit price, e.g. 4 × 2.5 gives 10.0; it has no setter and
        /// is recomputed on each read, so it follows later changes.
        /// </summary>
        public double AmountPrice
        {
            get
            {
                return this.InventoryUnitPrice * this.InventoryAmount;
            }
        }

        /// <summary>
        /// Same product, but using the second unit price.
        /// </summary>
        public double AmountPrice2
        {
            get
            {
                return this.InventoryUnitPrice2 * this.InventoryAmount;
            }
        }
    }
}
