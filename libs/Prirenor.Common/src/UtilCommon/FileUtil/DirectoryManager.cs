using System.IO;

namespace Prirenor.UtilCommon.FileUtil
{
    /// <summary>
    /// Directory operations.
    /// </summary>
    public static class DirectoryManager
    {
        #region Methods
        /// <summary>
        /// Creates the directory when it is missing; gives its path.
        /// </summary>
        public static string VerifyAndCreate(string path)
        {
            if (!Directory.Exists(path))
                Directory.CreateDirectory(path);
            return path;
        }
        #endregion
    }
}
