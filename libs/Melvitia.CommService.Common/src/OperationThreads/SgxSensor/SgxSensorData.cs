using System.Runtime.Serialization;

namespace Melvitia.CommService.Common.OperationThreads.SgxSensor
{
    /// <summary>
    /// What an SGX sensor does on EnterService.
    /// </summary>
    public enum SgxSensorEnterServiceModeEnum
    {
        /// <summary>Enters its service mode.</summary>
        Service,
        /// <summary>Switches off.</summary>
        SwitchOff,
        /// <summary>Restarts, leaving the service mode.</summary>
        Reset
    }

    /// <summary>
    /// Writing an SGX sensor's configuration.
    /// </summary>
    [DataContract]
    public class SgxSensorWriteConfRequestData : OpRequestData
    {
        /// <summary>
        /// The configuration memory to write.
        /// </summary>
        [DataMember]
        public byte[] ConfData { get; set; }
    }

    /// <summary>
    /// Entering the service mode of an SGX sensor.
    /// </summary>
    [DataContract]
    public class SgxSensorEnterServiceModeRequestData : OpRequestData
    {
        /// <summary>
        /// What the sensor does.
        /// </summary>
        [DataMember]
        public SgxSensorEnterServiceModeEnum Mode { get; set; }
    }

    /// <summary>
    /// Answer of an SGX sensor to a ping.
    /// </summary>
    [DataContract]
    public class SgxSensorPingResponseData : OpResponseData
    {
        /// <summary>
        /// Serial number of the device.
        /// </summary>
        [DataMember]
        public int SerialNumber { get; set; }

        /// <summary>
        /// True while the device is in its service mode.
        /// </summary>
        [DataMember]
        public bool IsServiceMode { get; set; }

        /// <summary>
        /// Customer identifier, 0xFF for none.
        /// </summary>
        [DataMember]
        public byte CustId { get; set; }
    }

    /// <summary>
    /// Reading an SGX sensor's service memory.
    /// </summary>
    [DataContract]
    public class SgxSensorServiceReadRequestData : OpRequestData
    {
        /// <summary>
        /// Service address of the 256-byte page to read.
        /// </summary>
        [DataMember]
        public uint Address { get; set; }
    }

    /// <summary>
    /// A page of an SGX sensor's service memory.
    /// </summary>
    [DataContract]
    public class SgxSensorServiceReadResponseData : ServiceReadResponseData
    {
    }

    /// <summary>
    /// The digital probe's (DigiSond) EEPROM page read through an SGX sensor.
    /// </summary>
    [DataContract]
    public class SgxSensorReadEEPROMDigiSondResponseData : SgxSensorServiceReadResponseData, IEEPROMDigiSondResponseData
    {
        /// <summary>
        /// The probe's data in the page.
        /// </summary>
        public byte[] EEPROMDigiSondData
        {
            get { return DigiSondEeprom.Extract(Data); }
        }
    }

    /// <summary>
    /// Configuration read from an SGX sensor.
    /// </summary>
    [DataContract]
    public class SgxSensorReadConfResponseData : OpResponseData, IReadConfResponseData
    {
        /// <summary>
        /// The configuration memory.
        /// </summary>
        [DataMember]
        public byte[] ConfData { get; set; }

        /// <summary>
        /// The device information block (256 bytes): firmware major and minor, hardware ident and
        /// version of the communication API in its first four bytes.
        /// </summary>
        [DataMember]
        public byte[] DeviceInfoData { get; set; }
    }

    /// <summary>
    /// Writing an SGX sensor's service memory.
    /// </summary>
    [DataContract]
    public class SgxSensorServiceWriteRequestData : ServiceWriteRequestData
    {
        /// <summary>
        /// Nothing to write yet; set through the properties.
        /// </summary>
        public SgxSensorServiceWriteRequestData() { }

        /// <summary>
        /// Writes data at address.
        /// </summary>
        protected SgxSensorServiceWriteRequestData(uint address, byte[] data) : base(address, data) { }
    }

    /// <summary>
    /// Writing part of the digital probe's (DigiSond) EEPROM through an SGX sensor.
    /// </summary>
    [DataContract]
    public class WriteEEPROMDigiSondRequestData : SgxSensorServiceWriteRequestData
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
    /// Raw values an SGX sensor measures now, for adjustment.
    /// </summary>
    [DataContract]
    public class SgxSensorReadRawDataResponseData : OpResponseData
    {
        /// <summary>
        /// The raw values as the device sends them.
        /// </summary>
        [DataMember]
        public byte[] Data { get; set; }
    }
}
