using System.Collections.Generic;

namespace Vision.Web.Integration
{
    /// <summary>
    /// Generates the proxy source code of a web service with the svcutil tool.
    /// </summary>
    internal interface IProxyClassGenerator
    {
        /// <summary>
        /// Writes proxyClassName.cs and proxyClassName.config into proxyPath; gives the source code.
        /// </summary>
        string Generate(string projectName, string prirenorUrl, string proxyPath, string proxyClassName, List<string> filenamesCreated, string toolsPath = "");
    }
}
