using System.Runtime.Serialization;

namespace Melvitia.CommService.Common
{
    /// <summary>
    /// A configuration memory read from a device; each family has its own derived class.
    /// </summary>
    [DataContract]
    public abstract class ReadConfResponseData : OpResponseData, IReadConfResponseData
    {
        /// <summary>
        /// The configuration memory.
        /// </summary>
        [DataMember]
        public byte[] ConfData { get; set; }

        /// <summary>
        /// Number of the configuration; the device counts it up with each write.
        /// </summary>
        [DataMember]
        public byte NConf { get; set; }
    }

    /// <summary>
    /// Writing a device's configuration memory; each family has its own derived class.
    /// </summary>
    [DataContract]
    public abstract class WriteConfRequestData : OpRequestData
    {
        /// <summary>
        /// The configuration memory to write.
        /// </summary>
        [DataMember]
        public byte[] ConfData { get; set; }
    }

    /// <summary>
    /// Records memory downloaded from a device with the configuration and device information
    /// they were recorded under; each family has its own derived class.
    /// </summary>
    [DataContract]
    public abstract class ReadDataMemoryResponseData : OpResponseData, IRecordsResponseData
    {
        /// <summary>
        /// The records memory.
        /// </summary>
        [DataMember]
        public byte[] Data { get; set; }

        /// <summary>
        /// The configuration memory.
        /// </summary>
        [DataMember]
        public byte[] ConfData { get; set; }

        /// <summary>
        /// The device information (firmware: two version bytes, HW id, SW API).
        /// </summary>
        [DataMember]
        public byte[] DeviceInfoData { get; set; }
    }
}
