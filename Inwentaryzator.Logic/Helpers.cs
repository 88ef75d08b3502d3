using System.Configuration;
using Inwentaryzator.Common;

namespace Inwentaryzator.Logic
{
    public static class Helpers
    {
        /// <summary>
        /// The central server, from the setting UrlCenralDatabase; by default a server on this machine.
        /// </summary>
        public static string UrlCenralDatabase => ConfigurationManager.AppSettings["UrlCenralDatabase"] ?? "http://localhost:8090/api";

        public static string IV => "<INVENTORY_FILE_IV>";

        public static string Key => "<INVENTORY_FILE_KEY>";

        public static string AppVersion => CommonTools.VersionEntryAssembly;
    }
}
