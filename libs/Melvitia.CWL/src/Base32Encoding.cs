using System;
using System.Text;

namespace Melvitia.CWL
{
    /// <summary>
    /// Base32 (RFC 4648 alphabet, upper case, no padding): the form in which codes and keys are
    /// typed and sent.
    /// </summary>
    public static class Base32Encoding
    {
        #region Constants
        /// <summary>
        /// The 32 characters, each standing for 5 bits.
        /// </summary>
        internal const string ALPHABET = "ABCDEFGHIJKLMNOPQRSTUVWXYZ234567";
        #endregion

        #region Methods
        /// <summary>
        /// Writes the bytes as Base32 characters; the last character holds the remaining bits.
        /// </summary>
        public static string ToString(byte[] input)
        {
            if (input == null)
                throw new ArgumentNullException(nameof(input));

            StringBuilder sb = new StringBuilder((input.Length * 8 + 4) / 5);
            int buffer = 0, bits = 0;
            foreach (byte b in input)
            {
                buffer = (buffer << 8) | b;
                bits += 8;
                while (bits >= 5)
                {
                    bits -= 5;
                    sb.Append(ALPHABET[(buffer >> bits) & 31]);
                }
            }
            if (bits > 0)
                sb.Append(ALPHABET[(buffer << (5 - bits)) & 31]);
            return sb.ToString();
        }

        /// <summary>
        /// Reads Base32 characters back into bytes; bits that don't fill a byte are dropped.
        /// </summary>
        /// <exception cref="FormatException">A character is not of the alphabet.</exception>
        internal static byte[] ToBytes(string input)
        {
            if (input == null)
                throw new ArgumentNullException(nameof(input));

            byte[] result = new byte[input.Length * 5 / 8];
            int buffer = 0, bits = 0, index = 0;
            foreach (char c in input)
            {
                int value = ALPHABET.IndexOf(c);
                if (value < 0)
                    throw new FormatException("Not a Base32 character: " + c);
                buffer = (buffer << 5) | value;
                bits += 5;
                if (bits >= 8)
                {
                    bits -= 8;
                    result[index++] = (byte)(buffer >> bits);
                }
            }
            return result;
        }
        #endregion
    }
}
