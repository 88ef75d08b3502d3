/*
 * Maps InventoryRecord to its table with a many-to-one to Product through the ProductId column.
 * All four numbers are not-null DOUBLE columns defaulting to 0.0, and both timestamps are not-null
 * DATETIME columns.
 */
using FluentNHibernate.Mapping;
using Inventories.DataAccess.Entities;

namespace Inventories.DataAccess.Mappings
{
    public class InventoryRecordEntityMap : ClassMap<InventoryRecord>
    {
        public InventoryRecordEntityMap()
        {
            this.Table("InventoryRecord");
            this.Id(x => x.Id);

            // With Cascade.None, saving or deleting a record never saves or deletes its Product,
            // so the Product must already be persisted before the record is flushed.
            this.References(x => x.Product, "ProductId").Cascade.None();

            this.Map(x => x.Amount)
                .CustomSqlType("DOUBLE")
                .Not.Nullable().Default("0.0");

            this.Map(x => x.WarehauseAmount)
                .CustomSqlType("DOUBLE")
                .Not.Nullable().Default("0.0");

            this.Map(x => x.UnitPrice)
                .CustomSqlType("DOUBLE")
                .Not.Nullable().Default("0.0");

            this.Map(x => x.UnitPrice2)
                .CustomSqlType("DOUBLE")
                .Not.Nullable().Default("0.0");

            this.Map(x => x.CreationDate).CustomSqlType("DATETIME").Not.Nullable();
            this.Map(x => x.LastUpdate).CustomSqlType("DATETIME").Not.Nullable();
        }
    }
}
