/*
 * Maps Unit to its table with a unique not-null ShortName, a not-null Name and a not-null
 * IsDefault stored as BOOL, so no two units can share a short name.
 */
using FluentNHibernate.Mapping;
using Inventories.DataAccess.Entities;

namespace Inventories.DataAccess.Mappings
{
    public class UnitEntityMap : ClassMap<Unit>
    {
        public UnitEntityMap()
        {
            this.Table("Unit");
            this.Id(x => x.Id);

            this.Map(x => x.ShortName).Not.Nullable().Unique();
            this.Map(x => x.Name).Not.Nullable();

            this.Map(x => x.IsDefault).CustomSqlType("BOOL").Not.Nullable();
        }
    }
}
