using System.Linq;
using System.Net;
using System.Reflection;

namespace Vision.Web
{
    /// <summary>
    /// Facade to hide all submodules and lead the web proxy generation
    /// </summary>
    public interface IProxyGeneratorFacade
    {
        /// <summary>
        /// Generetes a dll from a wsdl url
        /// </summary>
        /// <param name="url">URL to get the wsdl</param>
        /// <param name="credential">Credential object to get the wsdl (if required)</param>
        /// <param name="serverName">System web root. To determine the web proxy generated path</param>
        /// <param name="projectName">Process guid name. To determine the web proxy generated path</param>
        /// <param name="resourcesXML">XML to define all sources</param>
        /// <param name="pathToGenerateFiles">Path to generate the wsdl related files</param>
        /// <param name="alwaysGenerateAssembly">Flag to always generate assemblies</param>
        /// <param name="toolsPath">Proxy generator tools path</param>
        /// <returns>Generated assembly</returns>
        Assembly GenerateFromGuidAndMethodName(string url, string guidInterfaceInstance, string methodName, NetworkCredential credential, string serverName, string projectName, ref string resourcesXML, string pathToGenerateFiles, out string configPath, bool alwaysGenerateAssembly = false, string toolsPath = "");

        /// <summary>
        /// Resolves the proxy folder from the URL; generateProxy false only downloads the service
        /// description and returns null.
        /// </summary>
        Assembly GenerateDownloadingResources(string url, NetworkCredential credential, string serverName, string projectName, ref string resourcesXML, string pathToGenerateFiles, out string configPath, bool alwaysGenerateAssembly = false, string toolsPath = "", bool generateProxy = true, bool? enableServicesStudioKey = null, bool? isCloud = null, WebProxy webProxy = null);

        /// <summary>
        /// Same flow as GenerateDownloadingResources, but the folder is named from the GUID and
        /// method name instead of the URL.
        /// </summary>
        Assembly GenerateDownloadingResourcesFromGuid(string url, string guidInterfaceInstance, string methodName, NetworkCredential credential, string serverName, string projectName, ref string resourcesXML, string pathToGenerateFiles, out string configPath, bool alwaysGenerateAssembly = false, string toolsPath = "", bool generateProxy = true, bool? enableServicesStudioKey = null, bool? isCloud = null, WebProxy webProxy = null);
    }
}
