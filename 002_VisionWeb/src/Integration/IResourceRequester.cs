using System.Net;

namespace Vision.Web.Integration
{
    /// <summary>
    /// Gets the text of a URL.
    /// </summary>
    internal interface IResourceRequester
    {
        /// <summary>
        /// The text the URL answers, reached with the credentials and through the proxy when given.
        /// </summary>
        string DoRequest(string url, NetworkCredential credentials, WebProxy webProxy = null);
    }
}
