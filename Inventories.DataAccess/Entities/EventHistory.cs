/*
 * Entity holding a message and a timestamp, which the constructor sets to the local DateTime.Now.
 * Its mapping is read-only, so changes to loaded rows are not written back.
 */
using System;

namespace Inventories.DataAccess.Entities
{
    public class EventHistory : GenericEntity
    {
        public EventHistory()
        {
            setDefaults();
        }

        public virtual string EventMessage { get; set; }
        public virtual DateTime DataCreation { get; set; }

        private void setDefaults()
        {
            this.DataCreation = DateTime.Now;
        }
    }
}
