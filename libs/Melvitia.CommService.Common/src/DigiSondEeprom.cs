using System;

namespace Melvitia.CommService.Common
{
    /// <summary>
    /// Where a device keeps the EEPROM of its digital probe (DigiSond): in the page that a service
    /// read at Address returns. The probe's calibration block lies at DataOffset of the image
    /// (see Melvitia.ConfigurationBuilder.Sonds.DigiSondConfigurationBuilder); a write sends the
    /// block alone, to Address + DataOffset.
    /// </summary>
    internal static class DigiSondEeprom
    {
        #region Constants
        /// <summary>
        /// Service address of the EEPROM.
        /// </summary>
        public const uint Address = 0x8C000000;

        /// <summary>
        /// Offset of the probe's calibration block in the EEPROM.
        /// </summary>
        public const int DataOffset = 0x50;

        /// <summary>
        /// Length of the calibration block.
        /// </summary>
        public const int DataLength = 32;
        #endregion

        #region Methods
        /// <summary>
        /// The probe's EEPROM image in a page as read: the page, with zeros after it when it ends
        /// before the calibration block does.
        /// </summary>
        public static byte[] Extract(byte[] page)
        {
            byte[] image = page ?? new byte[0];
            if (image.Length < DataOffset + DataLength)
            {
                Array.Resize(ref image, DataOffset + DataLength);
            }
            return image;
        }
        #endregion
    }
}
