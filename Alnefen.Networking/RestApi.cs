/*
 * Client of the central server. Each IRestApi call becomes one HTTP POST to an endpoint named
 * after the method. The argument goes as the JSON body, and the JSON answer is turned into the
 * declared result type.
 */
using System.Net;
using System.Text;
using Inwentaryzator.Models.CentralDataBase;
using Inwentaryzator.Models.Licencing;
using Inwentaryzator.Models.Updater;
using Newtonsoft.Json;

namespace Alnefen.Networking
{
    /// <summary>
    /// POSTs the argument as JSON to {url}/{method name} and reads the answer as JSON of the result type.
    /// Connection failures surface as WebException.
    /// </summary>
    public class RestApi : IRestApi
    {
        private readonly string _url;

        public RestApi(string url)
        {
            _url = url.TrimEnd('/');
        }

        public UpdateInfo GetAppVersion(AppInfo appInfo) => Post<UpdateInfo>(nameof(GetAppVersion), appInfo);

        public LicenseData CheckLicense(QueryLicenseData queryLicenseData) => Post<LicenseData>(nameof(CheckLicense), queryLicenseData);

        public bool LicenseRequest(LicenseRequestData licenseRequestData) => Post<bool>(nameof(LicenseRequest), licenseRequestData);

        public bool UpdateLicenseRequest(LicenseRequestData licenseRequestData) => Post<bool>(nameof(UpdateLicenseRequest), licenseRequestData);

        /// <summary>
        /// A bare code is sent as a JSON string literal, e.g. 5901234123457 becomes the body
        /// "5901234123457".
        /// </summary>
        public ProductRDC GetProduct(string productCode) => Post<ProductRDC>(nameof(GetProduct), productCode);

        public bool AddProduct(ProductRDC productRdc) => Post<bool>(nameof(AddProduct), productRdc);

        public bool UpdateProductName(ProductRDC productRdc) => Post<bool>(nameof(UpdateProductName), productRdc);

        private T Post<T>(string methodName, object argument)
        {
            // Each call gets a new WebClient. UTF-8 applies to both the sent body and the decoded
            // answer, and UploadString throws WebException on HTTP error statuses too.
            using (var client = new WebClient { Encoding = Encoding.UTF8 })
            {
                client.Headers[HttpRequestHeader.ContentType] = "application/json";
                var answer = client.UploadString(_url + "/" + methodName, JsonConvert.SerializeObject(argument));
                return JsonConvert.DeserializeObject<T>(answer);
            }
        }
    }
}
