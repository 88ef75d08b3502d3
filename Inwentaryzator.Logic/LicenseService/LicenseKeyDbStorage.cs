/*
 * Keeps license details in the local database behind ILicenseKeyLocalStorage. getLicenseData
 * assembles a LicenseData from the stored key, owner, company, NIP, email and address, and marks
 * it offline. saveLicenseData writes those same fields back through LicenceDb.
 */
using System;
using Inwentaryzator.Data;
using Inwentaryzator.LoggerModule;
using Inwentaryzator.Models.Licencing;
using Inwentaryzator.OnlineLicencing;

namespace Inwentaryzator.Logic.LicenseService
{
    public class LicenseKeyDbStorage : ILicenseKeyLocalStorage
    {
        private readonly DBManager _dbManager = DBManager.Instance;
        private readonly LoggerManager _logger = LoggerManager.Instance;

        /// <summary>
        /// Returns null when any read throws, after logging the exception. No partly filled object
        /// escapes, because ld is assigned only once the whole initializer has completed.
        /// </summary>
        public LicenseData getLicenseData()
        {
            LicenseData ld = null;
            try
            {
                // CurrentDate comes from the local clock at read time, not from storage.
                ld = new LicenseData
                {
                    Key = _dbManager.LicenceDb.GetLicenseKey(),
                    OwnerName = _dbManager.LicenceDb.GetLicenseOwnerName(),
                    OwnerSurname = _dbManager.LicenceDb.GetLicenseOwnerSurname(),
                    CompanyName = _dbManager.LicenceDb.GetLicenseCompanyName(),
                    CurrentDate = DateTime.Now,
                    Nip = _dbManager.LicenceDb.GetNip(),
                    Email = _dbManager.LicenceDb.GetEmail(),
                    Address = _dbManager.LicenceDb.GetAddress(),
                    IsOffline = true
                };
            }
            catch (Exception ex)
            {
                _logger.logAppMainException(ex);
            }
            return ld;
        }

        public void saveLicenseData(string licenseKey, string licenseCompany, string licenseName, string licenseSurname,
            string nip, string email, string address)
        {
            _dbManager.LicenceDb.SaveLicenseKey(
                licenseKey,
                licenseCompany,
                licenseName,
                licenseSurname,
                nip, email, address
            );
            _dbManager.LicenceDb.SaveLicenseKey(
                licenseKey,
                licenseCompany,
                licenseName,
                licenseSurname,
                nip, email, address
            );
        }
    }
}
