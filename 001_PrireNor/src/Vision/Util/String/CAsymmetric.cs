/*
 * Hashes text as UTF-8 with SHA-256 and returns the digest string from ChecksumUtils in upper
 * case. Null text throws.
 */
using Prirenor.UtilCommon.Security.Cryptography;
using System.Text;

namespace Vision.Util.String
{
    public abstract class CAsymmetric
    {
        public static string GetSHA256(string str)
        {
            return GetSHA256(Encoding.UTF8.GetBytes(str));
        }

        public static string GetSHA256(byte[] data)
        {
            return ChecksumUtils.SHA256Sum(data).ToUpper();
        }
    }
}
