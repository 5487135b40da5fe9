using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace PrireNor.Commons
{
    /// <summary>
    /// Decrypts the secrets kept in the configuration (such as the database password): AES with
    /// the key and IV derived from a pass phrase, the cipher text in base 64, the plain text UTF-16.
    /// </summary>
    public class Cryptography
    {
        #region Constants
        private static readonly byte[] SALT = Encoding.ASCII.GetBytes("PrirenorSalt");
        #endregion

        #region Methods
        /// <summary>
        /// The plain text of the base-64 data encrypted with the key.
        /// </summary>
        public string DecryptData(string key, string data)
        {
            byte[] encrypted = Convert.FromBase64String(data);
            using (Aes aes = Aes.Create())
            using (var derived = new Rfc2898DeriveBytes(key, SALT))
            {
                aes.Key = derived.GetBytes(32);
                aes.IV = derived.GetBytes(16);
                using (var ms = new MemoryStream())
                {
                    using (var cs = new CryptoStream(ms, aes.CreateDecryptor(), CryptoStreamMode.Write))
                        cs.Write(encrypted, 0, encrypted.Length);
                    return Encoding.Unicode.GetString(ms.ToArray());
                }
            }
        }
        #endregion
    }
}
