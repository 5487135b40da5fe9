using System.Net;

namespace MelvitiaCloudCommLibrary.API.Common
{
    /// <summary>
    /// One call of the cloud API as its caller reads it: the server's answer.
    /// </summary>
    public class ApiItem
    {
        #region Properties

        /// <summary>
        /// The server's answer (status and body).
        /// </summary>
        public ApiResponse Response { get; set; }

        #endregion
    }

    /// <summary>
    /// The HTTP status and the body of an answer of the cloud API.
    /// </summary>
    public class ApiResponse
    {
        #region Properties

        /// <summary>
        /// The HTTP status of the answer.
        /// </summary>
        public HttpStatusCode Status { get; set; }

        /// <summary>
        /// The body of the answer as text (JSON on success, the server's message otherwise).
        /// </summary>
        public string Data { get; set; }

        #endregion
    }
}
