/*
 * Decides whether this machine holds a usable licence and runs the licence request workflow
 * through one shared instance. Init must run first to supply the server URL, application name and
 * version, and a local key store. CheckLicense asks the central server for this machine's licence
 * and falls back to the local store when the server reports offline. It then decrypts the key,
 * compares the embedded machine id and expiry date, and records the outcome in
 * LicenseStatusGetter, LicenseData and ValidDate. The request methods send or save registration
 * data built from caller details plus hardware and OS information, and refresh the status after a
 * successful send.
 */
using Inwentaryzator.Data;
using Inwentaryzator.Data.Models;
using Inwentaryzator.LoggerModule;
using Inwentaryzator.Models.Licencing;
using System;
using System.IO;
using System.Globalization;
using Inwentaryzator.Models.Updater;
using Alnefen.Networking.Serializers;
using Alnefen.Networking.Crypt;

namespace Inwentaryzator.OnlineLicencing
{
    /// <summary>
    /// Outcomes of CheckLicense: Offline means no usable key was found locally while the server was
    /// unreachable, NotRequested means the server has no matching request, RequestPending means a
    /// request exists but has no decodable key yet, Terminated means the key's date has passed, and
    /// Valid means the key matches this machine and is current.
    /// </summary>
    public enum LicenseStatus { Offline, NotRequested, RequestPending, Terminated, Valid }
    public class LicenseManager
    {
        /// <summary>
        /// Zwraca stan w jakim znajduje się licencja aplikacji.
        /// </summary>
        public LicenseStatus LicenseStatusGetter { get; private set; } = LicenseStatus.NotRequested;

        /// <summary>
        /// Zwraca zawartość licencji aplikacji, niezależnie od jej stany.
        /// </summary>
        public LicenseData LicenseData { get; private set; } = new LicenseData();

        DBManager _dbManager = DBManager.Instance;
        LoggerManager _logger = LoggerManager.Instance;

        string _centralDataBaseUrl;
        string _licenseAppName;
        string _licenseAppVer;
        /// <summary>
        /// Supplied through Init. CheckLicense reads from it on the offline path and writes to it
        /// after a key from the server matches this machine.
        /// </summary>
        ILicenseKeyLocalStorage _licenseKeyLocalStorage;

        LicenseManager()
        {

        }

        /// <summary>
        /// Set only when a decrypted key is evaluated: the key's date for both Valid and Terminated
        /// results. Earlier exits leave the previous value in place.
        /// </summary>
        public DateTime ValidDate { get; private set; }
        public Kontrahent Kontrahent { get; private set; }

        #region Singleton
        /// <summary>
        /// The nested class holds the single instance in a static readonly field, so the runtime's
        /// type initialisation creates it exactly once, before first use through Instance.
        /// </summary>
        private class InstanceCreator
        {
            internal static readonly LicenseManager Instance = new LicenseManager();
        }

        /// <summary>
        /// Instancja implementująca singleton
        /// </summary>
        public static LicenseManager Instance
        {
            get
            {
                return InstanceCreator.Instance;
            }
        }
        #endregion



        /// <summary>
        /// The URL and the storage are required and throw if null. The application name and version
        /// may be null and are passed on as they are in every query.
        /// </summary>
        public void Init(String centralDataBaseUrl, String licenseAppName, String licenseAppVer, ILicenseKeyLocalStorage licenseKeyLocalStorage)
        {
            _centralDataBaseUrl = centralDataBaseUrl ?? throw new ArgumentNullException("centralDataBaseUrl");
            _licenseAppName = licenseAppName;
            _licenseAppVer = licenseAppVer;
            _licenseKeyLocalStorage = licenseKeyLocalStorage ?? throw new ArgumentNullException("licenseKeyLocalStorage");

            _logger.trace(LoggerChannels.tSystem, "Initialize LicenseManager");
        }
        /// <summary>
        /// Pobiera ID maszyny.
        /// </summary>
        public string GetRealMachineId()
        {
            MachineIdService midService = new MachineIdService();
            return midService.GetMachineId();
        }

        public string GetOsVersion()
        {
            MachineIdService midService = new MachineIdService();
            return midService.OS_Name();
        }

        public OsVerInformation GetOsVerInformation()
        {
            MachineIdService midService = new MachineIdService();
            return midService.GetOsVerInformation();
        }

        /// <summary>
        /// Sprawdza status licencji korzystając z dostarczonych przy incjalizacji danych. Po sprawdzeniu zwraca aktualny status.
        /// </summary>
        public LicenseStatus CheckLicense()
        {
            // Both null and empty count as not initialised here.
            if (string.IsNullOrEmpty(_centralDataBaseUrl))
            { throw new Exception("Not init!"); }
            MachineIdService midService = new MachineIdService();
            QueryLicenseData queryData = new QueryLicenseData
            {
                AppName = _licenseAppName,
                AppVer = _licenseAppVer,
                MachineId = midService.GetMachineId()
            };

            // Without a readable machine id, no key can be matched, so the server is not contacted
            // at all.
            if (queryData.MachineId == "")
            {
                LicenseStatusGetter = LicenseStatus.NotRequested;
                return LicenseStatusGetter;
            }

            GetRemoteLicenseDataService remoteDataService = new GetRemoteLicenseDataService(_centralDataBaseUrl, queryData);

            //try to get remote data 
            LicenseData = remoteDataService.execute();
            //update if we are getting data in the old format
            if (LicenseData.IsOffline == false && LicenseData.IsOldFormat == true)
            {
                // Re-registers an old-format licence in the new form, adding current hardware and
                // OS details. The call goes through the overload that does not call CheckLicense,
                // which avoids recursion.
                OsVerInformation osInf = midService.GetOsVerInformation();
                LicenseRequestData licenseRequestData = new LicenseRequestData
                {
                    CompanyName = LicenseData.CompanyName,
                    MachineId = LicenseData.MachineId,
                    OwnerName = LicenseData.OwnerName,
                    OwnerSurname = LicenseData.OwnerSurname,
                    InterfaceType = midService.InterfaceType,
                    Model = midService.Model,
                    AppName = _licenseAppName,
                    AppVer = LicenseData.AppVer,
                    Nip = LicenseData.Nip,
                    Email = LicenseData.Email,
                    Address = LicenseData.Address,
                    CdKey = LicenseData.CdKey,
                    Caption = osInf.Caption,
                    Version = osInf.Version,
                    OsType = osInf.OsType,
                    OsArchitecture = osInf.OsArchitecture,
                    BuildNumber = osInf.BuildNumber
                };

                // konwersja starego systemu
                try
                {
                    // A failure is swallowed on purpose: LicenseData keeps the old-format reply,
                    // and the checks below still evaluate its key.
                    UpdateLicenseRequest(licenseRequestData);
                }
                catch (Exception)
                {
                    // nie udało się dodać wpisu w nowej formie, jednak system dalej będzie działał w stary sposób   
                }
            }

            
            // if result is offline then get data from local repository
            if (LicenseData.IsOffline)
            {
                // Offline path: the locally saved copy replaces the server reply, and the same
                // machine-id and expiry checks are applied to it.
                LicenseData = _licenseKeyLocalStorage.getLicenseData();
                // The local store gives an empty key when no licence is saved.
                if (string.IsNullOrEmpty(LicenseData.Key))
                {
                    LicenseStatusGetter = LicenseStatus.Offline;
                    return LicenseStatusGetter;
                }
                MachineIdDecrypted offlineDecrypted = DecryptLicenseKey(LicenseData.Key);
                // A saved key issued for another machine is treated like having no key, which
                // gives Offline rather than NotRequested.
                if (queryData.MachineId.Equals(offlineDecrypted.MachineId) == false)
                {
                    LicenseStatusGetter = LicenseStatus.Offline;
                    return LicenseStatusGetter;
                }
                // CurrentDate comes from the stored data, not from the system clock read here.
                if (LicenseData.CurrentDate > offlineDecrypted.LicenseValidDate)
                {
                    this.ValidDate = offlineDecrypted.LicenseValidDate;
                    LicenseStatusGetter = LicenseStatus.Terminated;
                    return LicenseStatusGetter;
                }

                DoThingsOnLicenseValid(offlineDecrypted);
                return LicenseStatusGetter;
            }


            // A reply without a machine id means the server holds no request for this machine.
            if (LicenseData.MachineId == null)
            {
                LicenseStatusGetter = LicenseStatus.NotRequested;
                return LicenseStatusGetter;
            }

            // The request is known, but no key has been issued yet.
            if (LicenseData.Key == null)
            {
                LicenseStatusGetter = LicenseStatus.RequestPending;
                return LicenseStatusGetter;
            }

            MachineIdDecrypted decrypted = null;
            try
            {
                decrypted = DecryptLicenseKey(LicenseData.Key);
            }
            catch (FormatException)
            {
                // A key that cannot be decoded is treated as not yet issued rather than as an
                // error.
                LicenseStatusGetter = LicenseStatus.RequestPending;
                return LicenseStatusGetter;
            }
            // A key that decrypts to a different machine id is ignored as if nothing had been
            // requested for this machine.
            if (queryData.MachineId.Equals(decrypted.MachineId) == false)
            {
                LicenseStatusGetter = LicenseStatus.NotRequested;
                return LicenseStatusGetter;
            }

            //save retrieved data in local storage
            _licenseKeyLocalStorage.saveLicenseData(LicenseData.Key, LicenseData.CompanyName, LicenseData.OwnerName, LicenseData.OwnerSurname, LicenseData.Nip, LicenseData.Email, LicenseData.Address);

            if (LicenseData.CurrentDate > decrypted.LicenseValidDate)
            {
                this.ValidDate = decrypted.LicenseValidDate;
                LicenseStatusGetter = LicenseStatus.Terminated;
                return LicenseStatusGetter;
            }

            DoThingsOnLicenseValid(decrypted);
            return LicenseStatusGetter;
        }


        /// <summary>
        /// Wysyła żądanie licencji i oczekuje na odpowiedź.
        /// </summary>
        public bool SendLicenseRequest(String companyName, String nip, string email, string address, string cdKey, String ownerName, String ownerSurname, String appVersion)
        {
            if (_centralDataBaseUrl == null)
            { throw new Exception("Not init!"); }
            MachineIdService midService = new MachineIdService();
            string MID = midService.GetMachineId();
            // Without a machine id, nothing is sent and the status is reset to NotRequested.
            if (MID == "")
            {
                LicenseStatusGetter = LicenseStatus.NotRequested;
                return false;
            }

            OsVerInformation osInf = midService.GetOsVerInformation();
            LicenseRequestData requestData = new LicenseRequestData
            {
                CompanyName = companyName,
                MachineId = MID,
                OwnerName = ownerName,
                OwnerSurname = ownerSurname,
                InterfaceType = midService.InterfaceType,
                Model = midService.Model,
                AppName = _licenseAppName,
                AppVer = appVersion,
                Nip = nip,
                Email = email,
                Address = address,
                CdKey = cdKey,
                Caption = osInf.Caption,
                Version = osInf.Version,
                OsType = osInf.OsType,
                OsArchitecture = osInf.OsArchitecture,
                BuildNumber = osInf.BuildNumber
            };

            RemoteLicenseRequestService requestService = new RemoteLicenseRequestService(_centralDataBaseUrl, requestData);
            // send request, get true or false
            bool result = requestService.Execute();
            // if request is okay then chceck license - update local data
            if (result == true)
            { 
                CheckLicense();
            }
            return result;
        }


        /// <summary>
        /// Wysyła żądanie aktualizacji licencji i oczekuje na odpowiedź.
        /// </summary>
        public bool UpdateLicenseRequest(string companyName, string nip, string email, string address, string cdKey, string ownerName, string ownerSurname, string appVersion, string machineId)
        {
            if (_centralDataBaseUrl == null)
            { throw new Exception("Not init!"); }
            MachineIdService midService = new MachineIdService();
            string MID = midService.GetMachineId();
            if (MID == "" || MID != machineId)
            {
                LicenseStatusGetter = LicenseStatus.NotRequested;
                return false;
            }

            OsVerInformation osInf = midService.GetOsVerInformation();
            LicenseRequestData requestData = new LicenseRequestData
            {
                CompanyName = companyName,
                MachineId = machineId,
                OwnerName = ownerName,
                OwnerSurname = ownerSurname,
                InterfaceType = midService.InterfaceType,
                Model = midService.Model,
                AppName = _licenseAppName,
                AppVer = appVersion,
                Nip = nip,
                Email = email,
                Address = address,
                CdKey = cdKey,
                Caption = osInf.Caption,
                Version = osInf.Version,
                OsType = osInf.OsType,
                OsArchitecture = osInf.OsArchitecture,
                BuildNumber = osInf.BuildNumber
            };

            RemoteLicenseUpdateRequestService requestService = new RemoteLicenseUpdateRequestService(_centralDataBaseUrl, requestData);
            // send request, get true or false
            bool result = requestService.Execute();
            // if request is okay then chceck license - update local data
            if (result == true)
            {
                CheckLicense();
            }
            return result;
        }

        /// <summary>
        /// Wysyła żądanie aktualiacji licencji i oczekuje na odpowiedź.
        /// </summary>
        public bool UpdateLicenseRequest(LicenseRequestData licenseRequestData)
        {
            RemoteLicenseUpdateRequestService requestService = new RemoteLicenseUpdateRequestService(_centralDataBaseUrl, licenseRequestData);
            // send request, get true or false
            bool result = requestService.Execute();
            return result;
        }

        /// <summary>
        /// Tworzy zaszyfrowany plik z żądaniem licencjowym i umieszcza go w lokalizacji wskazanej przez fileName.
        /// </summary>
        public bool SaveLicenseRequest(String fileName, String companyName, String nip, string email, string address, string cdKey, String ownerName, String ownerSurname, String appVersion)
        {
            // Only the target path is required here; the server URL is not used.
            if (fileName == null)
            { throw new Exception("Not init!"); }
            MachineIdService midService = new MachineIdService();
            string MID = midService.GetMachineId();
            if (MID == "")
            {
                LicenseStatusGetter = LicenseStatus.NotRequested;
                return false;
            }
            OsVerInformation osInf = midService.GetOsVerInformation();
            string requestStr = CryptoSymetricJsonSerialized.Serialize(new LicenseRequestData
            {
                CompanyName = companyName,
                MachineId = MID,
                OwnerName = ownerName,
                OwnerSurname = ownerSurname,
                InterfaceType = midService.InterfaceType,
                Model = midService.Model,
                AppName = _licenseAppName,
                AppVer = appVersion,
                Nip = nip,
                Email = email,
                Address = address,
                CdKey = cdKey,
                Caption = osInf.Caption,
                Version = osInf.Version,
                OsType = osInf.OsType,
                OsArchitecture = osInf.OsArchitecture,
                BuildNumber = osInf.BuildNumber
            });
            try
            {
                // StreamWriter with a path replaces any existing file at that location.
                using (StreamWriter streamWriter = new StreamWriter(fileName))
                {
                    streamWriter.Write(requestStr);
                    streamWriter.Flush();
                }
            }
            catch (Exception)
            {
                // Any I/O failure, such as a bad path or missing permission, is reported as false
                // rather than thrown.
                return false;
            }
            return true;
        }


        /// <summary>
        /// The single place where Valid is set, always together with the key's expiry date.
        /// </summary>
        void DoThingsOnLicenseValid(MachineIdDecrypted mid)
        {
            ValidDate = mid.LicenseValidDate;
            LicenseStatusGetter = LicenseStatus.Valid;
        }




        /// <summary>
        /// The decrypted text holds the machine id and the validity date, joined by a fixed
        /// separator; the first part becomes MachineId and the second LicenseValidDate.
        /// </summary>
        MachineIdDecrypted DecryptLicenseKey(string licenseKey)
        {
            CryptoRijndael cryptoRijndael = new CryptoRijndael("<LICENSE_KEY_SALT>", "<LICENSE_KEY_VECTOR>");
            string plainText = cryptoRijndael.Decrypt(licenseKey);
            var strs = plainText.Split(new string[] { "q!@#$q" }, StringSplitOptions.None);

            DateTime resultDate = DateTime.MinValue;
            // Parsing tries the current culture first, then the exact day.month.year
            // hour:minute:second pattern. An empty field, or one neither parse accepts, leaves
            // DateTime.MinValue, so any later CurrentDate makes CheckLicense report Terminated.
            if (!string.IsNullOrEmpty(strs[1]) && !string.IsNullOrWhiteSpace(strs[1]) && !(DateTime.TryParse(strs[1], out resultDate) || DateTime.TryParseExact(strs[1], "dd.MM.yyyy HH:mm:ss", new DateTimeFormatInfo(), DateTimeStyles.AdjustToUniversal, out resultDate)))
            {
                resultDate = DateTime.MinValue;
            }

            return new MachineIdDecrypted
            {
                MachineId = strs[0],
                LicenseValidDate = resultDate,
            };
        }

    }
}
