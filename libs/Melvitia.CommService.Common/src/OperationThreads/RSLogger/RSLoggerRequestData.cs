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
    public class RSLoggerWriteConfRequestData : WriteConfRequestData
    {
    }

    /// <summary>
    /// Clearing an RS logger's counter, min/max values and alarm indications.
    /// </summary>
    [DataContract]
    public class RSLoggerClearCounterMinMaxAlarmIndicationRequestData : OpRequestData
    {
    }

    /// <summary>
    /// Configuration memory read from an RS logger.
    /// </summary>
    [DataContract]
    public class RSLoggerReadConfResponseData : ReadConfResponseData
    {
    }

    /// <summary>
    /// Records memory downloaded from an RS logger: a header (per channel the minimum and
    /// maximum since the last clearing, 32-bit floats; the counter of records since then, 32
    /// bits; the alarm indications, bit n for channel n), then the records.
    /// </summary>
    [DataContract]
    public class RSLoggerReadDataMemoryResponseData : ReadDataMemoryResponseData
    {
    }
}
