/*
 * Maps AppData to the AppData table with Id as the key and all three string columns not-null, so a
 * null in any of them is rejected on save.
 */
using FluentNHibernate.Mapping;
using Inventories.DataAccess.Entities;

namespace Inventories.DataAccess.Mappings
{
    public class AppDataEntityMap : ClassMap<AppData>
    {
        public AppDataEntityMap()
        {
            this.Table("AppData");
            this.Id(x => x.Id);

            this.Map(x => x.KeyName).Not.Nullable();
            this.Map(x => x.Value1).Not.Nullable();
            this.Map(x => x.Value2).Not.Nullable();
        }
    }
}
