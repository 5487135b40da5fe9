using System.Collections.Generic;
using System.Net;

namespace Vision.Web.Integration
{
    /// <summary>
    /// Downloads a web service's description with every schema it imports.
    /// </summary>
    internal interface IResourcesProvider
    {
        /// <summary>
        /// The service description and its schemas by file name, the main WSDL first; resourceXML
        /// takes them all in one Resources document.
        /// </summary>
        Dictionary<string, string> RequestWSDLData(string realURL, NetworkCredential credential, ref string resourceXML, WebProxy webProxy);

        /// <summary>
        /// Forgets the resources of the last request.
        /// </summary>
        void Clear();
    }
}
