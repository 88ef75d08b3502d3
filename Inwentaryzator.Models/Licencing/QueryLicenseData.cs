/*
 * Body of CheckLicense: program name, version and machine to look up.
 */
namespace Inwentaryzator.Models.Licencing
{
    public class QueryLicenseData
    {
        public string AppName { get; set; }
        public string AppVer { get; set; }
        public string MachineId { get; set; }
    }
}
