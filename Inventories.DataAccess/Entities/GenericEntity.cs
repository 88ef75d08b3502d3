/*
 * Base of every entity here, giving each one the integer Id that the mappings use as the primary
 * key.
 */
using System;

namespace Inventories.DataAccess.Entities
{
    [Serializable]
    public abstract class GenericEntity
    {
        public virtual int Id { get; set; }
    }
}
