using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Prirenor.Injection.Attributes;
using Prirenor.Settings;
using System.Text;
using System.Threading;
using Prirenor.UtilCommon.Logger.EventLogCore;
using PrireNor.Commons.Security;
using Vision.Util.String;

namespace Vision.Web.Integration
{
	/// <summary>
	/// WebService helper that allow to Generate a Proxy Class for 
	/// a WebService URL
	/// </summary>
	[Serializable]
	[DefaultInterfaceImplementation(LifetimeScope = LifetimeScopeType.Transient)]
	internal class ProxyClassGenerator : IProxyClassGenerator
	{
		/// <summary>
		/// Used to record a missing svcutil executable before throwing.
		/// </summary>
		private readonly IEventLogService _eventLogService;

		/// <summary>
		/// Constructor
		/// </summary>
		public ProxyClassGenerator(IEventLogService eventLogService)
		{
			_eventLogService = eventLogService;
		}

		/// <summary>
		/// Generates the proxy source code for a web service URL.
		/// </summary>
		/// <param name="prirenorUrl">Destination web service</param>
		/// <param name="proxyPath">Path where the proxy source code file will be generated</param>
		/// <param name="proxyClassName">Proxy class name</param>
		/// <returns>Generated code</returns>
		public string Generate(string projectName, string prirenorUrl, string proxyPath, string proxyClassName, List<string> filenamesCreated, string toolsPath = "")
		{
			try
			{
				StringBuilder arguments = new StringBuilder();

				// Get svcutil path, to generate the *.cs
				if (string.IsNullOrEmpty(toolsPath))
				{
					toolsPath = Prirenor.Settings.CPathManager.PrireNorPaths.GetProjectFolder(Prirenor.Settings.CPathManager.EProjectFolder.Tools, projectName);
				}

				// The utility is picked by OS bitness, not process bitness, so a 32-bit process on
				// 64-bit Windows still runs the x64 tool.
				var exeName = Environment.Is64BitOperatingSystem ? "SvcUtilx64.exe" : "SvcUtilx86.exe";
				var svcUtilPath = Path.Combine(toolsPath, "SVCUTIL");
				svcUtilPath = Path.Combine(svcUtilPath, exeName);

				if (!File.Exists(svcUtilPath))
				{
					var strError = "Couldn't find executable '" + exeName + "' at '" + svcUtilPath + "'. Make sure your Prirenor project installation completed succesfully";
					_eventLogService.WriteErrorInEventLog(strError);
					throw new InvalidOperationException(strError);
				}

				string proxyClassFullPath = Path.Combine(proxyPath, proxyClassName + ".cs");
				string proxyConfigFullPath = Path.Combine(proxyPath, proxyClassName + ".config");

				// Generate command line
				arguments.Append(prirenorUrl);
				// Downloaded schemas are passed as extra inputs so svcutil resolves imports from
				// local copies instead of the network.
				if (filenamesCreated.Exists(match => match.EndsWith(".xsd", true, System.Globalization.CultureInfo.InvariantCulture)))
				{
					//Add the xsd files in /resources
					foreach (string file in filenamesCreated)
					{
						// Quoted so that folders containing spaces survive the command line; names
						// are relative to proxyPath.
						if (file.ToUpper().EndsWith(".XSD"))
							arguments.AppendFormat(" \"{0}\\{1}\"", proxyPath, file);
					}
				}

				//namespace of proxy
				string namespaceProject = proxyPath.Substring(proxyPath.LastIndexOf("\\") + 1);
				// Hashing the folder name yields a valid identifier whatever characters the folder
				// has, and the same folder always maps to the same namespace.
				namespaceProject = string.Format("Proxy_{0}", CAsymmetric.GetSHA256(namespaceProject));

				string xmlTypes = CSettingsFactory.Settings["WebServiceImportXmlTypes"];

				// /l:CS to set de generated source code language to C# (cs). 
				// /out:name and /config:name to prevent the utility to generate a config file
				// When using /n: parameter, the result namespace will be added 'Microsoft.Serialization'. Example: 'Microsoft.Serialization'.InsertName = 'InsertNameProxy'
				// /UseSerializerForFaults : In case of exception, prevent the proxy converts the exception in an anonymous type. /UseSerializerForFaults allow cast the exception as expected on upper layers.
				arguments.AppendFormat(" /l:cs /out:\"{0}\" /config:\"{1}\" /n:\"*,{2}\" /UseSerializerForFaults", proxyClassFullPath, proxyConfigFullPath, namespaceProject);

				// Convert.ToBoolean throws FormatException for values other than true/false, which
				// ends up wrapped in ApplicationException.
				if (!string.IsNullOrEmpty(xmlTypes) && Convert.ToBoolean(xmlTypes))
				{
					arguments.Append(" /importXmlTypes");
				}

				//Generate Proxy
				string errorProcess = String.Empty;
				string resultCode = GenerateProxy(arguments, svcUtilPath, proxyClassFullPath, ref errorProcess);

				// Failure means stderr output and no .cs file. Stderr text alone, with the file
				// present, counts as success.
				if (!string.IsNullOrEmpty(errorProcess) && !File.Exists(proxyClassFullPath))
				{
					//Try again with /wrapped tag if the proxy was uncessfull
					arguments.Append(" /wrapped ");
					errorProcess = string.Empty;
					// The retry keeps every earlier argument and only appends /wrapped.
					resultCode = GenerateProxy(arguments, svcUtilPath, proxyClassFullPath, ref errorProcess);

					if (!string.IsNullOrEmpty(errorProcess) && !File.Exists(proxyClassFullPath))
					{
						throw new Exception(errorProcess);
					}
				}

				// Return services code
				return resultCode;
			}
			catch (Exception ex)
			{
				// Keeps only the inner exception of the caught one, so the caught exception's own
				// stack and type are dropped.
				throw new ApplicationException(ex.Message, ex.InnerException);
			}
		}


		/// <summary>
		/// Generate a client proxy from a WSDL whit svcutil.exe 
		/// <remarks>
		/// Arguments for svcUtili.exe
		/// svcutil [options] file1.wsdl/.xsd/.xml/.discomap... [file2.wsdl/.xsd/.xml/.discomap...
		/// [/out:<generatedFile>] [/config:<configFile>]
		/// [/directory:<outputDirectory>] [/namespace:<targetNamespace>=<clrNamespace>[,
		/// <targetNamespace>=<clrNamespace>...]] [/collectionType:<fully-qualified-type-name>]
		/// [/dictionaryCollectionType:<fully-qualified-type-name>]
		/// [/reference:<path-to-file> ...] [options]
		///
		/// /l:<language> /language:<language>: The programming language into which metadata is imported. Valid values include
		/// "CS" for C# or "VB" for Visual Basic .NET or any language name specified in the registry. When not specified, the
		/// default is C#.
		/// 
		/// /o:<file> /out:<file>:The file where the generated code should be written. If a file name is not specified, the code will be generated to a
		/// file with name of the entity being generated with the appropriate extension.
		/// 
		/// /noStdLib: This switch disables default referencing of assemblies that contain the standard type
		/// information ("mscorlib.dll", "System.dll", and "System.Configuration.dll").
		/// 
		/// /s /sync This option generates synchronous types, meaning ends with 'Sync'; otherwise, the default is asynchronous.
		/// When not specified, the default is asynchronous types.
		/// 
		/// /n /namespace: /n:Microsoft.Samples.Tools=MetsjanprofielSample
		///		The /namespace (short form is /n) option specifies the mapping from the target namespace in WSDL
		///		to the CLR namespace to use when generating code. (Same as #namespace directive in OrgChart) 
		///		The option must be specified in the form of /namespace:targetNamespace=clrNamespace, where targetNamespace
		///		represents the WSDL namespaces and clrNamespace represents one or more CLR namespaces 
		///		where the generated code should be added. 
		///		The mapping specified with /namespace will override target namespace mappings specified in the metadata file 
		///		and the default CLR namespace mappings.
		///		
		/// /n /n:*,<namespace>: To use one CLR namespace for any targetNamespace that was not explicitly 
		///		assigned a mapping using /namespace. (Same as #namespace * OrgChartNamespace)
		/// 
		/// /s /serializer:default|xml|datacontract Default: (DataContractSerializer) The default. /serializer:xml forces XmlSerializer.
		/// 
		/// /importXmlTypes /importXmlTypes This switch enables referencing of existing XMLSerializable types. This only applies when not using DataContractSerializer.
		/// 
		/// /UseSerializerForFaults Make fault parts be serialized using DataContractSerializer instead of them being represented as XmlElements. This allow D.N.Exceptions can be generated on the client.
		/// 
		/// /enableDataBinding - Implement System.ComponentModel.INotifyPropertyChanged on generated types.
		/// 
		/// /forceSchemaImporting - This switch forces schema importing even if such options as svcutil_xs:pageQueries="assemblyOnly" etc
		/// are present in an xsd file that is being referenced in a wsdl document.
		/// </remarks>
		/// </summary>
		private string GenerateProxy(StringBuilder strBuilderArguments, string svcUtilPath, string proxyClassFullPath, ref string processError)
		{
			// Milliseconds; the same limit applies separately to process exit and to each stream
			// drain, so the worst case is about three minutes.
			int processTimeOut = 60000;
			//Execute command line
			using (Process proc = new Process())
			{
				// Checked before anything is started, since the URL and file paths come from
				// outside.
				if (!UtilSecurity.isSecureArgumentForProcess(strBuilderArguments.ToString()))
				{
					throw new Exception("Insecure input arguments.");
				}

				proc.StartInfo.FileName = svcUtilPath;
				proc.StartInfo.Arguments = strBuilderArguments.ToString();
				proc.StartInfo.UseShellExecute = false;
				proc.StartInfo.RedirectStandardOutput = true;
				proc.StartInfo.RedirectStandardError = true;
				proc.StartInfo.CreateNoWindow = true;

				StringBuilder output = new StringBuilder();
				StringBuilder error = new StringBuilder();

				using (AutoResetEvent outputWaitHandle = new AutoResetEvent(false))
				using (AutoResetEvent errorWaitHandle = new AutoResetEvent(false))
				{
					// A null Data marks end of stream. The handle is set then so the wait below
					// knows every line has been captured.
					proc.OutputDataReceived += (sender, e) =>
					{
						if (e.Data == null)
						{
							// The handler can fire after the using block has disposed the handle,
							// for example after a timeout.
							if (!outputWaitHandle.SafeWaitHandle.IsClosed)
							{
								outputWaitHandle.Set();
							}
						}
						else
						{
							output.AppendLine(e.Data);
						}
					};
					proc.ErrorDataReceived += (sender, e) =>
					{
						if (e.Data == null)
						{
							if (!errorWaitHandle.SafeWaitHandle.IsClosed)
							{
								errorWaitHandle.Set();
							}
						}
						else
						{
							error.AppendLine(e.Data);
						}
					};

					proc.Start();

					proc.BeginOutputReadLine();
					proc.BeginErrorReadLine();

					// WaitForExit with a timeout does not wait for async output to finish, hence
					// the explicit waits on both stream handles.
					if (proc.WaitForExit(processTimeOut) &&
									outputWaitHandle.WaitOne(processTimeOut) &&
									errorWaitHandle.WaitOne(processTimeOut))
					{
						processError = error.ToString();

						if (!string.IsNullOrEmpty(processError) && !File.Exists(proxyClassFullPath))
						{
							return string.Empty;
						}

						return GetProxySourceCode(proxyClassFullPath);
					}

					// A process that times out is not killed here; it keeps running after this
					// throws.
					throw new Exception("process timed out.");
				}
			}
		}

		/// <summary>
		/// Reads the generated proxy source code
		/// </summary>
		/// <exception cref="FileNotFoundException">Is thrown if Proxy source file was not found</exception>
		/// <exception cref="Exception">Is thrown some generic exception occurs</exception>
		private string GetProxySourceCode(string proxyClassFullPath)
		{
			return File.ReadAllText(proxyClassFullPath);
		}
	}
}
