using System;
using System.Text;

namespace Melvitia.StringUtils
{
    /// <summary>
    /// String helpers shared by the parts.
    /// </summary>
    public static class StringHelper
    {
        #region Constants
        private const int BYTES_PER_LINE = 16;
        private const string RANDOM_CHARS = "ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";
        #endregion

        #region Variables
        private static readonly Random random = new Random();
        private static readonly object randomLock = new object();
        #endregion

        #region Methods
        /// <summary>
        /// Writes data as hexadecimal bytes, 16 to a line, with the length on the first line.
        /// </summary>
        public static string DataToNiceString(byte[] data)
        {
            if (data == null)
                return "null";

            var sb = new StringBuilder();
            sb.AppendFormat("Length: {0}", data.Length);
            for (int i = 0; i < data.Length; i++)
            {
                sb.Append(i % BYTES_PER_LINE == 0 ? Environment.NewLine : " ");
                sb.AppendFormat("{0:x2}", data[i]);
            }
            return sb.ToString();
        }

        /// <summary>
        /// A string of the given length made of random capital letters and digits.
        /// </summary>
        public static string GetRandomString(int length)
        {
            var chars = new char[length];
            lock (randomLock)
                for (int i = 0; i < length; i++)
                    chars[i] = RANDOM_CHARS[random.Next(RANDOM_CHARS.Length)];
            return new string(chars);
        }

        /// <summary>
        /// The string cut to at most maxLength characters; null stays null.
        /// </summary>
        public static string Truncate(this string value, int maxLength)
        {
            if (value == null || value.Length <= maxLength)
                return value;
            return value.Substring(0, maxLength);
        }
        #endregion
    }
}
