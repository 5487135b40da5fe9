using System;
using System.Text;
using System.Net;
using System.IO;
using System.Collections.Generic;
using System.Reflection;
using Prirenor.Injection.Attributes;
using Vision.Web.Integration;
using Prirenor.UtilCommon.Logger.EventLogCore;
using Prirenor.Settings;
using Prirenor.Injection.ServiceLocator;
using Prirenor.Metadata.Interfaces;
using Prirenor.Metadata.Configuration;
using Prirenor.Metadata.Configuration.Environment;
using System.Globalization;
using System.Threading;

namespace Vision.Web
{
    /// <summary>
    /// Facade to hide all submodules and lead the web proxy generation
    /// </summary>
    [Serializable]
    [DefaultInterfaceImplementation(LifetimeScope = LifetimeScopeType.Singleton)]
    internal class ProxyGeneratorFacade : IProxyGeneratorFacade
    {
        /// <summary>
        /// Compared ordinally against the "Edition" setting, so only the exact casing "Cloud"
        /// selects the cloud edition.
        /// </summary>
        private const string Cloudkey = "Cloud";

        private IResourcesProvider _provider = null;
        private IResourcesCopier _copier = null;
        private IProxyClassGenerator _classGenerator = null;
        private IAssemblyGenerator _asmGenerator = null;
        private IEventLogService _eventLogService = null;

        /// <summary>
        /// Initializes a new instance of the ProxyGeneratorFacade class.
        /// </summary>
        /// <param name="provider">Resources provider</param>
        /// <param name="copier">Resources copier</param>
        /// <param name="classGenerator">Gets the wsbdl proxy source code</param>
        /// <param name="asmGenerator">Gets the wsbdl proxy assembly</param>
        public ProxyGeneratorFacade(IResourcesProvider provider, IResourcesCopier copier, IProxyClassGenerator classGenerator,
            IAssemblyGenerator asmGenerator, IEventLogService eventLogService)
        {
            _provider = provider;
            _copier = copier;
            _classGenerator = classGenerator;
            _asmGenerator = asmGenerator;
            _eventLogService = eventLogService;
        }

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
        public Assembly GenerateFromGuidAndMethodName(string url, string guidInterfaceInstance, string methodName, NetworkCredential credential, string serverName, string projectName, ref string resourcesXML, string pathToGenerateFiles, out string configPath, bool alwaysGenerateAssembly = false, string toolsPath = "")
        {
            Assembly result;
            // A fresh GUID name per call keeps forced rebuilds from colliding with an assembly
            // already loaded from the cached path.
            string assemblyName = (alwaysGenerateAssembly) ? Guid.NewGuid().ToString() : null;
            List<string> destinationFiles = new List<string>();

            //Get directory and related dll generated name from proxy generation
            string wsFolderInterfaceName = GetWSProxiesFolderNameFromGuidAndMethodName(guidInterfaceInstance, methodName);
            string previousWsFolderName = wsFolderInterfaceName;
            string completePath = Path.Combine(pathToGenerateFiles, wsFolderInterfaceName);

            string dllPath = (!alwaysGenerateAssembly) ?
                completePath + Path.DirectorySeparatorChar + previousWsFolderName + ".dll" :
                Path.Combine(completePath, assemblyName + ".dll");
            // Strips the ".dll" extension and appends ".config", e.g. "C:\ws\A_b\A_b.dll" gives
            // "C:\ws\A_b\A_b.config".
            configPath = dllPath.Substring(0, dllPath.LastIndexOf('.')) + ".config";

            wsFolderInterfaceName = (alwaysGenerateAssembly) ? assemblyName : wsFolderInterfaceName;

            //If it's the first time i need to download wsdl, create proxy and compile it.
            if (alwaysGenerateAssembly || !File.Exists(dllPath))
            {
                string wsdlComplete = url;
                // Generation and compilation use the GUID name when forced, matching dllPath and
                // configPath.
                _classGenerator.Generate(projectName, wsdlComplete, completePath, wsFolderInterfaceName, destinationFiles, toolsPath);
                result = _asmGenerator.Generate(completePath, wsFolderInterfaceName);
            }
            //If it's not the first time and dlls exist, load compiled dll.
            else if (alwaysGenerateAssembly || File.Exists(dllPath) && !File.Exists(configPath))
            {
                string wsdlComplete = url;
                _classGenerator.Generate(projectName, wsdlComplete, completePath, previousWsFolderName, destinationFiles, toolsPath);
                result = Assembly.LoadFrom(Path.Combine(new[] {
                    completePath + Path.DirectorySeparatorChar + previousWsFolderName + ".dll"
                }));
            }
            else
            {
                result = Assembly.LoadFrom(Path.Combine(new[] {
                    completePath + Path.DirectorySeparatorChar + previousWsFolderName + ".dll"
                }));
            }

            // Cleared on every path so downloaded resources do not leak into the next call on this
            // singleton.
            _provider.Clear();
            return result;
        }

        public Assembly GenerateDownloadingResources(string url, NetworkCredential credential, string serverName, string projectName, ref string resourcesXML, string pathToGenerateFiles, out string configPath, bool alwaysGenerateAssembly = false, string toolsPath = "", bool generateProxy = true, bool? enableServicesStudioKey = null, bool? isCloud = null, WebProxy webProxy = null)
        {
            Assembly result = null;
            string assemblyName = (alwaysGenerateAssembly) ? Guid.NewGuid().ToString() : null;
            List<string> destinationFiles = new List<string>();

            //Get directory and related dll generated name
            string wsFolderName = GetWSProxiesFolderName(url);

            // An explicit argument wins; otherwise "Edition" decides, and only when it is absent
            // is "EngineRunningInCloud" read, defaulting to false.
            bool enableCloud = (enableServicesStudioKey.HasValue) ?
               enableServicesStudioKey.Value : ((CSettingsFactory.Settings["Edition"] != null)
                   ? CSettingsFactory.Settings["Edition"].Equals(Cloudkey, StringComparison.Ordinal)
                   : ((CSettingsFactory.Settings["EngineRunningInCloud"] != null) ? Convert.ToBoolean(CSettingsFactory.Settings["EngineRunningInCloud"]) : false));

            bool isRunninginCloud = false;

            if (enableCloud)
            {
                isRunninginCloud = true;
            }
            else if (isCloud.HasValue && isCloud.Value)
            {
                isRunninginCloud = true;
            }
            else if (EnvironmentConfigurationExtensions.GetCurrentEnvironmentType(GlobalLazyComponentForLegacyCode<IMetadataManager>.Service, GlobalLazyComponentForLegacyCode<IPrirenorInfoManager>.Service) == EnvironmentType.Cloud)
            {
                isRunninginCloud = true;
            }

            //Search if dll already exists and get path
            string basePath = pathToGenerateFiles;
            string completePath = Path.Combine(basePath, wsFolderName);
            string dllPath = (!alwaysGenerateAssembly) ?
                completePath + Path.DirectorySeparatorChar + wsFolderName + ".dll" :
                Path.Combine(completePath, assemblyName + ".dll");
            configPath = dllPath.Substring(0, dllPath.LastIndexOf('.')) + ".config";

            wsFolderName = (alwaysGenerateAssembly) ? assemblyName : wsFolderName;

            //Exception to avoid the threatment of the exists flag with two process and two application (worker, Designer).
            //In Designer on-premise execution mode avoid download wsdl on each run.
            //In Cloud mode avoid generate Assemblies file System.IO.File.Exists(dllPath)
            string generatedPath = Path.Combine(completePath, "GenerateProxy.flag");
            string processingPath = Path.Combine(completePath, "GenerateProxyProcessing.flag");
            bool waiting = false;
            int contWaiting = 0;

            // Another process holds the processing flag; wait in 300 ms steps, giving up after 600
            // steps (about 180 seconds, the "3 minutes" in the message).
            while (File.Exists(processingPath) && !isRunninginCloud)
            {
                // Having waited means the other process produced the proxy, so this call skips
                // generation and loads the existing dll.
                waiting = true;
                Thread.Sleep(300);
                contWaiting++;

                if (contWaiting > 600)
                {
                    throw new Exception(string.Format("The file {0} has been locked for more than 3 minutes, something is wrong. Please deletes {1} in SOA folder and restart the applicacion", processingPath, wsFolderName));
                }
            }

            if (generateProxy)
            {
                //If the file "GenerateProxy.flag" does not exists, the proxy was not generated before and thus is generated in the current execution
                //If waiting is false, this message has not be synchronized before and thus can be reprocessed, in other hand, it will not be processed.
                //Same if it's a cloud environment.
                if ((isRunninginCloud && (alwaysGenerateAssembly || !File.Exists(dllPath))) ||
                    (!isRunninginCloud && (alwaysGenerateAssembly || !waiting && !File.Exists(dllPath) && !File.Exists(generatedPath))))
                {
                    if (!isRunninginCloud)
                    {
                        if (!Directory.Exists(completePath))
                        {
                            Directory.CreateDirectory(completePath);
                        }

                        // Written before downloading so concurrent callers block in the wait loop
                        // until this generation finishes.
                        createFlagFile(processingPath);
                    }

                    try
                    {
                        //Get wsdl files and store it in WS folder
                        Dictionary<string, string> files = _provider.RequestWSDLData(url, credential, ref resourcesXML, webProxy);
                        // The copier may return a different folder, so dllPath and configPath are
                        // recomputed from its result below.
                        completePath = _copier.CopyResourcesInDestinyPath(files, serverName, wsFolderName, pathToGenerateFiles, projectName, destinationFiles, assemblyName);

                        dllPath = (!alwaysGenerateAssembly) ?
                            completePath + Path.DirectorySeparatorChar + wsFolderName + ".dll" :
                            Path.Combine(completePath, assemblyName + ".dll");
                        configPath = dllPath.Substring(0, dllPath.LastIndexOf('.')) + ".config";

                        //Generates proxy
                        StringBuilder wsdls = new StringBuilder();
                        string wsdlComplete;
                        // Each .wsdl file is appended as a quoted, space-separated path, e.g. `
                        // "C:\ws\A\svc.wsdl"`; with no .wsdl files the string stays empty.
                        if (destinationFiles.Exists(match => match.EndsWith(".wsdl", true, CultureInfo.InvariantCulture)))
                        {
                            foreach (string file in destinationFiles)
                            {
                                if (file.ToUpper().EndsWith(".WSDL"))
                                    wsdls.AppendFormat(" \"{0}\\{1}\"", completePath, file);
                            }
                        }

                        wsdlComplete = wsdls.ToString();
                        try
                        {
                            _classGenerator.Generate(projectName, wsdlComplete, completePath, wsFolderName, destinationFiles, toolsPath);
                            result = _asmGenerator.Generate(completePath, wsFolderName);
                        }
                        catch (Exception error)
                        {
                            // Logged with its stack trace before rethrowing, so the failure is
                            // recorded even if the caller swallows it.
                            string errorMessage = error.Message + "\r\n" + error.StackTrace;
                            _eventLogService.WriteErrorInEventLog(errorMessage);
                            throw;
                        }

                        //Create flag file (if the process was successfull and not in a cloud environment)
                        if (!isRunninginCloud)
                        {
                            // Written only after a successful compile; a failed run leaves no done
                            // flag, so a later call can retry.
                            createFlagFile(generatedPath);
                        }
                    }
                    finally
                    {
                        // Always removed, even on failure, so waiting processes are released
                        // rather than timing out.
                        if (File.Exists(processingPath))
                        {
                            File.Delete(processingPath);
                        }
                    }
                }
                else
                {
                    result = Assembly.LoadFrom(Path.Combine(new[] {
                        completePath + Path.DirectorySeparatorChar + wsFolderName + ".dll"
                    }));
                }

                _provider.Clear();
            }
            else
            {
                // Only refreshes resourcesXML through the ref argument; no assembly is produced
                // and null is returned.
                _provider.RequestWSDLData(url, credential, ref resourcesXML, webProxy);
            }

            return result;
        }

        /// <summary>
        /// Duplicate of GenerateDownloadingResources keyed by GUID and method name; changes to the
        /// flag protocol must be made in both.
        /// </summary>
        public Assembly GenerateDownloadingResourcesFromGuid(string url, string guidInterfaceInstance, string methodName, NetworkCredential credential, string serverName, string projectName, ref string resourcesXML, string pathToGenerateFiles, out string configPath, bool alwaysGenerateAssembly = false, string toolsPath = "", bool generateProxy = true, bool? enableServicesStudioKey = null, bool? isCloud = null, WebProxy webProxy = null)
        {
            Assembly result = null;
            string assemblyName = (alwaysGenerateAssembly) ? Guid.NewGuid().ToString() : null;
            List<string> destinationFiles = new List<string>();

            //Get directory and related dll generated name
            string wsFolderName = GetWSProxiesFolderNameFromGuidAndMethodName(guidInterfaceInstance, methodName);

            bool enableCloud = (enableServicesStudioKey.HasValue) ?
               enableServicesStudioKey.Value : ((CSettingsFactory.Settings["Edition"] != null)
                   ? CSettingsFactory.Settings["Edition"].Equals(Cloudkey, StringComparison.Ordinal)
                   : ((CSettingsFactory.Settings["EngineRunningInCloud"] != null) ? Convert.ToBoolean(CSettingsFactory.Settings["EngineRunningInCloud"]) : false));

            bool isRunninginCloud = false;

            if (enableCloud)
            {
                isRunninginCloud = true;
            }
            else if (isCloud.HasValue && isCloud.Value)
            {
                isRunninginCloud = true;
            }
            else if (EnvironmentConfigurationExtensions.GetCurrentEnvironmentType(GlobalLazyComponentForLegacyCode<IMetadataManager>.Service, GlobalLazyComponentForLegacyCode<IPrirenorInfoManager>.Service) == EnvironmentType.Cloud)
            {
                isRunninginCloud = true;
            }

            //Search if dll already exists and get path
            string basePath = pathToGenerateFiles;
            string completePath = Path.Combine(basePath, wsFolderName);
            string dllPath = (!alwaysGenerateAssembly) ?
                completePath + Path.DirectorySeparatorChar + wsFolderName + ".dll" :
                Path.Combine(completePath, assemblyName + ".dll");
            configPath = dllPath.Substring(0, dllPath.LastIndexOf('.')) + ".config";

            wsFolderName = (alwaysGenerateAssembly) ? assemblyName : wsFolderName;

            //Exception to avoid the threatment of the exists flag with two process and two application (worker, Designer).
            //In Designer on-premise execution mode avoid download wsdl on each run.
            //In Cloud mode avoid generate Assemblies file System.IO.File.Exists(dllPath)
            string generatedPath = Path.Combine(completePath, "GenerateProxy.flag");
            string processingPath = Path.Combine(completePath, "GenerateProxyProcessing.flag");
            bool waiting = false;
            int contWaiting = 0;

            // Same 300 ms by 600 polling limit as the URL-based variant.
            while (File.Exists(processingPath) && !isRunninginCloud)
            {
                waiting = true;
                Thread.Sleep(300);
                contWaiting++;

                if (contWaiting > 600)
                {
                    throw new Exception(string.Format("The file {0} has been locked for more than 3 minutes, something is wrong. Please deletes {1} in SOA folder and restart the applicacion", processingPath, wsFolderName));
                }
            }

            if (generateProxy)
            {
                //If the file "GenerateProxy.flag" does not exists, the proxy was not generated before and thus is generated in the current execution
                //If waiting is false, this message has not be synchronized before and thus can be reprocessed, in other hand, it will not be processed.
                //Same if it's a cloud environment.
                if ((isRunninginCloud && (alwaysGenerateAssembly || !File.Exists(dllPath))) ||
                    (!isRunninginCloud && (alwaysGenerateAssembly || !waiting && !File.Exists(dllPath) && !File.Exists(generatedPath))))
                {
                    if (!isRunninginCloud)
                    {
                        if (!Directory.Exists(completePath))
                        {
                            Directory.CreateDirectory(completePath);
                        }

                        // Processing flag is set before any download so other processes block
                        // until this one finishes.
                        createFlagFile(processingPath);
                    }

                    try
                    {
                        //Get wsdl files and store it in WS folder
                        Dictionary<string, string> files = _provider.RequestWSDLData(url, credential, ref resourcesXML, webProxy);
                        completePath = _copier.CopyResourcesInDestinyPath(files, serverName, wsFolderName, pathToGenerateFiles, projectName, destinationFiles, assemblyName);

                        dllPath = (!alwaysGenerateAssembly) ?
                            completePath + Path.DirectorySeparatorChar + wsFolderName + ".dll" :
                            Path.Combine(completePath, assemblyName + ".dll");
                        configPath = dllPath.Substring(0, dllPath.LastIndexOf('.')) + ".config";

                        //Generates proxy
                        StringBuilder wsdls = new StringBuilder();
                        string wsdlComplete;
                        if (destinationFiles.Exists(match => match.EndsWith(".wsdl", true, CultureInfo.InvariantCulture)))
                        {
                            foreach (string file in destinationFiles)
                            {
                                if (file.ToUpper().EndsWith(".WSDL"))
                                    wsdls.AppendFormat(" \"{0}\\{1}\"", completePath, file);
                            }
                        }

                        wsdlComplete = wsdls.ToString();
                        try
                        {
                            _classGenerator.Generate(projectName, wsdlComplete, completePath, wsFolderName, destinationFiles, toolsPath);
                            result = _asmGenerator.Generate(completePath, wsFolderName);
                        }
                        catch (Exception error)
                        {
                            string errorMessage = error.Message + "\r\n" + error.StackTrace;
                            _eventLogService.WriteErrorInEventLog(errorMessage);
                            throw;
                        }

                        //Create flag file (if the process was successfull and not in a cloud environment)
                        if (!isRunninginCloud)
                        {
                            createFlagFile(generatedPath);
                        }
                    }
                    finally
                    {
                        // Removed in finally so a failed generation does not hold other processes
                        // in the wait loop.
                        if (File.Exists(processingPath))
                        {
                            File.Delete(processingPath);
                        }
                    }
                }
                else
                {
                    result = Assembly.LoadFrom(Path.Combine(new[] {
                        completePath + Path.DirectorySeparatorChar + wsFolderName + ".dll"
                    }));
                }

                _provider.Clear();
            }
            else
            {
                _provider.RequestWSDLData(url, credential, ref resourcesXML, webProxy);
            }

            return result;
        }

        /// <summary>
        /// Created a flag file with the current message handling the process
        /// </summary>
        /// <param name="path"></param>
        private static void createFlagFile(string path)
        {
            try
            {
                // Overwrites any existing file; only its presence matters, the "1" content is
                // never read here.
                using (StreamWriter sw = new StreamWriter(path, false))
                {
                    sw.Write("1");
                    sw.Close();
                }
            }
            catch (IOException error)
            {
                // Only IOException is wrapped; other failures such as access denied propagate
                // unchanged.
                throw new Exception("Exception in Proxy Generator " + error.Message, error);
            }
        }

        /// <summary>
        /// Gets the unique web service folder name (location) from a url
        /// </summary>
        /// <param name="url">URL to parse</param>
        /// <returns>web service filder name</returns>
        private string GetWSProxiesFolderName(string url)
        {
            StringBuilder destinationFolder = new StringBuilder(url);
            destinationFolder.Replace("\\", "/");

            //Get host and port of the url
            if (destinationFolder.ToString().StartsWith("http://") || destinationFolder.ToString().StartsWith("https://"))
            {
                destinationFolder.Replace("http://", "");
                destinationFolder.Replace("https://", "");
            }

            // Keeps host, port and the whole path, e.g. "host:8080/svc/a.asmx?wsdl" yields
            // "host:8080" and "/svc/a.asmx?wsdl", then "host8080_svc_aasmxwsdl" after stripping,
            // so services whose paths end alike get folders of their own. A URL with no "/" makes
            // IndexOf return -1 and Substring throw.
            string portion = destinationFolder.ToString().Substring(0, destinationFolder.ToString().IndexOf("/"));
            string wsdlName = destinationFolder.ToString().Substring(destinationFolder.ToString().IndexOf("/"), destinationFolder.Length - destinationFolder.ToString().IndexOf("/"));
            destinationFolder = new StringBuilder(portion + wsdlName);
            // Removes characters that are not valid in Windows folder names, plus ".", "-" and
            // "=".
            destinationFolder.Replace(".", "");
            destinationFolder.Replace("/", "_");
            destinationFolder.Replace(":", "");
            destinationFolder.Replace("*", "");
            destinationFolder.Replace("?", "");
            destinationFolder.Replace("\"", "");
            destinationFolder.Replace("<", "");
            destinationFolder.Replace(">", "");
            destinationFolder.Replace("|", "");
            destinationFolder.Replace("-", "");
            destinationFolder.Replace("=", "");

            return destinationFolder.ToString();
        }

        /// <summary>
        /// Gets the unique web service folder name (location) from a guid and operation name
        /// </summary>
        /// <param name="guidInterfaceInstance"></param>
        /// <param name="methodName"></param>
        /// <returns>web service folder name</returns>
        private string GetWSProxiesFolderNameFromGuidAndMethodName(string guidInterfaceInstance, string methodName)
        {
            // Strings are immutable and the Replace results below are discarded, so the name is
            // returned exactly as concatenated.
            string destinationFolder = guidInterfaceInstance + "_" + methodName;

            destinationFolder.Replace(".", "");
            destinationFolder.Replace("/", "_");
            destinationFolder.Replace(":", "");
            destinationFolder.Replace("*", "");
            destinationFolder.Replace("?", "");
            destinationFolder.Replace("\"", "");
            destinationFolder.Replace("<", "");
            destinationFolder.Replace(">", "");
            destinationFolder.Replace("|", "");
            destinationFolder.Replace("-", "");
            destinationFolder.Replace("=", "");

            return destinationFolder;
        }
    }
}
