/*
 * Lets licence key and owner details be saved locally and read back when the licence server cannot
 * be reached.
 */
using Inwentaryzator.Models.Licencing;

namespace Inwentaryzator.OnlineLicencing
{
    public interface ILicenseKeyLocalStorage
    {
        void saveLicenseData(string licenseKey, string licenseCompany, string licenseName, string licenseSurname, string nip, string email, string addres);
        LicenseData getLicenseData();
    }
}
