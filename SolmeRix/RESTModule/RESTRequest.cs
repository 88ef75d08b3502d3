/*
 * Synchronous HTTP client built on WebRequest for one base URL. requestByPOST and
 * requestByAuthorizedPOST send the payload as a single URL-encoded form field, data or xml
 * respectively. requestByAuthorizedGET appends a path to the URL, and the authorized calls attach
 * the stored credentials. All three read the whole response as UTF-8 text and return it. Failures
 * from GetResponse, such as WebException on error statuses, reach the caller.
 */
using System;
using System.Text;
using System.Net;
using System.IO;
using System.Web;


namespace SolmeRix.RESTModule
{
    public class RESTRequest
    {
        private string url;
        private string userNameCredential;
        private string passwordCredential;
        /// <summary>
        /// Milliseconds, applied to every request created after it is set; the default is 10
        /// seconds.
        /// </summary>
        private int timeout = 10000;

        public RESTRequest(string url)
        {
            this.url = url;
        }

        public RESTRequest(string url, string userNameCredential, string passwordCredential)
        {
            this.userNameCredential = userNameCredential;
            this.passwordCredential = passwordCredential;
            this.url = url;
        }

        public string requestByPOST(string stringToSend)
        {
            WebRequest webRequest;
            webRequest = WebRequest.Create(url);
            webRequest.Method = "POST";
            webRequest.Timeout = this.timeout;

            // The body is one form field, e.g. a b&c becomes data=a+b%26c, which is 12 bytes in
            // UTF-8.
            string _Parameters = "data=" + HttpUtility.UrlEncode(stringToSend);
            byte[] bytesToSend = Encoding.UTF8.GetBytes(_Parameters);

            webRequest.ContentType = "application/x-www-form-urlencoded";
            // ContentLength must match the bytes written and be set before the request stream is
            // opened.
            webRequest.ContentLength = bytesToSend.Length;

            Stream stream = webRequest.GetRequestStream();
            stream.Write(bytesToSend, 0, bytesToSend.Length);
            stream.Close();

            WebResponse webResponse = webRequest.GetResponse();
            stream = webResponse.GetResponseStream();
            StreamReader sreader = new StreamReader(stream, System.Text.Encoding.UTF8);
            String Result = sreader.ReadToEnd();

            sreader.Close();
            stream.Close();
            webResponse.Close();
            return Result;
        }

        public string requestByAuthorizedGET()
        {
            // Requests the base URL with a trailing slash, since an empty path is still joined
            // with a slash.
            return this.requestByAuthorizedGET("");
        }

        public string requestByAuthorizedGET(string extendedUrl)
        {
            WebRequest webRequest;
            // Base and path are joined with a slash, e.g. X/api and orders give X/api/orders.
            webRequest = WebRequest.Create(url + "/" + extendedUrl);
            webRequest.Method = "GET";
            webRequest.ContentType = "application/xml";
            webRequest.Timeout = this.timeout;
            // With the one-argument constructor both credential values are null.
            webRequest.Credentials = new NetworkCredential(this.userNameCredential, this.passwordCredential);

            WebResponse webResponse = webRequest.GetResponse();
            Stream stream = webResponse.GetResponseStream();
            StreamReader sreader = new StreamReader(stream, Encoding.UTF8);
            String result = sreader.ReadToEnd();

            sreader.Close();
            stream.Close();
            webResponse.Close();
            return result;
        }

        public string requestByAuthorizedPOST(string stringToSend)
        {
            WebRequest webRequest;
            webRequest = WebRequest.Create(url);
            webRequest.Method = "POST";
            webRequest.Timeout = this.timeout;
            webRequest.Credentials = new NetworkCredential(this.userNameCredential, this.passwordCredential);

            // Same encoding as requestByPOST, but under the field name xml.
            string _Parameters = "xml=" + HttpUtility.UrlEncode(stringToSend);
            byte[] bytesToSend = Encoding.UTF8.GetBytes(_Parameters);

            webRequest.ContentType = "application/x-www-form-urlencoded";
            webRequest.ContentLength = bytesToSend.Length;

            Stream stream = webRequest.GetRequestStream();
            stream.Write(bytesToSend, 0, bytesToSend.Length);
            stream.Close();

            WebResponse webResponse = webRequest.GetResponse();
            stream = webResponse.GetResponseStream();
            StreamReader sreader = new StreamReader(stream, Encoding.UTF8);
            String Result = sreader.ReadToEnd();

            sreader.Close();
            stream.Close();
            webResponse.Close();
            return Result;
        }

        public int Timeout
        {
            get { return timeout; }
            set { timeout = value; }
        }
    }
}
