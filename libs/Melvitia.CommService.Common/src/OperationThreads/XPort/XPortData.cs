using System.Runtime.Serialization;
using Melvitia.CommunicationLibraryCommon.Protocols.XPortFlashProtocol;

namespace Melvitia.CommService.Common.OperationThreads.XPort
{
    /// <summary>
    /// Reading an area of a LAN adapter's configuration.
    /// </summary>
    [DataContract]
    public class XPortReadConfRequestData : OpRequestData
    {
        /// <summary>
        /// Area to read.
        /// </summary>
        [DataMember]
        public AreaEnum Area { get; set; }
    }

    /// <summary>
    /// Writing an area of a LAN adapter's configuration.
    /// </summary>
    [DataContract]
    public class XPortWriteConfRequestData : OpRequestData
    {
        /// <summary>
        /// Area to write.
        /// </summary>
        [DataMember]
        public AreaEnum Area { get; set; }

        /// <summary>
        /// Bytes to write.
        /// </summary>
        [DataMember]
        public byte[] Data { get; set; }

        /// <summary>
        /// True to reset the adapter after the write (with the last area).
        /// </summary>
        [DataMember]
        public bool ResetRequested { get; set; }
    }

    /// <summary>
    /// An area read from a LAN adapter's configuration.
    /// </summary>
    [DataContract]
    public class XPortReadConfResponseData : OpResponseData
    {
        /// <summary>
        /// The bytes of the area.
        /// </summary>
        [DataMember]
        public byte[] Data { get; set; }
    }
}
