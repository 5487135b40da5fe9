using System.IO;
using System.Net;
using System.Text;
using MelvitiaCloudCommLibrary.API.Common;
using Newtonsoft.Json;

namespace MelvitiaCloudCommLibrary.HttpWebService
{
    /// <summary>
    /// Sends one request to the cloud API: JSON in and out, the bearer token in the Authorization
    /// header, the user's language in Accept-Language.
    /// </summary>
    public class WebServiceClient
    {
        #region Constants

        private const string JSON = "application/json";

        #endregion

        #region Variables

        private readonly string apiAddress;
        private readonly string twoLetterLang;

        #endregion

        #region Constructors

        /// <summary>
        /// A client of the API at apiAddress; twoLetterLang (may be null) asks for answers in that
        /// language.
        /// </summary>
        public WebServiceClient(string apiAddress, string twoLetterLang)
        {
            this.apiAddress = apiAddress.TrimEnd('/');
            this.twoLetterLang = twoLetterLang;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Sends the request (data, when not null, as its JSON body) and returns the server's
        /// answer, an error status included; null when no answer came (the server can't be reached).
        /// </summary>
        public ApiItem Send(string method, string query, object data, string bearer)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(apiAddress + query);
            request.Method = method;
            request.Accept = JSON;
            if (bearer != null)
                request.Headers[HttpRequestHeader.Authorization] = "Bearer " + bearer;
            if (!string.IsNullOrEmpty(twoLetterLang))
                request.Headers[HttpRequestHeader.AcceptLanguage] = twoLetterLang;

            try
            {
                if (method != "GET")
                {
                    byte[] body = Encoding.UTF8.GetBytes(data == null ? string.Empty : JsonConvert.SerializeObject(data));
                    request.ContentType = JSON + "; charset=utf-8";
                    request.ContentLength = body.Length;
                    using (Stream stream = request.GetRequestStream())
                    {
                        stream.Write(body, 0, body.Length);
                    }
                }

                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                {
                    return Read(response);
                }
            }
            catch (WebException exc) when (exc.Response is HttpWebResponse)
            {
                using (HttpWebResponse response = (HttpWebResponse)exc.Response)
                {
                    return Read(response);
                }
            }
            catch (WebException)
            {
                return null;
            }
        }

        private static ApiItem Read(HttpWebResponse response)
        {
            using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
            {
                return new ApiItem { Response = new ApiResponse { Status = response.StatusCode, Data = reader.ReadToEnd() } };
            }
        }

        #endregion
    }
}
