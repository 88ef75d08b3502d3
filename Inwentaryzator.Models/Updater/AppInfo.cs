/*
 * Body of GetAppVersion: program and machine plus the OsVerInformation fields; the answer is an
 * UpdateInfo.
 */
namespace Inwentaryzator.Models.Updater
{
    public class AppInfo
    {
        public string AppName { get; set; }
        public string AppVer { get; set; }
        public string MachineId { get; set; }
        public string Caption { get; set; }
        public string Version { get; set; }
        public string OsType { get; set; }
        public string OsArchitecture { get; set; }
        public string BuildNumber { get; set; }
    }
}
