/*
 * Sends a license request to the remote server through a RestApi bound to the given URL and
 * returns the server's boolean answer. Network errors are logged at trace level and other
 * exceptions through the main exception log. Both become false, so a false result does not tell a
 * refusal apart from a failure.
 */
using System;
using System.Net;

using Alnefen.Networking;

using Inwentaryzator.LoggerModule;
using Inwentaryzator.Models.Licencing;
using Inwentaryzator.Models.Updater;

namespace Inwentaryzator.OnlineLicencing {

    internal class RemoteLicenseRequestService {

        private readonly LicenseRequestData _licenseRequestInputData;
        private readonly IRestApi _restApi;
        private readonly int _timeoutMilisec;

        /// <summary>
        /// Only the URL is checked for null; the request data is stored as given, and the stored
        /// timeout defaults to 50 seconds.
        /// </summary>
        public RemoteLicenseRequestService (string centralDataBaseUrl, LicenseRequestData licenseRequestInputData) {
            if (centralDataBaseUrl == null)
                throw new ArgumentNullException (nameof (centralDataBaseUrl));
            _licenseRequestInputData = licenseRequestInputData;
            _timeoutMilisec = 50 * 1000;
            _restApi = new RestApi (centralDataBaseUrl);
        }

        public RemoteLicenseRequestService (string centralDataBaseUrl, LicenseRequestData licenseRequestInputData,
                                            int timeoutMilisec) :
            this (centralDataBaseUrl, licenseRequestInputData) {
            _timeoutMilisec = timeoutMilisec;
        }

        public bool Execute () {
            try {
                // The RestApi result is returned unchanged; only exceptions are turned into false.
                return _restApi.LicenseRequest (_licenseRequestInputData);
            } catch (WebException we) {
                LoggerManager.Instance.logTrace (
                                                 "WEB Error RemoteLicenseRequestService: " +
                                                 we.Message + ", Exception: " + we.GetType ().FullName +
                                                 ", Stack: " +
                                                 we.StackTrace);
                return false;
            } catch (Exception e) {
                LoggerManager.Instance.logAppMainException (e);
                return false;
            }
        }

    }

}
