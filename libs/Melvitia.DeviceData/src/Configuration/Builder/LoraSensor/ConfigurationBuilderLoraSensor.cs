using Melvitia.Configuration.Types.LoraSensor;
using Melvitia.ServiceUtils.EventHandlers;

namespace Melvitia.Configuration.Builder.LoraSensor
{
    /// <summary>
    /// Turns a LoRa sensor's configuration memory into a ConfigurationLoraSensor and back.
    /// The memory (Length bytes, numbers little-endian): 0 serial number (4 BCD bytes), 4 kind
    /// (UInt16), 6 flags (bit 0 message sending), 8 description (32 bytes, UTF-8), the rest
    /// reserved. The configuration's number comes with the read, not in the memory.
    /// </summary>
    public class ConfigurationBuilderLoraSensor : ConfigurationBuilderFixedLength<ConfigurationLoraSensor, ConfigurationBuilderLoraSensorError, ConfigurationBuilderLoraSensorErrorEnum>
    {
        #region Constants
        /// <summary>
        /// Length of the configuration memory.
        /// </summary>
        public const int Length = 64;

        private const int DescriptionLength = 32;
        #endregion

        #region Constructors
        /// <summary>
        /// A builder that reports what it finds wrong to logErrorEventHandler (may be null).
        /// </summary>
        public ConfigurationBuilderLoraSensor(LogMessageEventHandler logErrorEventHandler)
            : base(logErrorEventHandler, Length, ConfigurationBuilderLoraSensorErrorEnum.DataTooShort, ConfigurationBuilderLoraSensorErrorEnum.InvalidSerialNumber)
        {
        }
        #endregion

        #region Methods
        /// <inheritdoc/>
        protected override void DecodeFields(byte[] data, int offset, ConfigurationLoraSensor conf)
        {
            conf.MsgSendingEnabled = (data[offset + 6] & 0x01) != 0;
            conf.DeviceDescription = ConfigurationMemory.GetString(data, offset + 8, DescriptionLength);
        }

        /// <inheritdoc/>
        protected override void EncodeFields(ConfigurationLoraSensor conf, byte[] data, int offset)
        {
            data[offset + 6] = (byte)(conf.MsgSendingEnabled ? 0x01 : 0);
            ConfigurationMemory.SetString(data, offset + 8, DescriptionLength, conf.DeviceDescription);
        }
        #endregion
    }
}
