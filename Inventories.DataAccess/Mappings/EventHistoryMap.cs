/*
 * Maps EventHistory with both fields not-null and the class read-only, so NHibernate inserts new
 * rows but ignores changes to rows it has loaded.
 */
using FluentNHibernate.Mapping;
using Inventories.DataAccess.Entities;

namespace Inventories.DataAccess.Mappings
{
    public class EventHistoryMap : ClassMap<EventHistory>
    {
        public EventHistoryMap()
        {
            this.ReadOnly();
            this.Id(x => x.Id);

            this.Map(x => x.EventMessage).Not.Nullable();
            this.Map(x => x.DataCreation).Not.Nullable();
        }
    }
}
