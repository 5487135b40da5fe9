using System;

namespace Melvitia.Utils.ConvertUtils
{
    /// <summary>
    /// Reads values that a device keeps in its memories.
    /// </summary>
    public static class ByteArrayConvert
    {
        #region Constants
        private static readonly DateTime deviceEpoch = new DateTime(2000, 1, 1);
        #endregion

        #region Methods
        /// <summary>
        /// The device's time at offset of data: seconds since 2000-01-01 (UInt32, little-endian).
        /// </summary>
        public static DateTime BytesToDateTime(this byte[] data, int offset)
        {
            return deviceEpoch.AddSeconds(BitConverter.ToUInt32(data, offset));
        }
        #endregion
    }
}
