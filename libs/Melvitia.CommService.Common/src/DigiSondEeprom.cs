using System;

namespace Melvitia.CommService.Common
{
    /// <summary>
    /// Where a device keeps the data of its digital probe (DigiSond): in the EEPROM page that a
    /// service read at Address returns, from DataOffset on.
    /// </summary>
    internal static class DigiSondEeprom
    {
        #region Constants
        /// <summary>
        /// Service address of the EEPROM.
        /// </summary>
        public const uint Address = 0x8C000000;

        /// <summary>
        /// Offset of the probe's data in the EEPROM.
        /// </summary>
        public const int DataOffset = 0x50;

        /// <summary>
        /// Length of the probe's data.
        /// </summary>
        public const int DataLength = 32;
        #endregion

        #region Methods
        /// <summary>
        /// The probe's data in an EEPROM page as read; what the page lacks stays 0.
        /// </summary>
        public static byte[] Extract(byte[] page)
        {
            byte[] data = new byte[DataLength];
            if (page != null && page.Length > DataOffset)
            {
                Array.Copy(page, DataOffset, data, 0, Math.Min(DataLength, page.Length - DataOffset));
            }
            return data;
        }
        #endregion
    }
}
