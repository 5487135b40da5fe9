/*
 * Static file-system helpers that build a collision-free file name, delete files written before
 * today, strip characters from names, and create a directory while granting the current Windows
 * user full control. Attribute removal is the only behavior that needs an instance.
 */
using Infralution.Licensing;
using System.Security.AccessControl;
using System.Security.Cryptography;
using System.Text;
using Vision.Util.String;

namespace Vision.Util
{
    public class CFile
	{
        public static string m_sApplicationStartupPath;
        public static string ApplicationStartupPath { get { return m_sApplicationStartupPath; } }

		/// <summary>
		/// Runs once, before the first use of CFile, so later changes to the current directory
		/// never reach ApplicationStartupPath.
		/// </summary>
		static CFile()
		{
			m_sApplicationStartupPath = System.Environment.CurrentDirectory;
		}

		public CFile()
		{
			
		}

		public static string GetUniqueFileName(string strFileName)
		{
			try
			{
				string sExtension = "";

				//1. Read extension
				int iPos = CString.InStrRev(strFileName, ".");
				if (iPos > 0)
				{
					//2. Gets file extension
					sExtension = strFileName.Substring(iPos - 1);
				}

				//3. Read Path
				string sName = iPos > 0 ? strFileName.Substring(0, iPos - 1) : strFileName;

				int iLastPath = CString.InStrRev(strFileName, @"\");
				sName = CString.Mid(sName, 0, iLastPath + 8);

				//4. Set unique name
				byte[] numbers = new byte[32];

				// The 32 random bytes become 64 uppercase hex digits once the dashes from
				// BitConverter are removed.
				var crypto = RandomNumberGenerator.Create();

				crypto.GetBytes(numbers);

				string randomHexString = System.BitConverter.ToString(numbers).Replace("-", "");

				sName = sName + "_" + randomHexString + sExtension;

				//5. Verify that file exist
				int iUnique = 1;
				// Each clash inserts another counter before the extension of the already-changed
				// name. A second retry therefore turns name_hex.txt into name_hex_1_2.txt.
				while (System.IO.File.Exists(sName)) {
					sName = sName.Replace(sExtension, "_" + iUnique + sExtension);
					iUnique++;
				}

				return sName;
			}
			catch (System.Exception ex)
			{
				throw ex;
			}

		}

		/// <summary>
		/// Deletes files matching sInit*.sExtension, for example log*.txt, that were last written
		/// on an earlier day. Any exception, such as a missing folder, stops the loop without
		/// reporting and leaves the remaining files in place.
		/// </summary>
		public static void DeleteOldFiles (string sPath, string sInit, string sExtension)
		{
			try
			{
				//1. Read files from path
				string sSearchExp = sInit + "*." + sExtension;
				foreach (string f1 in System.IO.Directory.GetFiles(sPath, sSearchExp))
				{
					//2. get last published date of the file
					if (System.IO.File.GetLastWriteTime (f1) < System.DateTime.Today)
					{
						Prirenor.UtilCommon.FileUtil.FileManager.Delete (f1);
					}
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Line feeds become spaces and carriage returns are removed, so "a\r\nb" becomes "a b".
		/// Null input returns null.
		/// </summary>
		public static string CleanStringForPrireNorName(string sInString)
		{
			if (sInString == null) return null;
			return sInString.Replace("\n", " ").Replace("\r", string.Empty);
		}

		/// <summary>
		/// Applies the line cleaning first, then drops the characters Windows forbids in file
		/// names, so "a:b/c?.txt" becomes "abc.txt".
		/// </summary>
		public static string CleanStringForFileName(string sInString)
		{
			if (sInString == null) return null;
			return CleanStringForPrireNorName(sInString).Replace(@"\", "").Replace("/", "").Replace(":","")
				.Replace("*","").Replace("\"","").Replace("?","").Replace("<","").Replace(">","").Replace("|","");
		}
		
	
		/// <summary>
		/// Cuts the path at its last backslash, so C:\data\logs\app.log yields C:\data\logs, then
		/// grants full control on the path that VerifyAndCreate returns. A path with no backslash
		/// makes Substring throw.
		/// </summary>
		public static void VerifyOrCreateDirectories (string directoryPath)
        {
            SetFullControlPathRights(Prirenor.UtilCommon.FileUtil.DirectoryManager.VerifyAndCreate(directoryPath.Substring(0, directoryPath.LastIndexOf(@"\", System.StringComparison.Ordinal))));
        }
        
        /// <summary>
        /// Adds an allow FullControl rule for the current user's SID to the existing ACL and writes
        /// the whole ACL back.
        /// </summary>
        public static void SetFullControlPathRights(string path)
        {
            var directoryInfo = System.IO.Directory.GetAccessControl(path);

            directoryInfo.AddAccessRule(
                new FileSystemAccessRule(
                    System.Security.Principal.WindowsIdentity.GetCurrent().User,
                    FileSystemRights.FullControl,
                    AccessControlType.Allow)
                );

            System.IO.Directory.SetAccessControl(path, directoryInfo);
        }

        /// <summary>
        /// Writes only when every requested flag is currently set. Asking to clear ReadOnly|Hidden
        /// on a file that is only ReadOnly leaves the file unchanged.
        /// </summary>
        public void RemoveAttribute(string path, System.IO.FileAttributes fileAttributes)
		{
			System.IO.FileAttributes fileAttributesActual = System.IO.File.GetAttributes(path);
			if ((fileAttributesActual & fileAttributes) == fileAttributes)
			{
				fileAttributesActual = this.RemoveAttribute(fileAttributesActual, fileAttributes);
				System.IO.File.SetAttributes(path, fileAttributesActual);
			}
		}

		/// <summary>
		/// Clears the given bits, so ReadOnly|Archive with ReadOnly removed gives Archive.
		/// </summary>
		public System.IO.FileAttributes RemoveAttribute(System.IO.FileAttributes attributes, System.IO.FileAttributes attributesToRemove)
		{
			return attributes & ~attributesToRemove;
		}
		
   }
}
