/*
 * Entity stored in the ArchiveInventory table with counts, a total amount and an inventory held as
 * an XML string. XmlInventory starts empty rather than null because its column is not-null.
 */
using System;

namespace Inventories.DataAccess.Entities
{
    public class ArchiveInventory : GenericEntity
    {
        public virtual string OpName { get; set; }
        public virtual DateTime CreatedAt { get; set; }
        public virtual int InventoryCount { get; set; }
        public virtual double TotalCountedAmount { get; set; }

        public virtual int ProductsCount { get; set; }

        public virtual int UnitsCount { get; set; }

        public virtual string XmlInventory { get; set; } = string.Empty;
    }
}
