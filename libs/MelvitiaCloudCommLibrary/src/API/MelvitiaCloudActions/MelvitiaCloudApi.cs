using System;
using MelvitiaCloudCommLibrary.API.Common;
using MelvitiaCloudCommLibrary.API.Models;
using MelvitiaCloudCommLibrary.HttpWebService;

namespace MelvitiaCloudCommLibrary.API.MelvitiaCloudActions
{
    /// <summary>
    /// The calls of the cloud API. Each returns the server's answer (status and body); null when
    /// the server can't be reached.
    /// </summary>
    public class MelvitiaCloudApi
    {
        #region Constants

        /// <summary>Signs in with an account: POST of LoginModel, answers the token.</summary>
        public const string LOGIN = "/auth/Login";
        /// <summary>Signs the program in by itself, without an account: answers the token.</summary>
        public const string LOGIN_AS_VISION = "/auth/LoginAsVision";
        /// <summary>Ends the session of the bearer: POST of LoginCheckingModel.</summary>
        public const string LOGOUT = "/auth/Logout";
        /// <summary>Tells that the session of the bearer is in use: POST of LoginCheckingModel.</summary>
        public const string STILL_ALIVE = "/auth/StillAlive";
        /// <summary>The account's rights on a device: GET with serieId and keyIdent, answers DeviceRightsVM.</summary>
        public const string CHECK_DEVICE_RIGHTS = "/devicesAdmin/CheckDeviceRights";

        #endregion

        #region Variables

        private readonly WebServiceClient client;

        #endregion

        #region Constructors

        /// <summary>
        /// The API at apiAddress; twoLetterLang (may be null) asks for answers in that language.
        /// </summary>
        public MelvitiaCloudApi(string apiAddress, string twoLetterLang)
        {
            client = new WebServiceClient(apiAddress, twoLetterLang);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Signs in with the account's e-mail and password; OK answers the token (JSON with Token
        /// and ValidFor), a wrong e-mail or password answers Unauthorized.
        /// </summary>
        public ApiItem Login(string email, string password, string clientId, string clientName)
        {
            return Post(LOGIN, new LoginModel { Email = email, Password = password, ClientId = clientId, ClientName = clientName }, null);
        }

        /// <summary>
        /// Signs the program in by itself (to send what needs no account); answers as Login.
        /// </summary>
        public ApiItem LoginAsVision()
        {
            return Post(LOGIN_AS_VISION, null, null);
        }

        /// <summary>
        /// Ends the session of the bearer.
        /// </summary>
        public ApiItem Logout(LoginCheckingModel client, string bearer)
        {
            return Post(LOGOUT, client, bearer);
        }

        /// <summary>
        /// Tells the cloud that the session of the bearer is still in use.
        /// </summary>
        public ApiItem StillAlive(LoginCheckingModel client, string bearer)
        {
            return Post(STILL_ALIVE, client, bearer);
        }

        /// <summary>
        /// GET of query (path and query string) with the bearer token.
        /// </summary>
        public ApiItem Get(string query, string bearer)
        {
            return client.Send("GET", query, null, bearer);
        }

        /// <summary>
        /// POST of data as JSON to query with the bearer token.
        /// </summary>
        public ApiItem Post(string query, object data, string bearer)
        {
            return client.Send("POST", query, data, bearer);
        }

        /// <summary>
        /// The rights of the bearer's account on the device (series id and key); OK answers
        /// DeviceRightsVM.
        /// </summary>
        public ApiItem CheckDeviceRights(string bearer, int serieId, string keyIdent)
        {
            return Get($"{CHECK_DEVICE_RIGHTS}?serieId={serieId}&keyIdent={Uri.EscapeDataString(keyIdent ?? string.Empty)}", bearer);
        }

        #endregion
    }
}
