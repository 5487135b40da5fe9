using System;
using Melvitia.MSXUtils;

namespace Melvitia.Configuration.Builder
{
    /// <summary>
    /// What a builder of a one-block configuration memory can find wrong.
    /// </summary>
    public enum ConfigurationBlockErrorEnum
    {
        /// <summary>The memory ends before the configuration does.</summary>
        ShortMemory,
        /// <summary>The serial number is no BCD number (such as an erased memory's).</summary>
        InvalidSerialNumber
    }

    /// <summary>
    /// Base of the builders whose configuration memory is one block of fixed length that starts
    /// with the same header (RS logger, Commeter): the serial number (BCD) at 0, the kind at 0x04,
    /// the configuration number at 0x06 and the description at 0x10 (32 bytes); each builder
    /// lists its other fields in Fields.
    /// </summary>
    public abstract class ConfigurationBlockBuilder<TConf, TError>
        where TConf : Types.ConfigurationWithConfNumber
        where TError : ConfigurationBuilderError<ConfigurationBlockErrorEnum>, new()
    {
        #region Variables
        private readonly int memoryLength;
        #endregion

        #region Constructors
        /// <summary>
        /// A builder of a memory of memoryLength bytes.
        /// </summary>
        protected ConfigurationBlockBuilder(int memoryLength)
        {
            this.memoryLength = memoryLength;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Sets configuration (a TConf) from a file's configuration block, and its firmware from
        /// the file's device information. False when the block does not decode.
        /// </summary>
        public bool Decode(MSXEntries msxEntries, Types.Configuration configuration)
        {
            byte[] info = msxEntries.DevInfoBlock.Data;
            if (info != null && info.Length >= 4)
                Array.Copy(info, configuration.Firmware.Data, 4);
            return Decode(msxEntries.DevConfBlock.Data, 0, (TConf)configuration, out TError error);
        }

        /// <summary>
        /// Sets conf from the memory that starts at offset of data. False, with the errors, when
        /// the memory is too short or holds no serial number.
        /// </summary>
        public bool Decode(byte[] data, int offset, TConf conf, out TError error)
        {
            error = new TError();
            if (data == null || data.Length < offset + memoryLength)
                error.Errors.Add(ConfigurationBlockErrorEnum.ShortMemory);
            else if (!ConfigurationMemory.IsSerialNumber(data, offset))
                error.Errors.Add(ConfigurationBlockErrorEnum.InvalidSerialNumber);
            if (error.Errors.Count > 0)
                return false;
            Walk(new ConfigurationFields(data, offset, false), conf);
            return true;
        }

        /// <summary>
        /// Writes conf into the memory that starts at offset of data, which grows to hold it.
        /// </summary>
        public bool Encode(TConf conf, ref byte[] data, int offset, out TError error)
        {
            error = new TError();
            if (data == null || data.Length < offset + memoryLength)
                Array.Resize(ref data, offset + memoryLength);
            Walk(new ConfigurationFields(data, offset, true), conf);
            return true;
        }

        private void Walk(ConfigurationFields f, TConf c)
        {
            f.At(0x00).SerialNumber(() => c.SerialNumber, v => c.SerialNumber = v);
            f.UInt16(() => (ushort)c.Kind, v => c.Kind = v);
            f.Byte(() => c.ConfNumber, v => c.ConfNumber = v);
            f.At(0x10).String(32, () => c.DeviceDescription, v => c.DeviceDescription = v);
            Fields(f, c);
        }

        /// <summary>
        /// Walks the fields of conf beside the header.
        /// </summary>
        private protected abstract void Fields(ConfigurationFields f, TConf conf);
        #endregion
    }
}
