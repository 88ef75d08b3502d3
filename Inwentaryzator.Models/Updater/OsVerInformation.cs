/*
 * Operating system description whose five fields recur in AppInfo and LicenseRequestData.
 */
namespace Inwentaryzator.Models.Updater
{
    public class OsVerInformation
    {
        public string Caption { get; set; }
        public string Version { get; set; }
        public string OsType { get; set; }
        public string OsArchitecture { get; set; }
        public string BuildNumber { get; set; }
    }
}
