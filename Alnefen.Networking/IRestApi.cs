using Inwentaryzator.Models.CentralDataBase;
using Inwentaryzator.Models.Licencing;
using Inwentaryzator.Models.Updater;

namespace Alnefen.Networking
{
    /// <summary>
    /// Calls of the central server: licences, release info and the central product base.
    /// </summary>
    public interface IRestApi
    {
        UpdateInfo GetAppVersion(AppInfo appInfo);

        LicenseData CheckLicense(QueryLicenseData queryLicenseData);

        bool LicenseRequest(LicenseRequestData licenseRequestData);

        bool UpdateLicenseRequest(LicenseRequestData licenseRequestData);

        ProductRDC GetProduct(string productCode);

        bool AddProduct(ProductRDC productRdc);

        bool UpdateProductName(ProductRDC productRdc);
    }
}
