using System.Runtime.Serialization;

namespace Melvitia.CommService.Common
{
    /// <summary>
    /// Writing bytes at an address of a device's service memory; each family has its own derived
    /// class.
    /// </summary>
    [DataContract]
    public abstract class ServiceWriteRequestData : OpRequestData
    {
        /// <summary>
        /// Nothing to write yet; set through the properties.
        /// </summary>
        protected ServiceWriteRequestData() { }

        /// <summary>
        /// Writes data at address.
        /// </summary>
        protected ServiceWriteRequestData(uint address, byte[] data)
        {
            Address = address;
            Data = data;
        }

        /// <summary>
        /// Service address to write at.
        /// </summary>
        [DataMember]
        public uint Address { get; set; }

        /// <summary>
        /// Bytes to write.
        /// </summary>
        [DataMember]
        public byte[] Data { get; set; }
    }

    /// <summary>
    /// Bytes read from a device's service memory; each family has its own derived class.
    /// </summary>
    [DataContract]
    public abstract class ServiceReadResponseData : OpResponseData
    {
        /// <summary>
        /// The bytes read.
        /// </summary>
        [DataMember]
        public byte[] Data { get; set; }
    }
}
