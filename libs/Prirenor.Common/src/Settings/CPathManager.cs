using System.IO;

namespace Prirenor.Settings
{
    /// <summary>
    /// The folders of the program's projects: each project has its folders of each kind under the
    /// projects folder that the PrirenorProjectsPath setting names.
    /// </summary>
    public class CPathManager
    {
        #region Constants
        private const string PROJECTS_PATH_SETTING = "PrirenorProjectsPath";
        #endregion

        /// <summary>
        /// The kinds of folder a project has.
        /// </summary>
        public enum EProjectFolder
        {
            /// <summary>The tools the project runs, such as the proxy generator.</summary>
            Tools
        }

        #region Properties
        /// <summary>
        /// The folders of the program's projects.
        /// </summary>
        public static CPathManager PrireNorPaths { get; } = new CPathManager();
        #endregion

        #region Methods
        /// <summary>
        /// The folder of the given kind of the project: projects folder\project\kind.
        /// </summary>
        public string GetProjectFolder(EProjectFolder folder, string projectName)
        {
            return Path.Combine(CSettingsFactory.Settings[PROJECTS_PATH_SETTING], projectName, folder.ToString());
        }
        #endregion
    }
}
