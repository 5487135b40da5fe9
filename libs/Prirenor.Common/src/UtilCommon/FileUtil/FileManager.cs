using System.IO;

namespace Prirenor.UtilCommon.FileUtil
{
    /// <summary>
    /// File operations.
    /// </summary>
    public static class FileManager
    {
        #region Methods
        /// <summary>
        /// Deletes the file, read-only or not; a missing file is left as it is.
        /// </summary>
        public static void Delete(string path)
        {
            if (!File.Exists(path))
                return;
            File.SetAttributes(path, FileAttributes.Normal);
            File.Delete(path);
        }
        #endregion
    }
}
