/*
 * Entity of the Unit table with a short name, a name and a default flag that the constructor sets
 * to false; a Product refers to one Unit.
 */
using System;

namespace Inventories.DataAccess.Entities
{
    [Serializable]
    public class Unit : GenericEntity
    {
        public Unit()
        {
            setDefaults();
        }

        public virtual string ShortName { get; set; }
        public virtual string Name { get; set; }

        public virtual bool IsDefault { get; set; }

        private void setDefaults()
        {
            this.IsDefault = false;
        }

    }
}
