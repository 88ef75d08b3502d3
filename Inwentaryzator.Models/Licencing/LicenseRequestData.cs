/*
 * Owner, company, program and system data sent to the central server when asking for a licence or
 * updating a request.
 */
namespace Inwentaryzator.Models.Licencing
{
    public class LicenseRequestData
    {
        public string CompanyName { get; set; }
        public string MachineId { get; set; }
        public string OwnerName { get; set; }
        public string OwnerSurname { get; set; }
        /// <summary>
        /// InterfaceType and Model have no counterpart in the other request types.
        /// </summary>
        public string InterfaceType { get; set; }
        public string Model { get; set; }
        public string AppName { get; set; }
        public string AppVer { get; set; }
        public string Nip { get; set; }
        public string Email { get; set; }
        public string Address { get; set; }
        public string CdKey { get; set; }
        /// <summary>
        /// Caption to BuildNumber are the OsVerInformation fields.
        /// </summary>
        public string Caption { get; set; }
        public string Version { get; set; }
        public string OsType { get; set; }
        public string OsArchitecture { get; set; }
        public string BuildNumber { get; set; }
    }
}
