using System;
using Melvitia.ServiceUtils;
using Melvitia.ServiceUtils.EventHandlers;
using Melvitia.Types;

namespace Melvitia.Configuration.Builder
{
    /// <summary>
    /// Base of a family's builder whose configuration memory has a fixed length and starts with
    /// the device's serial number (4 BCD bytes) and kind (UInt16): it checks the memory, reads and
    /// writes those two, leaves the other fields to the family and reports what it finds wrong.
    /// </summary>
    public abstract class ConfigurationBuilderFixedLength<TConfiguration, TError, TErrorEnum>
        where TConfiguration : Types.Configuration
        where TError : ConfigurationBuilderError<TErrorEnum>, new()
    {
        #region Variables
        private readonly LogMessageEventHandler logErrorEventHandler;
        private readonly int length;
        private readonly TErrorEnum dataTooShort;
        private readonly TErrorEnum invalidSerialNumber;
        #endregion

        #region Constructors
        /// <summary>
        /// A builder of memories of length bytes that reports what it finds wrong to
        /// logErrorEventHandler (may be null), as the family's errors dataTooShort and
        /// invalidSerialNumber.
        /// </summary>
        protected ConfigurationBuilderFixedLength(LogMessageEventHandler logErrorEventHandler, int length, TErrorEnum dataTooShort, TErrorEnum invalidSerialNumber)
        {
            this.logErrorEventHandler = logErrorEventHandler;
            this.length = length;
            this.dataTooShort = dataTooShort;
            this.invalidSerialNumber = invalidSerialNumber;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Fills configuration (the family's) from the memory at offset, with the device's
        /// firmware. False when the memory is too short (nothing decoded) or holds no serial
        /// number (the rest decoded); error lists what was found.
        /// </summary>
        public bool Decode(byte[] data, int offset, Types.Configuration configuration, FirmwareMelvitiaType firmware, out ConfigurationBuilderError error)
        {
            var errors = new TError();
            error = errors;
            var conf = (TConfiguration)configuration;
            conf.Firmware = firmware ?? new FirmwareMelvitiaType();
            if (data == null || data.Length - offset < length)
            {
                return Fail(errors, dataTooShort);
            }
            conf.SerialNumber = ConfigurationMemory.GetSerialNumber(data, offset);
            conf.Kind = ConfigurationMemory.GetUInt16(data, offset + 4);
            DecodeFields(data, offset, conf);
            return ConfigurationMemory.IsSerialNumber(data, offset) || Fail(errors, invalidSerialNumber);
        }

        /// <summary>
        /// Writes configuration (the family's) into the memory at offset: data keeps what no
        /// field covers; a null or too short data is lengthened.
        /// </summary>
        public bool Encode(Types.Configuration configuration, ref byte[] data, int offset, out ConfigurationBuilderError error)
        {
            error = new TError();
            var conf = (TConfiguration)configuration;
            if (data == null || data.Length < offset + length)
            {
                Array.Resize(ref data, offset + length);
            }
            ConfigurationMemory.SetSerialNumber(data, offset, conf.SerialNumber.ToBCDInt());
            ConfigurationMemory.SetUInt16(data, offset + 4, (ushort)conf.Kind);
            EncodeFields(conf, data, offset);
            return true;
        }

        /// <summary>
        /// Reads the family's fields (after the serial number and kind) from the memory at offset.
        /// </summary>
        protected abstract void DecodeFields(byte[] data, int offset, TConfiguration conf);

        /// <summary>
        /// Writes the family's fields (after the serial number and kind) into the memory at offset.
        /// </summary>
        protected abstract void EncodeFields(TConfiguration conf, byte[] data, int offset);

        private bool Fail(TError errors, TErrorEnum found)
        {
            errors.Errors.Add(found);
            logErrorEventHandler?.Invoke(this, new LogMessageEventArgs(LogTypeEnum.Error, typeof(TConfiguration).Name + ": " + found + ".", null));
            return false;
        }
        #endregion
    }
}
