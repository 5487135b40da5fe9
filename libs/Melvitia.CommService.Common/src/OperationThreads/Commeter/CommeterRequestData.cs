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
    public class CommeterWriteConfRequestData : OpRequestData
    {
    }
}
