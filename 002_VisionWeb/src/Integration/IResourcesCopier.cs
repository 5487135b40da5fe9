using System.Collections.Generic;

namespace Vision.Web.Integration
{
    /// <summary>
    /// Copies web service resource files to the destination folder.
    /// </summary>
    internal interface IResourcesCopier
    {
        /// <summary>
        /// Writes the resource files into the proxy folder under pathToGenerateFiles; gives the
        /// folder, and filenamesCreated the names written.
        /// </summary>
        string CopyResourcesInDestinyPath(Dictionary<string, string> resourceFiles, string serverName, string proxyFolderName, string pathToGenerateFiles, string projectName, List<string> filenamesCreated, string filenameToUse = "");
    }
}
