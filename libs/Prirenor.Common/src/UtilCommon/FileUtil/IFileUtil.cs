using System.IO;

namespace Prirenor.UtilCommon.FileUtil
{
    /// <summary>
    /// File and directory operations, so that callers can be given another implementation.
    /// </summary>
    public interface IFileUtil
    {
        /// <summary>
        /// Gives everyone full control of the directory.
        /// </summary>
        void SetFullControlPathRights(string path);

        /// <summary>
        /// Writes the text to the file, replacing it.
        /// </summary>
        void WriteAllText(string path, string text);

        /// <summary>
        /// The paths joined.
        /// </summary>
        string Combine(params string[] paths);

        /// <summary>
        /// Whether the file exists.
        /// </summary>
        bool Exists(string path);

        /// <summary>
        /// The directory of the implementing assembly.
        /// </summary>
        string GetDirectoryName();

        /// <summary>
        /// The text of the file.
        /// </summary>
        string ReadAllText(string path);

        /// <summary>
        /// Creates the directory and those above it.
        /// </summary>
        DirectoryInfo CreateDirectory(string path);

        /// <summary>
        /// The bytes of the file.
        /// </summary>
        byte[] ReadAllBytes(string dllPath);

        /// <summary>
        /// The bytes in base 64.
        /// </summary>
        string ToBase64String(byte[] dll);

        /// <summary>
        /// The bytes of a base-64 string.
        /// </summary>
        byte[] FromBase64String(string fileAsBase64);

        /// <summary>
        /// The files of the directory.
        /// </summary>
        string[] GetFiles(string path);
    }
}
