/*
 * Entity with machine, application and owner strings, two timestamps, a Key string and an admin
 * flag, tied to one KontrahentEntity.
 */
using System;

namespace Inventories.DataAccess.Entities
{
    public class LicenceEntity : GenericEntity
    {
        public virtual string MachineId { get; set; }
        public virtual string InterfaceType { get; set; }
        public virtual string Model { get; set; }
        public virtual string CompanyName { get; set; }
        public virtual string OwnerName { get; set; }
        public virtual string OwnerSurname { get; set; }
        public virtual string AppName { get; set; }
        public virtual string AppVer { get; set; }
        public virtual string ComputerName { get; set; }
        public virtual DateTime CreationDate { get; set; }
        public virtual DateTime LastAccessTime { get; set; }
        public virtual string Key { get; set; }
        public virtual bool IsAdminDevice { get; set; }

        public virtual byte[] RowVersion { get; set; }

        /// <summary>
        /// The owner appears in three forms: this reference, stored as a foreign key with cascade
        /// on all operations, and the nullable KontrahentGuid and KontrahentId values below.
        /// </summary>
        public virtual KontrahentEntity Kontrahent { get; set; }

        public virtual Guid? KontrahentGuid { get; set; }

        public virtual int? KontrahentId { get; set; }
    }
}
