using System;
using System.Security.Cryptography;
using System.Text;

namespace Melvitia.CWL
{
    /// <summary>
    /// AES (CBC, PKCS7 padding) with a fixed key and vector, for values that are compared in their
    /// encrypted form.
    /// </summary>
    public class SimpleAES
    {
        #region Variables
        private readonly byte[] key;
        private readonly byte[] vector;
        #endregion

        #region Constructors
        /// <summary>
        /// Key of 16, 24 or 32 bytes, vector of 16 bytes.
        /// </summary>
        public SimpleAES(byte[] key, byte[] vector)
        {
            this.key = key ?? throw new ArgumentNullException(nameof(key));
            this.vector = vector ?? throw new ArgumentNullException(nameof(vector));
        }
        #endregion

        #region Methods
        /// <summary>
        /// Encrypts the text's UTF-8 bytes and gives them as Base64.
        /// </summary>
        public string Encrypt(string text)
        {
            if (text == null)
                throw new ArgumentNullException(nameof(text));

            using (Aes aes = Aes.Create())
            using (ICryptoTransform encryptor = aes.CreateEncryptor(key, vector))
            {
                byte[] plain = Encoding.UTF8.GetBytes(text);
                return Convert.ToBase64String(encryptor.TransformFinalBlock(plain, 0, plain.Length));
            }
        }
        #endregion
    }
}
