using System.Runtime.Serialization;

namespace Melvitia.CommService.Common.OperationThreads.RSLogger
{
    /// <summary>
    /// Reading an RS logger's configuration.
    /// </summary>
    [DataContract]
    public class RSLoggerReadConfRequestData : OpRequestData
    {
    }

    /// <summary>
    /// Writing an RS logger's configuration.
    /// </summary>
    [DataContract]
    public class RSLoggerWriteConfRequestData : OpRequestData
    {
    }

    /// <summary>
    /// Clearing an RS logger's counter, min/max values and alarm indications.
    /// </summary>
    [DataContract]
    public class RSLoggerClearCounterMinMaxAlarmIndicationRequestData : OpRequestData
    {
    }
}
