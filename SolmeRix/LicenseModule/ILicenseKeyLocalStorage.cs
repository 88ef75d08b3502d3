using LicenseData = Inwentaryzator.Models.Licencing.LicenseData;

namespace SolmeRix.LicenseModule
{
    /// <summary>
    /// Stores and reads license data on the local machine.
    /// </summary>
    public interface ILicenseKeyLocalStorage
    {
        /// <summary>
        /// Чита податке о лиценци из локалног складишта.
        /// </summary>
        /// <returns>објекат са подацима о лиценци</returns>
        LicenseData getLicenseData();

        /// <summary>
        /// Сачувај податке о лиценци у локалном складишту.
        /// </summary>
        /// <param name="licenseKey">кључ лиценце</param>
        /// <param name="licenseCompany">име фирме у чије име је издата лиценца</param>
        /// <param name="licenseName">име запосленог</param>
        /// <param name="licenseSurname">презиме запосленог</param>
        void saveLicenseData(string licenseKey, string licenseCompany, string licenseName, string licenseSurname);
    }
}
