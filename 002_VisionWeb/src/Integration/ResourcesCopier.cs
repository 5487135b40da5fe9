using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using Prirenor.Injection.Attributes;
using System.Security;

namespace Vision.Web.Integration
{
	/// <summary>
	/// Copies web service resource files to the destination folder.
	/// </summary>
	[Serializable]
	[DefaultInterfaceImplementation(LifetimeScope = LifetimeScopeType.Transient)]
	internal class ResourcesCopier : IResourcesCopier
	{
		#region Public methods

		/// <summary>
		/// Copy the resource files to the path where will be generated the final files.
		/// </summary>
		/// <param name="resourceFiles">The collection of resource files.</param>
		public string CopyResourcesInDestinyPath(Dictionary<string, string> resourceFiles, string serverName, string proxyFolderName, string pathToGenerateFiles, string projectName, List<string> filenamesCreated, string filenameToUse = "")
		{
			var prirenorWSFolder = Path.Combine(pathToGenerateFiles, proxyFolderName);
			
			//Create Service folder (if not already exists) where will be stored XSD and WSDL data that the service needs
			if (!Directory.Exists(prirenorWSFolder))
			{
				Directory.CreateDirectory(prirenorWSFolder);
			}

			// Copy resource files into WS folder
			CopyResourceFilesIntoWSFolder(prirenorWSFolder, resourceFiles, filenamesCreated, filenameToUse);

			return prirenorWSFolder;
		}

		/// <summary>
		/// Copy each resource file into WS folder
		/// </summary>
		/// <param name="prirenorWSFolder">The Prirenor folder</param>
		/// <param name="resourceFiles">The collection of resource files.</param>
		/// <param name="filenamesCreated">The filenames of created resources.</param>
		/// <param name="filenameToUse">A custom filename to save resources</param>
		private void CopyResourceFilesIntoWSFolder(string prirenorWSFolder,
			Dictionary<string, string> resourceFiles, List<string> filenamesCreated, string filenameToUse = "")
		{
			var filename = string.Empty;
			// The list is reset so it ends up holding only the names written in this call, in
			// dictionary order.
			if (filenamesCreated != null)
				filenamesCreated.Clear();

			foreach (var key in resourceFiles.Keys)
			{
				// Load received Resource
				var xmlDocument = new XmlDocument {
					XmlResolver = null
				};
				// A null resolver stops DTDs and external entities from being fetched while the
				// content is parsed.
				xmlDocument.LoadXml(resourceFiles[key]);

				// Save into file system
				filename = string.IsNullOrEmpty(filenameToUse) ? key : filenameToUse + key;
				var filenameFinal = Path.Combine(prirenorWSFolder, filename);
				// Existing files with the same name are overwritten.
				xmlDocument.Save(filenameFinal);

				if (filenamesCreated != null)
					filenamesCreated.Add(filename);
			}
		}

		#endregion
	}
}
