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
