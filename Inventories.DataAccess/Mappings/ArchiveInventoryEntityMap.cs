/*
 * Maps ArchiveInventory to its table with every column not-null, and forces DATETIME and DOUBLE as
 * the column types for the date and the total. The two counts get a column default of 0 in the
 * generated DDL.
 */
using FluentNHibernate.Mapping;
using Inventories.DataAccess.Entities;

namespace Inventories.DataAccess.Mappings
{
    public class ArchiveInventoryEntityMap : ClassMap<ArchiveInventory>
    {
        public ArchiveInventoryEntityMap()
        {
            this.Table("ArchiveInventory");
            this.Id(x => x.Id);

            this.Map(x => x.OpName).Not.Nullable();

            this.Map(x => x.CreatedAt).CustomSqlType("DATETIME").Not.Nullable();

            this.Map(x => x.InventoryCount).Not.Nullable();

            this.Map(x => x.TotalCountedAmount)
                .CustomSqlType("DOUBLE")
                .Not.Nullable();

            this.Map(x => x.XmlInventory).Not.Nullable();

            this.Map(x => x.ProductsCount).Not.Nullable().Default("0");

            this.Map(x => x.UnitsCount).Not.Nullable().Default("0");
        }
    }
}
