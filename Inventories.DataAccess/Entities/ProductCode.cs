/*
 * Plain entity with a code, a name, an owner name and a last update time; its mapping makes Code
 * unique and not null.
 */
using System;

namespace Inventories.DataAccess.Entities
{
    public class ProductCode : GenericEntity
    {
        public virtual string Code { get; set; }
        public virtual string Name { get; set; }
        public virtual string OwnerName { get; set; }
        public virtual DateTime LastUpdate { get; set; }
    }
}
