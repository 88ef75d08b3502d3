/*
 * Maps ProductCode with a unique not-null Code, a not-null Name, and nullable OwnerName and
 * LastUpdate columns; with no Table call, the table name follows the default convention.
 */
using FluentNHibernate.Mapping;
using Inventories.DataAccess.Entities;

namespace Inventories.DataAccess.Mappings
{
    public class ProductCodeEntityMap : ClassMap<ProductCode>
    {
        public ProductCodeEntityMap()
        {
            this.Id(x => x.Id);

            this.Map(x => x.Code).Not.Nullable().Unique();
            this.Map(x => x.Name).Not.Nullable();
            this.Map(x => x.OwnerName);
            this.Map(x => x.LastUpdate);
        }
    }
}
