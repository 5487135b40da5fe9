using System.Runtime.Serialization;

namespace Melvitia.CommService.Common.OperationThreads.LoraSensor
{
    /// <summary>
    /// Service modes a LoRa sensor can enter.
    /// </summary>
    public enum LoraSensorEnterServiceModeEnum
    {
        /// <summary>The flash monitor, for a firmware upgrade.</summary>
        LoraSensorFWMonitor,
        /// <summary>Switched off.</summary>
        LoraSensorSwitchOff
    }

    /// <summary>
    /// Reading a LoRa sensor's configuration.
    /// </summary>
    [DataContract]
    public class LoraSensorReadConfRequestData : OpRequestData
    {
    }

    /// <summary>
    /// Writing a LoRa sensor's configuration.
    /// </summary>
    [DataContract]
    public class LoraSensorWriteConfRequestData : OpRequestData
    {
        /// <summary>
        /// The configuration memory to write.
        /// </summary>
        [DataMember]
        public byte[] ConfData { get; set; }
    }

    /// <summary>
    /// Entering a service mode of a LoRa sensor.
    /// </summary>
    [DataContract]
    public class LoraSensorEnterServiceModeRequestData : OpRequestData
    {
        /// <summary>
        /// Mode to enter.
        /// </summary>
        [DataMember]
        public LoraSensorEnterServiceModeEnum Mode { get; set; }
    }

    /// <summary>
    /// Reading a 256-byte page of a LoRa sensor's service memory.
    /// </summary>
    [DataContract]
    public class LoraSensorServiceReadRequestData : OpRequestData
    {
        /// <summary>
        /// Service address to read from.
        /// </summary>
        [DataMember]
        public uint Address { get; set; }
    }

    /// <summary>
    /// Writing a LoRa sensor's service memory.
    /// </summary>
    [DataContract]
    public class LoraSensorServiceWriteRequestData : ServiceWriteRequestData
    {
        /// <summary>
        /// Nothing to write yet; set through the properties.
        /// </summary>
        public LoraSensorServiceWriteRequestData() { }

        /// <summary>
        /// Writes data at address.
        /// </summary>
        protected LoraSensorServiceWriteRequestData(uint address, byte[] data) : base(address, data) { }
    }

    /// <summary>
    /// Writing part of the digital probe's (DigiSond) EEPROM through a LoRa sensor.
    /// </summary>
    [DataContract]
    public class WriteEEPROMDigiSondRequestData : LoraSensorServiceWriteRequestData
    {
        /// <summary>
        /// Writes data at offset of the EEPROM.
        /// </summary>
        public WriteEEPROMDigiSondRequestData(uint offset, byte[] data)
            : base(DigiSondEeprom.Address + offset, data)
        {
        }
    }

    /// <summary>
    /// Answer of a LoRa sensor to a ping.
    /// </summary>
    [DataContract]
    public class LoraSensorPingResponseData : OpResponseData
    {
        /// <summary>
        /// Serial number of the device.
        /// </summary>
        [DataMember]
        public int SerialNumber { get; set; }

        /// <summary>
        /// Battery state; the top two bits give the level.
        /// </summary>
        [DataMember]
        public byte BattP { get; set; }

        /// <summary>
        /// Communication state flags.
        /// </summary>
        [DataMember]
        public byte Scom { get; set; }

        /// <summary>
        /// Firmware version: major, minor.
        /// </summary>
        [DataMember]
        public byte[] FW { get; set; }

        /// <summary>
        /// Hardware identifier.
        /// </summary>
        [DataMember]
        public byte HwId { get; set; }

        /// <summary>
        /// Version of the firmware's communication interface.
        /// </summary>
        [DataMember]
        public byte SwApi { get; set; }

        /// <summary>
        /// Customer identifier, 0xFF for none.
        /// </summary>
        [DataMember]
        public byte CustId { get; set; }
    }

    /// <summary>
    /// Configuration read from a LoRa sensor.
    /// </summary>
    [DataContract]
    public class LoraSensorReadConfResponseData : OpResponseData, IReadConfResponseData
    {
        /// <summary>
        /// The configuration memory.
        /// </summary>
        [DataMember]
        public byte[] ConfData { get; set; }

        /// <summary>
        /// Number of the configuration.
        /// </summary>
        [DataMember]
        public byte NConf { get; set; }
    }

    /// <summary>
    /// Values a LoRa sensor measures now.
    /// </summary>
    [DataContract]
    public class LoraSensorReadCurrentMeasuredDataResponseData : OpResponseData, IReadCurrentMeasuredResponseData
    {
        /// <summary>
        /// The value of each channel as a 32-bit floating point number (little-endian), channel 1
        /// first; NaN for a channel in error.
        /// </summary>
        [DataMember]
        public byte[] Data { get; set; }

        /// <summary>
        /// Number of the configuration the values were measured under.
        /// </summary>
        [DataMember]
        public byte NConf { get; set; }
    }

    /// <summary>
    /// Service memory read from a LoRa sensor.
    /// </summary>
    [DataContract]
    public class LoraSensorServiceReadResponseData : ServiceReadResponseData
    {
    }

    /// <summary>
    /// The digital probe's (DigiSond) EEPROM page read through a LoRa sensor.
    /// </summary>
    [DataContract]
    public class LoraSensorReadEEPROMDigiSondResponseData : LoraSensorServiceReadResponseData, IEEPROMDigiSondResponseData
    {
        /// <summary>
        /// The probe's data in the page.
        /// </summary>
        public byte[] EEPROMDigiSondData
        {
            get { return DigiSondEeprom.Extract(Data); }
        }
    }
}
