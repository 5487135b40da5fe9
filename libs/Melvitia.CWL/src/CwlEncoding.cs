using System;
using System.Security.Cryptography;
using System.Text;

namespace Melvitia.CWL
{
    /// <summary>
    /// Scrambles the bytes of a code with a key, so that the registration and deactivation codes
    /// of one licence differ: each byte is XORed with a stream drawn from SHA-256 of the key and a
    /// block counter. Encoding the result again with the same key gives the bytes back.
    /// </summary>
    public static class CwlEncoding
    {
        #region Methods
        /// <summary>
        /// Encodes (or, applied to encoded bytes, decodes) the data with the key.
        /// </summary>
        public static byte[] EncodeCWL(byte[] data, string key)
        {
            if (data == null)
                throw new ArgumentNullException(nameof(data));
            if (key == null)
                throw new ArgumentNullException(nameof(key));

            byte[] result = new byte[data.Length];
            byte[] keyBytes = Encoding.UTF8.GetBytes(key);
            using (SHA256 sha = SHA256.Create())
            {
                byte[] block = null;
                for (int i = 0; i < data.Length; i++)
                {
                    if (i % 32 == 0)
                    {
                        byte[] seed = new byte[keyBytes.Length + 4];
                        Buffer.BlockCopy(keyBytes, 0, seed, 0, keyBytes.Length);
                        Buffer.BlockCopy(BitConverter.GetBytes(i / 32), 0, seed, keyBytes.Length, 4);
                        block = sha.ComputeHash(seed);
                    }
                    result[i] = (byte)(data[i] ^ block[i % 32]);
                }
            }
            return result;
        }
        #endregion
    }
}
