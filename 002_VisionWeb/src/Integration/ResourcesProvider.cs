using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Xml;
using Prirenor.Injection.Attributes;

namespace Vision.Web.Integration
{
	/// <summary>
	/// Service provider class, this class provides the functionality to contact a web service.
	/// </summary>
    [Serializable]
    [DefaultInterfaceImplementation(LifetimeScope = LifetimeScopeType.Transient)]
	internal class ResourcesProvider : IResourcesProvider
	{

		#region Constructors

		/// <summary>
		/// Constructor
		/// </summary>
		public ResourcesProvider(IResourceRequester requester)
		{
			_requester = requester;
		}

		#endregion

		#region Private constants

		private string _realURL;
		/// <summary>
		/// Public and mutable; it holds the credential from the last WSDL request and is sent only
		/// to schema URLs on the same origin.
		/// </summary>
		public NetworkCredential _credential = null;
		private int _consecutiveId;
		private readonly IResourceRequester _requester;

		/// <summary>
		/// Private constant value which search all xsd's import, 
		/// wsdl import and include (all includes are necessary because
		/// in great part of the cases there are referenced to resources 
		/// not accessible for any reason to the library defined in soapLibPath).
		/// </summary>
		private const string _searchXPath = "descendant::xsd:import | descendant::wsdl:import | descendant::xsd:include | descendant::wsdl:include";

		/// <summary>
		/// Namespaces whose schemas will be dowloaded 
		/// WSI is the namespace which defines SOAP, WSDL, XSD... (Organitzations who set standards: Microsoft, Zmlsoap, w3c...)
		/// </summary>
		private const string _namespacesForDownload = "schemas.microsoft.com|schemas.xmlsoap.org|www.w3.org";

		/// <summary>
		/// The resource files
		/// </summary>
		private Dictionary<string, string> _resourceFiles = new Dictionary<string, string>();

		/// <summary>
		/// The imported schemas
		/// </summary>
		private Dictionary<string, string> _importedSchemas = new Dictionary<string, string>();

		#endregion

		#region Public Properties

		/// <summary>
		/// Gets the most updated URI for the web service
		/// </summary>
		public string RealURL
		{
			get { return _realURL; }
		}
		#endregion

		#region Public methods

		/// <summary>
		/// Downloq the WSDL for current web service
		/// </summary>
		/// <param name="credential">The user credential</param>
		/// <param name="resourceXML">Current resorce XML</param>
		/// <param name="realURL">The service url</param>
		/// <param name="webProxy">Defines a webProxy for reaching the target url</param>
		/// <returns>The resource files</returns>
		/// <exception cref="NotSupportedException">Is thrown when a not supported data exception was found</exception>
		public Dictionary<string, string> RequestWSDLData(string realURL, NetworkCredential credential, ref string resourceXML, WebProxy webProxy)
		{

			// Request resource WSDL and XSD's (by recursive way all imports are loaded)
			_consecutiveId = 0;
			// State is per call; reusing one instance for two services would otherwise mix up
			// their files and the id counter.
			_resourceFiles.Clear();
			_importedSchemas.Clear();

			//If resources were uploaded, then load them
			if (!string.IsNullOrEmpty(resourceXML))
			{
				// With a cached resource XML no network access happens, and RealURL keeps its
				// previous value.
				LoadResources(resourceXML);
				return _resourceFiles;
			}

			// If not ,it will try to get resources from supplied real url.
			_realURL = AddWSDLAtTheEndOfURL(realURL);
			_credential = credential;
			var response = _requester.DoRequest(_realURL, credential, webProxy);
			LoadResourceFiles(response, webProxy);

			// Build full resource XML
			BuildFullResourceXML(ref resourceXML);

			return _resourceFiles;
		}

		public void Clear()
		{
			_resourceFiles.Clear();
			_importedSchemas.Clear();
		}

		/// <summary>
		/// Load each resource in Dictionary
		/// </summary>
		/// <param name="resourceXML">The XML string containing resources information</param>
		/// <exception cref="NotSupportedException">If resource XML is invalid</exception>
		private void LoadResources(string resourceXML)
		{
			try
			{
				//Loads resource XML string in XmlDocumnet object
				var resourceDoc = new XmlDocument();
				resourceDoc.XmlResolver = null;
				resourceDoc.LoadXml(resourceXML);

				//If wsdl only has a root, then it is the main wsdl file
				if (resourceDoc.SelectSingleNode("Resources") == null)
				{
					// A bare WSDL with no Resources wrapper is stored as the main file under the
					// key the downloader uses for it.
					_resourceFiles.Add("wsdl0.wsdl", resourceXML);
				}
				else
				{
					var firstLevelElements = resourceDoc.SelectNodes("Resources/child::*");

					// Adding resource's to dictionary
					for (var i = 0; i < firstLevelElements.Count; i++)
					{
						string key;
						// Files are classified by whether the WSDL namespace appears anywhere in
						// the element, so a schema that mentions it would be stored as a WSDL. The
						// index i keeps keys unique across both kinds.
						if (firstLevelElements[i].OuterXml.Contains("http://schemas.xmlsoap.org/wsdl/"))
						{
							key = String.Format("wsdl{0}.wsdl", i);
						}
						else
						{
							key = String.Format("xsd{0}.xsd", i);
						}

						_resourceFiles.Add(key, firstLevelElements[i].InnerXml);
					}
				}
			}
			catch (Exception ex)
			{
				throw new NotSupportedException(ex.Message, ex.InnerException);
			}
		}

		/// <summary>
		/// Concatenates '?wsdl' at the end of the URL in case terminates with "asmx" or "svc"
		/// </summary>
		/// <param name="realURL">The target url</param>
		/// <returns>The updated URL</returns>
		private string AddWSDLAtTheEndOfURL(string realURL)
		{
			//If url ends with asmx or svc, wsdl tag is needed to call webmethod
			if (realURL.Trim().EndsWith(".asmx", true, System.Globalization.CultureInfo.InvariantCulture) ||
			    realURL.Trim().EndsWith(".svc", true, System.Globalization.CultureInfo.InvariantCulture))
			{
			    realURL = realURL + "?wsdl";
			}
			return realURL;
		}

		/// <summary>
		/// Loads the resource files requesting also for all referenced schemas
		/// </summary>
		/// <param name="response">Response text</param>
		/// <exception cref="NotSupportedException">If resources files are invalid</exception>
		private void LoadResourceFiles(string response, WebProxy webProxy)
		{
			try
			{
				var document = new XmlDocument();
				document.XmlResolver = null;
                
				document.LoadXml(response);

				//Imports all xsd childs schemas
				ImportSchemas(document, _realURL, "wsdl0.wsdl", webProxy);
			}
			catch (Exception ex)
			{
				throw new NotSupportedException(ex.Message, ex.InnerException);
			}
		}

		/// <summary>
		/// Rebuilds the resource files to ensure the WS wsdl file would be the first file
		/// in the collection.
		/// </summary>
		/// <param name="originalwsdl">The original wsdl file</param>
		/// <param name="newMainWsdl">The new main wsdl name</param>
		private void RebuildResourceFiles(string originalwsdl, string newMainWsdl)
		{
			var newResourceFiles = new Dictionary<string, string>();

			// Assumes the first key in enumeration order is the one being replaced.
			newResourceFiles.Add(newMainWsdl, _resourceFiles[originalwsdl]);
			var i = 0;
			foreach (var key in _resourceFiles.Keys)
			{
				// Add each resource into the new resource dictionary
				if (i != 0)
					newResourceFiles.Add(key, _resourceFiles[key]);

				i++;
			}

			_resourceFiles = newResourceFiles;
		}

		/// <summary>
		/// This method checks wdsl or xsd document and downloads all resources.
		/// </summary>
		/// <param name="xml">The xml document</param>
		/// <param name="resourceURL">The URL to download the resource</param>
        /// <param name="resourceName">The file name</param>
        /// <param name="webProxy">Defines a webProxy for reaching the target url</param>
		private void ImportSchemas(XmlDocument xml, string resourceURL, string resourceName, WebProxy webProxy)
		{
			var namespaces = _namespacesForDownload.Split('|');

			// Create a namespace manager and add the namespaces to it
			var namespaceManager = GetNameSpaceManager(xml);

			// Search import nodes
			var nodeList = xml.SelectNodes(_searchXPath, namespaceManager);

			// Added before recursing so the document is present under its name. It is stored again
			// at the end once its import attributes point to local names.
			_resourceFiles.Add(resourceName, xml.OuterXml);

			// if there is any import inside the current resource, then download this resource
			if (nodeList.Count > 0)
			{
				//For each import node, load their childs schemas
				foreach (XmlNode importNode in nodeList)
				{
					var importAttributes = new List<XmlAttribute>();

					// Get the attribute reference
					if (importNode.Attributes != null)
					{
						//Gets schema attributes (either schemaLocation, location or namespace depending on node name)
						var attrib = importNode.Attributes["schemaLocation"] != null
										 ? importNode.Attributes["schemaLocation"]
										 : importNode.Attributes["location"] != null
											   ? importNode.Attributes["location"]
											   : importNode.Attributes["namespace"] != null
													 ? importNode.Attributes["namespace"]
													 : null;

						// The fallback branch iterates the still-empty list, so a node with none
						// of the three attributes adds nothing.
						if (attrib != null)
						{
							importAttributes.Add(attrib);
						}
						else
						{
							foreach (XmlAttribute xmlAttribute in importAttributes)
							{
								importAttributes.Add(xmlAttribute);
							}
						}
					}

					// Found xml shema file resources
					var itImportAttributes = importAttributes.GetEnumerator();
					while (itImportAttributes.MoveNext())
					{
						var attrib = itImportAttributes.Current;

						var isNamespaceToDownload = false;
						var attribName = "schemaLocation";

						//region Search for namespaces to import
						isNamespaceToDownload = attrib.Name.ToLower().EndsWith("namespace")
												&& !string.IsNullOrEmpty(attrib.Value)
												&& attrib.Value.ToLower().StartsWith("http://")
												&& namespaces.Where(ns => attrib.Value.ToLower().Contains(ns)).Any();

						// Filter by downloadable namespaces
						if (attrib.Name.ToLower().EndsWith("location"))
						{
							attribName = attrib.Name;
						}
						else if (isNamespaceToDownload)
						{
							attribName = attrib.Name;
						}
						else
						{
							continue;
						}

						//Gets schema location from importNode
						var schemaLocation = GetSchemaLocation(resourceURL, importNode, attribName);

						// If the schema already exists, don't download it again
						if (_importedSchemas.ContainsKey(schemaLocation))
						{
							// Repeated references reuse the local name, which also stops recursion
							// on circular imports.
							importNode.Attributes[attribName].Value = _importedSchemas[schemaLocation];
							continue;
						}

						//Gets resource
						var resource = string.Empty;

						if (!isNamespaceToDownload)
						{
							// Credentials go only to the service's own scheme, host and port, so
							// they are not sent to third-party schema hosts.
							resource = _requester.DoRequest(schemaLocation, IsSameOriginAsService(schemaLocation) ? _credential : null, webProxy);
						}
						else
						{
							try
							{
								// Standard schemas are optional; a failed fetch is swallowed and
								// the import is left pointing to its remote value.
								resource = _requester.DoRequest(schemaLocation, null, webProxy);
							}
							catch (Exception)
							{
							}
						}

						//If the resource could not be retrieved, then skip it
						if (string.IsNullOrEmpty(resource))
						{
							continue;
						}

						//Loads imported schemas
						var resourceDocument = new XmlDocument();
						resourceDocument.XmlResolver = null;
						resourceDocument.LoadXml(resource);

						// Get the new name to save the resource
						var resourceName_ = GetResourceName(resource, schemaLocation);
						// Registered before recursing so nested references back to this location
						// resolve to the local name.
						_importedSchemas.Add(schemaLocation, resourceName_);

						// if the resource is already downloaded, then dont do anything
						var strXmlResource = resourceDocument.OuterXml;
						// Identical content fetched from a different URL is stored once and shared
						// by name.
						if (!_resourceFiles.ContainsValue(strXmlResource))
						{
							ImportSchemas(resourceDocument, schemaLocation, resourceName_, webProxy);

							// Update the import reference, to get the new local reference
							importNode.Attributes[attribName].Value = resourceName_;
						}
						else
						{
							resourceName_ = _resourceFiles.First(r => r.Value == strXmlResource).Key;
							_importedSchemas[schemaLocation] = resourceName_;
							importNode.Attributes[attribName].Value = resourceName_;
						}
						// Only the first usable attribute of each node is processed.
						break;
					}
				}
			}

			// Overwrites the earlier entry so the stored text includes the rewritten local
			// references.
			_resourceFiles[resourceName] = xml.OuterXml;
		}

		private string GetResourceName(string resource, string schemaLocation)
		{
			// The match is case-sensitive. Names without a known extension are sniffed: a
			// "definitions " element before the WSDL namespace makes it a WSDL.
			if (schemaLocation.EndsWith(".xsd"))
				return string.Format("xsd{0}.xsd", ++_consecutiveId);

			if (schemaLocation.EndsWith(".wsdl"))
				return string.Format("wsdl{0}.wsdl", ++_consecutiveId);

			var index = resource.IndexOf("http://schemas.xmlsoap.org/wsdl/", StringComparison.InvariantCulture);
			// Substring(0, index + 1) only reaches one character into the namespace, enough to
			// include the tag that declares it.
			if (index != -1 && resource.Substring(0, index + 1).Contains("definitions "))
				return string.Format("wsdl{0}.wsdl", ++_consecutiveId);

			return string.Format("xsd{0}.xsd", ++_consecutiveId);
		}

		/// <summary>
		/// Tranforms the relative url of schemaLocation into its global form
		/// This method takes frequently that the import schemaLocation is a relative
		/// reference (eg. "../wsdl.wsdl"). This method tranforms this kind of relative
		/// references into absolute ones (eg. "http://localost/sample/wsdl.wsdl").
		/// </summary>
		/// <param name="resourceURL">url resource from which importNode was found</param>
		/// <param name="importNode">importNode that contains "schemaLocation" attribute,
		/// whose absolute value is required</param>
		/// <returns>The schema location in absolute url</returns>
        private string GetSchemaLocation(string resourceURL, XmlNode importNode, string attribName)
		{
			var schemaLocation = importNode.Attributes[attribName].Value;

			if (UrlIsRelative(schemaLocation))
			{
				// To fix operating system compatiility CR
				resourceURL = resourceURL.Replace("\\", "/");

				// Get the parent url
				var parentUrl = resourceURL.Substring(0, resourceURL.LastIndexOf("/"));

				// Build new url
				schemaLocation = string.Format("{0}/{1}", parentUrl, schemaLocation);
			}

			return schemaLocation;
		}

		/// <summary>
		/// Checks if the location has the same scheme, host and port as the service url
		/// </summary>
		/// <param name="location">Absolute location of the resource</param>
		/// <returns>True when the location belongs to the service host</returns>
		private bool IsSameOriginAsService(string location)
		{
			Uri serviceUri;
			Uri locationUri;
			if (!Uri.TryCreate(_realURL, UriKind.Absolute, out serviceUri) ||
			    !Uri.TryCreate(location, UriKind.Absolute, out locationUri))
			{
				return false;
			}

			// Compares scheme, host and port case-insensitively; the path is ignored.
			return Uri.Compare(serviceUri, locationUri, UriComponents.SchemeAndServer,
				UriFormat.SafeUnescaped, StringComparison.OrdinalIgnoreCase) == 0;
		}

		/// <summary>
		/// Checks if the location is a relative reference
		/// </summary>
		/// <param name="schemaLocation">schemaLocation relative to the current document</param>
		/// <returns></returns>
		private bool UrlIsRelative(string schemaLocation)
		{
			// Anything not starting with "http", "https" included, counts as relative, so "ftp:"
			// or "//host" references are treated as relative paths.
			return !schemaLocation.ToUpper().StartsWith("HTTP");
		}

		/// <summary>
		/// Build the namespace manager
		/// </summary>
		/// <param name="wsdl">The wsdl document</param>
		/// <returns>The namespace manager</returns>
		private XmlNamespaceManager GetNameSpaceManager(XmlDocument wsdl)
		{
			var namespaceManager = new XmlNamespaceManager(wsdl.NameTable);
			namespaceManager.AddNamespace("wsdl", "http://schemas.xmlsoap.org/wsdl/");
			namespaceManager.AddNamespace("xsd", "http://www.w3.org/2001/XMLSchema");
			return namespaceManager;
		}

		/// <summary>
		/// Update the resource XML attibute, puts a value agains previous state
		/// </summary>
		/// <param name="resourceXML">Update from XML resource</param>
		private void BuildFullResourceXML(ref string resourceXML)
		{
			var doc = new XmlDocument();
			doc.XmlResolver = null;
			doc.LoadXml("<Resources></Resources>");

			var root = doc.FirstChild;

			foreach (var key in _resourceFiles.Keys)
			{
				var value = _resourceFiles[key];
				var filename = key;

				// Remove xml declaration statement from the resource file
				value = RemoveResourceXmlDeclaration(value);

				// Get node name
				var nodeName = filename.Substring(0, filename.IndexOf('.'));
				var node = doc.CreateElement(nodeName);
				node.InnerXml = value;
				root.AppendChild(node);
			}

			resourceXML = doc.OuterXml;
		}

		/// <summary>
		/// Remove the xml declaration statement
		/// </summary>
		/// <param name="currentResource">The resource file</param>
		/// <returns>THe new resource</returns>
		private string RemoveResourceXmlDeclaration(string currentResource)
		{
			if (currentResource.StartsWith("<?xml version"))
			{
				// Cuts through the first ">", which closes the declaration.
				var xmlDeclarationEndingIndex = currentResource.IndexOf(">");
				currentResource = currentResource.Remove(0, xmlDeclarationEndingIndex + 1);
			}
			return currentResource;
		}

		#endregion
	}
}
