using System.Runtime.Serialization;

namespace Melvitia.CommService.Common.OperationThreads.Commeter
{
    /// <summary>
    /// Reading a Commeter's configuration.
    /// </summary>
    [DataContract]
    public class CommeterReadConfRequestData : OpRequestData
    {
    }

    /// <summary>
    /// Writing a Commeter's configuration.
    /// </summary>
    [DataContract]
    public class CommeterWriteConfRequestData : WriteConfRequestData
    {
    }

    /// <summary>
    /// Current states of a Commeter (its ping data).
    /// </summary>
    [DataContract]
    public class CommeterReadCurrentDevStatesResponseData : OpResponseData
    {
        /// <summary>
        /// Serial number of the device.
        /// </summary>
        [DataMember]
        public int SerialNumber { get; set; }
    }

    /// <summary>
    /// Configuration memory read from a Commeter.
    /// </summary>
    [DataContract]
    public class CommeterReadConfResponseData : ReadConfResponseData
    {
    }

    /// <summary>
    /// Records memory downloaded from a Commeter.
    /// </summary>
    [DataContract]
    public class CommeterReadDataMemoryResponseData : ReadDataMemoryResponseData
    {
    }
}
