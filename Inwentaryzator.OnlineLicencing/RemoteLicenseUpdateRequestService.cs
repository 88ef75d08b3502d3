/*
 * Sends license request data to the remote server through UpdateLicenseRequest on a RestApi bound
 * to the given URL and returns its boolean answer. Network errors are logged at trace level and
 * any other exception through the main exception log. In both cases the method returns false, so a
 * refusal and a failed call look the same to the caller.
 */
using System;
using System.Net;

using Alnefen.Networking;

using Inwentaryzator.LoggerModule;
using Inwentaryzator.Models.Licencing;
using Inwentaryzator.Models.Updater;

namespace Inwentaryzator.OnlineLicencing {

    internal class RemoteLicenseUpdateRequestService {

        private readonly string _centralDataBaseUrl;
        private readonly LicenseRequestData _licenseRequestInputData;
        private readonly IRestApi _restApi;
        private readonly int _timeoutMilisec;

        /// <summary>
        /// Delegates to the three-argument constructor with a 50-second timeout, then assigns the
        /// same URL and request data again.
        /// </summary>
        public RemoteLicenseUpdateRequestService (string centralDataBaseUrl, LicenseRequestData licenseRequestInputData) :
            this (centralDataBaseUrl, licenseRequestInputData, 50 * 1000) {
            _centralDataBaseUrl = centralDataBaseUrl;
            _licenseRequestInputData = licenseRequestInputData;
        }

        public RemoteLicenseUpdateRequestService (string centralDataBaseUrl,
            LicenseRequestData licenseRequestInputData, int timeoutMilisec) {
            // The null check lives here, so both constructors throw ArgumentNullException for a
            // null URL.
            _centralDataBaseUrl = centralDataBaseUrl ?? throw new ArgumentNullException (nameof (centralDataBaseUrl));
            _licenseRequestInputData = licenseRequestInputData;
            _timeoutMilisec = timeoutMilisec;
            _restApi = new RestApi (centralDataBaseUrl);
        }

        public bool Execute () {
            try {
                // The server's answer is returned directly; any exception below is logged and
                // turned into false.
                return _restApi.UpdateLicenseRequest (_licenseRequestInputData);
            } catch (WebException we) {
                LoggerManager.Instance.logTrace ("WEB Error RemoteLicenseRequestService: " + we.Message +
                                                 ", Exception: " + we.GetType ().FullName + ", Stack: " +
                                                 we.StackTrace);
                return false;
            } catch (Exception e) {
                LoggerManager.Instance.logAppMainException (e);
                return false;
            }
        }

    }

}
