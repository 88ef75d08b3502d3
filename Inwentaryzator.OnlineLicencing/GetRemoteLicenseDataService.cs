/*
 * Fetches this machine's license data from the remote server and normalises it. A non-null reply
 * is marked online. If its CompanyName uses the packed layout with " | " separators, the parts are
 * split out into CdKey, Nip, Email and Address and IsOldFormat is set. Any failure, including a
 * null reply, yields a fresh LicenseData with IsOffline set, so callers can tell that its fields
 * are not current.
 */
using System;

using Alnefen.Networking;

using Inwentaryzator.LoggerModule;
using Inwentaryzator.Models.Licencing;

namespace Inwentaryzator.OnlineLicencing {

    internal class GetRemoteLicenseDataService {

        private readonly LoggerManager _logger = LoggerManager.Instance;

        private readonly string _centralDataBaseUrl;
        private readonly QueryLicenseData _getLicenseDataInputData;
        private readonly IRestApi _restApi;

        /// <summary>
        ///     Constructor
        /// </summary>
        /// <param name="centralDataBaseUrl">Adres zdalnej bazy danych</param>
        public GetRemoteLicenseDataService (string centralDataBaseUrl, QueryLicenseData getLicenseSendData) {
            _centralDataBaseUrl = centralDataBaseUrl ?? throw new ArgumentNullException (nameof (centralDataBaseUrl));
            // Not checked for null; it goes to CheckLicense as given.
            _getLicenseDataInputData = getLicenseSendData;
            _restApi = new RestApi (centralDataBaseUrl);
        }

        /// <summary>
        /// Wywołuje metodę zdalnej bazy danych weryfikującą prawa do korzystania z programu dla określonego komputera.
        /// </summary>
        /// <returns>LicenseData: obiekt online wypełniony danymi licencyjnymi. UWAGA: obiekt może zawierać pola NULL!! Obiekt w polu IsOffline zawiera informację czy udało się połączyć z bazą serwera - czy gettery z obiektu będą zawierały aktualne dane</returns>
        public LicenseData execute () {
            LicenseData retValue;
            try {
                var onlineValue = _restApi.CheckLicense (_getLicenseDataInputData);
                if (onlineValue != null) {

                    // Packed layout is "A | B | C | D | E" for name, key, Nip, email and address;
                    // "A | B" fills only name and key. Empty parts leave the existing field values
                    // as they were.
                    if (!string.IsNullOrEmpty (onlineValue.CompanyName) && onlineValue.CompanyName.Contains (" | ")) {
                        var tmpArr = onlineValue.CompanyName.Split (new[] { " | " }, StringSplitOptions.None);
                        if (tmpArr.Length >= 2) {
                            if (!string.IsNullOrEmpty (tmpArr[0]))
                                onlineValue.CompanyName = tmpArr[0];
                            if (!string.IsNullOrEmpty (tmpArr[1]))
                                onlineValue.CdKey = tmpArr[1];
                        }

                        // The last three parts are read only when at least five pieces exist; with
                        // three or four pieces only the name and key are taken.
                        if (tmpArr.Length >= 5) {
                            if (!string.IsNullOrEmpty (tmpArr[2]))
                                onlineValue.Nip = tmpArr[2];

                            if (!string.IsNullOrEmpty (tmpArr[3]))
                                onlineValue.Email = tmpArr[3];

                            if (!string.IsNullOrEmpty (tmpArr[4]))
                                onlineValue.Address = tmpArr[4];
                        }
                        // Set whenever the separator is present, however many parts were usable.
                        onlineValue.IsOldFormat = true;
                    }
                    onlineValue.IsOffline = false;
                    retValue = onlineValue;
                }

                else
                    throw new ArgumentOutOfRangeException ("licenseData is null");
            } catch (System.Net.WebException we) {
                _logger.logTrace (
                                  "WEB Error checkLicense: " + we.Message + ", Exception: " + we.GetType ().FullName +
                                  ", Stack: " + we.StackTrace
                                  );
                retValue = new LicenseData { IsOffline = true };
            } catch (Exception e) {
                _logger.logAppMainException (e);
                retValue = new LicenseData { IsOffline = true };
            }
            return retValue;
        }

    }

}
