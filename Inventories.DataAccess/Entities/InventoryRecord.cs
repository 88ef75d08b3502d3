/*
 * Entity linking a Product to two amounts and two unit prices. The constructor zeroes all four
 * numbers, leaves Product null until it is assigned, and sets both timestamps to the current local
 * time.
 */
using System;

namespace Inventories.DataAccess.Entities
{
    [Serializable]
    public class InventoryRecord : GenericEntity
    {
        public InventoryRecord()
        {
            SetDefaults();
        }

        public virtual Product Product { get; set; }
        
        public virtual double Amount { get; set; }
        public virtual double WarehauseAmount { get; set; }

        public virtual double UnitPrice { get; set; }
        public virtual double UnitPrice2 { get; set; }


        public virtual DateTime CreationDate { get; set; }
        public virtual DateTime LastUpdate { get; set; }

        private void SetDefaults()
        {
            this.Amount = 0;
            this.WarehauseAmount = 0;
            this.UnitPrice = 0;
            this.UnitPrice2 = 0;

            // The two DateTime.Now reads are separate calls, so CreationDate and LastUpdate can
            // differ by a few ticks.
            this.CreationDate = DateTime.Now;
            this.LastUpdate = DateTime.Now;

            this.Product = null;
        }
    }
}
