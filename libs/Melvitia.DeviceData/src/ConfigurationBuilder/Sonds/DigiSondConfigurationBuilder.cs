using System;
using Melvitia.Configuration.Builder;
using Melvitia.Configuration.Types.Sonds;

namespace Melvitia.ConfigurationBuilder.Sonds
{
    /// <summary>
    /// Reads and writes the calibration of a digital probe (DigiSond). The probe's EEPROM image,
    /// as a read returns it, holds the calibration block at CalibOffset: 32 bytes whose first 16
    /// are temperature K and Q, then humidity K and Q (32-bit floats); the rest is reserved. A
    /// write sends the block alone.
    /// </summary>
    public class DigiSondConfigurationBuilder
    {
        #region Constants
        /// <summary>
        /// Where the calibration block starts in the probe's EEPROM image.
        /// </summary>
        public const int CalibOffset = 0x50;

        /// <summary>
        /// Length of the calibration block.
        /// </summary>
        public const int CalibLength = 32;
        #endregion

        #region Methods
        /// <summary>
        /// Sets sond's calibration from the probe's EEPROM image; false, leaving sond as it was,
        /// when the image ends before the calibration block.
        /// </summary>
        public bool Decode(byte[] image, DigiSondConfiguration sond)
        {
            if (image == null || image.Length < CalibOffset + CalibLength)
                return false;
            sond.CalibTK = ConfigurationMemory.GetSingle(image, CalibOffset);
            sond.CalibTQ = ConfigurationMemory.GetSingle(image, CalibOffset + 4);
            sond.CalibRHK = ConfigurationMemory.GetSingle(image, CalibOffset + 8);
            sond.CalibRHQ = ConfigurationMemory.GetSingle(image, CalibOffset + 12);
            return true;
        }

        /// <summary>
        /// Writes sond's calibration as the calibration block at offset of data, which grows to
        /// hold the block; the block's reserved bytes and the rest of data stay. offset is
        /// CalibOffset to patch an image as read, 0 to make the block to send.
        /// </summary>
        public void EncodeCalib(DigiSondConfiguration sond, ref byte[] data, int offset)
        {
            if (data == null || data.Length < offset + CalibLength)
                Array.Resize(ref data, offset + CalibLength);
            ConfigurationMemory.SetSingle(data, offset, sond.CalibTK);
            ConfigurationMemory.SetSingle(data, offset + 4, sond.CalibTQ);
            ConfigurationMemory.SetSingle(data, offset + 8, sond.CalibRHK);
            ConfigurationMemory.SetSingle(data, offset + 12, sond.CalibRHQ);
        }
        #endregion
    }
}
