using System.Runtime.Serialization;

namespace Melvitia.CommService.Common.OperationThreads.SgxSensor
{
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
