using System;

namespace Inwentaryzator.Models.Licencing
{
    /// <summary>
    /// The licence of this machine, as the central server or the local store gives it.
    /// </summary>
    public class LicenseData
    {
        public string Key { get; set; }
        public string MachineId { get; set; }
        public string CompanyName { get; set; }
        public string OwnerName { get; set; }
        public string OwnerSurname { get; set; }
        public string AppVer { get; set; }
        public string Nip { get; set; }
        public string Email { get; set; }
        public string Address { get; set; }
        public string CdKey { get; set; }
        public DateTime CurrentDate { get; set; }
        public bool IsOffline { get; set; }
        public bool IsOldFormat { get; set; }
    }
}
