using System.Security.Cryptography;
using System.Text;

namespace Prirenor.UtilCommon.Security.Cryptography
{
    /// <summary>
    /// Checksums of data.
    /// </summary>
    public static class ChecksumUtils
    {
        #region Methods
        /// <summary>
        /// The SHA-256 hash of the data as lower-case hexadecimal digits.
        /// </summary>
        public static string SHA256Sum(byte[] data)
        {
            using (var sha = SHA256.Create())
            {
                var hex = new StringBuilder();
                foreach (byte b in sha.ComputeHash(data))
                    hex.Append(b.ToString("x2"));
                return hex.ToString();
            }
        }
        #endregion
    }
}
