using System;
using System.Text;
using Melvitia.Configuration.Types;

namespace Melvitia.Configuration.Builder
{
    /// <summary>
    /// Reads and writes the fields of a device's configuration memory, each at its fixed offset;
    /// numbers are little-endian, texts are fixed-length and padded with zero bytes.
    /// </summary>
    public static class ConfigurationMemory
    {
        #region Methods
        /// <summary>
        /// Reads a 16-bit unsigned number at offset.
        /// </summary>
        public static ushort GetUInt16(byte[] data, int offset)
        {
            return BitConverter.ToUInt16(data, offset);
        }

        /// <summary>
        /// Writes a 16-bit unsigned number at offset.
        /// </summary>
        public static void SetUInt16(byte[] data, int offset, ushort value)
        {
            Array.Copy(BitConverter.GetBytes(value), 0, data, offset, 2);
        }

        /// <summary>
        /// Reads a 32-bit signed number at offset.
        /// </summary>
        public static int GetInt32(byte[] data, int offset)
        {
            return BitConverter.ToInt32(data, offset);
        }

        /// <summary>
        /// Writes a 32-bit signed number at offset.
        /// </summary>
        public static void SetInt32(byte[] data, int offset, int value)
        {
            Array.Copy(BitConverter.GetBytes(value), 0, data, offset, 4);
        }

        /// <summary>
        /// Reads a 32-bit floating point number at offset.
        /// </summary>
        public static float GetSingle(byte[] data, int offset)
        {
            return BitConverter.ToSingle(data, offset);
        }

        /// <summary>
        /// Writes a 32-bit floating point number at offset.
        /// </summary>
        public static void SetSingle(byte[] data, int offset, float value)
        {
            Array.Copy(BitConverter.GetBytes(value), 0, data, offset, 4);
        }

        /// <summary>
        /// Reads a text of at most length bytes (UTF-8) at offset, up to its first zero byte.
        /// </summary>
        public static string GetString(byte[] data, int offset, int length)
        {
            int end = Array.IndexOf(data, (byte)0, offset, length);
            return Encoding.UTF8.GetString(data, offset, (end < 0 ? offset + length : end) - offset);
        }

        /// <summary>
        /// Writes text (UTF-8) into length bytes at offset, cut to fit and padded with zero bytes.
        /// </summary>
        public static void SetString(byte[] data, int offset, int length, string text)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(text ?? "");
            Array.Clear(data, offset, length);
            Array.Copy(bytes, 0, data, offset, Math.Min(bytes.Length, length));
        }

        /// <summary>
        /// Reads the four BCD bytes of a serial number at offset.
        /// </summary>
        public static SerialNumberType GetSerialNumber(byte[] data, int offset)
        {
            var serialNumber = new SerialNumberType();
            Array.Copy(data, offset, serialNumber.Data, 0, 4);
            return serialNumber;
        }

        /// <summary>
        /// True when the four bytes at offset are BCD digits, as a serial number is (an erased
        /// memory, all 0xFF, is not).
        /// </summary>
        public static bool IsSerialNumberValid(byte[] data, int offset)
        {
            for (int i = offset; i < offset + 4; i++)
            {
                if (data[i] >> 4 > 9 || (data[i] & 0x0F) > 9)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Writes a serial number (decimal, up to 8 digits) as four BCD bytes at offset, the most
        /// significant first.
        /// </summary>
        public static void SetSerialNumber(byte[] data, int offset, int serialNumber)
        {
            for (int i = 3; i >= 0; i--)
            {
                int twoDigits = serialNumber % 100;
                data[offset + i] = (byte)((twoDigits / 10 << 4) | twoDigits % 10);
                serialNumber /= 100;
            }
        }
        #endregion
    }
}
