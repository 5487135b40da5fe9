/*
 * Instance wrappers over System.IO, Path and Convert behind IFileUtil, registered as a singleton
 * through the default-implementation attribute. Each method forwards directly, with no added
 * checks or state.
 */
using Prirenor.Injection.Attributes;
using Prirenor.UtilCommon.FileUtil;
using System.IO;
using System.Reflection;
using Directory = System.IO.Directory;
using DirectoryInfo = System.IO.DirectoryInfo;
using DirectorySecurity = System.Security.AccessControl.DirectorySecurity;
using File = System.IO.File;
using FileSystemAccessRule = System.Security.AccessControl.FileSystemAccessRule;
using FileSystemRights = System.Security.AccessControl.FileSystemRights;
using AccessControlType = System.Security.AccessControl.AccessControlType;
using Convert = System.Convert;
using WindowsIdentity = System.Security.Principal.WindowsIdentity;

namespace Vision.Util.String
{
    [DefaultInterfaceImplementation(LifetimeScope = Prirenor.Injection.Attributes.LifetimeScopeType.Singleton)]
    class FileUtil : IFileUtil
    {
        /// <summary>
        /// Performs the same ACL update as CFile.SetFullControlPathRights: it adds an allow
        /// FullControl rule for the current user's SID and writes the ACL back.
        /// </summary>
        public void SetFullControlPathRights(string path)
        {
            var directoryInfo = Directory.GetAccessControl(path);

            directoryInfo.AddAccessRule(
                new FileSystemAccessRule(
                    WindowsIdentity.GetCurrent().User,
                    FileSystemRights.FullControl,
                    AccessControlType.Allow)
            );

            Directory.SetAccessControl(path, directoryInfo);
        }

        /// <summary>
        /// Overwrites any existing file, writing UTF-8 without a byte-order mark.
        /// </summary>
        public void WriteAllText(string path, string text)
        {
            File.WriteAllText(path, text);
        }

        /// <summary>
        /// A rooted later segment discards the earlier ones, so Combine("a", @"C:\b") returns C:\b.
        /// </summary>
        public string Combine(params string[] paths)
        {
            return Path.Combine(paths);
        }

        public bool Exists(string path)
        {
            return File.Exists(path);
        }

        /// <summary>
        /// Returns the directory of the assembly that holds this class. This can differ from
        /// CFile.ApplicationStartupPath, which is the working directory at startup.
        /// </summary>
        public string GetDirectoryName()
        {
            return Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
        }

        public string ReadAllText(string path)
        {
            return File.ReadAllText(path);
        }

        /// <summary>
        /// Also creates any missing parent directories, and succeeds if the directory already
        /// exists.
        /// </summary>
        public DirectoryInfo CreateDirectory(string path)
        {
            return Directory.CreateDirectory(path);
        }

        public byte[] ReadAllBytes(string dllPath)
        {
            return File.ReadAllBytes(dllPath);
        }

        /// <summary>
        /// Every 3 bytes become 4 characters, so a 10-byte input gives 16 characters including
        /// padding.
        /// </summary>
        public string ToBase64String(byte[] dll)
        {
            return Convert.ToBase64String(dll);
        }

        public byte[] FromBase64String(string fileAsBase64)
        {
            return Convert.FromBase64String(fileAsBase64);
        }

        /// <summary>
        /// Returns top-level files only, each prefixed with the given path.
        /// </summary>
        public string[] GetFiles(string path)
        {
            return Directory.GetFiles(path);
        }
    }
}
