/*
 * Plain data model of one licence entry, holding machine and owner details, three timestamps, a
 * key string and a row version; it refers to its owner only by the KontrahentGuid value.
 */
using System;

namespace Inwentaryzator.Data.Models
{
    public class Licence
    {
        public int Id { get; set; }
        public string MachineId { get; set; }
        public string InterfaceType { get; set; }
        public string Model { get; set; }
        public string CompanyName { get; set; }
        public string OwnerName { get; set; }
        public string OwnerSurname { get; set; }
        public string AppName { get; set; }
        public string AppVer { get; set; }
        public string ComputerName { get; set; }
        public DateTime CreationDate { get; set; }
        public DateTime LastAccessTime { get; set; }
        public DateTime CurrentDate { get; set; }
        public string Key { get; set; }
        public bool IsAdminDevice { get; set; }
        public byte[] RowVersion { get; set; }
        /// <summary>
        /// A plain Guid value with no navigation property back to Kontrahent, so loading the owner
        /// takes a separate lookup.
        /// </summary>
        public Guid KontrahentGuid { get; set; }
    }
}
