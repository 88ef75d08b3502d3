/*
 * Maps Product to its table with a unique not-null Code, a not-null Name, the Unit reference and
 * two nullable DOUBLE prices with a column default of 0.
 */
using System.Globalization;
using FluentNHibernate.Mapping;
using Inventories.DataAccess.Entities;

namespace Inventories.DataAccess.Mappings
{
    public class ProductEntityMap : ClassMap<Product>
    {
        public ProductEntityMap()
        {
            this.Table("Product");
            this.Id(x => x.Id);

            this.Map(x => x.Code).Not.Nullable().Unique();
            this.Map(x => x.Name).Not.Nullable();

            // UnitId and the Unit reference share the UnitId column. Making the scalar read-only
            // leaves the reference as the only writer, since NHibernate rejects two writable
            // mappings of one column.
            this.Map(x => x.UnitId).ReadOnly();

            this.References(x => x.Unit, "UnitId").Cascade.None();

            this.Map(x => x.UnitPrice)
                .CustomSqlType("DOUBLE")
                .Default(0.0.ToString(CultureInfo.InvariantCulture))
                .Nullable();
                
            this.Map(x => x.UnitPrice2)
                .CustomSqlType("DOUBLE")
                .Default(0.0.ToString(CultureInfo.InvariantCulture))
                .Nullable();
        }
    }
}
