/*
 * Asks the remote server, through a RestApi bound to the given URL, for the newest released
 * version of the application and compares it with the running version. The constructor collects
 * the app name, version, machine id and OS details once. CheckForUpdate packs them into an
 * AppInfo, sends it, stores the reply in UpdateInfo and sets IsUpdateAvailable. Network and other
 * errors are logged and reported as no update.
 */
using System;

using Alnefen.Networking;

using Inwentaryzator.LoggerModule;
using Inwentaryzator.Models.Updater;

namespace Inwentaryzator.OnlineLicencing {

    public class GetReleaseAppVerInfoService {

        private readonly LoggerManager _logger = LoggerManager.Instance;

        private readonly string _appName;
        private readonly string _appVer;
        private readonly string _centralDataBaseUrl;
        private readonly string _machineId;
        private readonly OsVerInformation _osVersionInfo;
        private readonly IRestApi _restApi;

        /// <summary>
        ///     Constructor
        /// </summary>
        /// <param name="centralDataBaseUrl">Adres zdalnej bazy danych</param>
        /// <param name="appVer">Format: xx.xx.xx.xx, np. 1.14.0614.1200</param>
        public GetReleaseAppVerInfoService (string centralDataBaseUrl, string appVer, string appName,
                                            OsVerInformation osVersionInfo, string machineId) {
            _centralDataBaseUrl = centralDataBaseUrl ?? throw new ArgumentNullException (nameof (centralDataBaseUrl));
            _restApi = new RestApi (_centralDataBaseUrl);
            _appVer = appVer ?? throw new ArgumentNullException (nameof (appVer));
            _appName = appName ?? throw new ArgumentNullException (nameof (appName));
            _osVersionInfo = osVersionInfo ?? throw new ArgumentNullException (nameof (osVersionInfo));
            // The machine id is the only argument that may be null.
            _machineId = machineId;
        }

        /// <summary>
        /// Assigned only when the server returned a version, so a failed check leaves the value
        /// from an earlier call.
        /// </summary>
        public bool IsUpdateAvailable { get; private set; }
        public UpdateInfo UpdateInfo { get; private set; }

        /// <summary>
        /// Wywołuje metodę zdalnej bazy danych weryfikującą czy nowsza wersja programu jest dostępna.
        /// </summary>
        /// <returns>TRUE: jest dostępna nowa wersja. FALSE: brak nowej wersji lub problemy z połączeniem</returns>
        public bool CheckForUpdate () {
            // Reset before each call and set to null on any exception, so callers must null-check
            // UpdateInfo after a false result.
            UpdateInfo = new UpdateInfo ();

            var appInfo = new AppInfo {
                AppName = _appName,
                AppVer = _appVer,
                MachineId = _machineId,
                Caption = _osVersionInfo.Caption,
                Version = _osVersionInfo.Version,
                OsType = _osVersionInfo.OsType,
                OsArchitecture = _osVersionInfo.OsArchitecture,
                BuildNumber = _osVersionInfo.BuildNumber
            };

            try {
                UpdateInfo = _restApi.GetAppVersion (appInfo);
            } catch (System.Net.WebException we) {
                _logger.logTrace (
                                  "WEB Error checkLicense: " + we.Message + ", Exception: " + we.GetType ().FullName +
                                  ", Stack: " + we.StackTrace
                                  );
                UpdateInfo = null;
            } catch (Exception e) {
                _logger.logAppMainException (e);
                UpdateInfo = null;
            }

            // A failed request or an empty version string both return false here without touching
            // IsUpdateAvailable.
            if (string.IsNullOrEmpty (UpdateInfo?.AppVer))
                return false;

            Version version = new Version (_appVer);
            Version availableVer = new Version (UpdateInfo.AppVer);
            IsUpdateAvailable = version.CompareTo (availableVer) < 0; // True jeśli wersja w bazie jest wyższa od aktualnej

            return IsUpdateAvailable;
        }

    }

}
