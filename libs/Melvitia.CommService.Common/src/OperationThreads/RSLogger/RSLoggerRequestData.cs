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
    /// Current states of an RS logger: what its records' header holds now.
    /// </summary>
    [DataContract]
    public class RSLoggerReadCurrentDevStatesResponseData : OpResponseData
    {
        /// <summary>
        /// Serial number of the device.
        /// </summary>
        [DataMember]
        public int SerialNumber { get; set; }

        /// <summary>
        /// Each channel's minimum since the last clearing.
        /// </summary>
        [DataMember]
        public float[] MinValues { get; set; }

        /// <summary>
        /// Each channel's maximum since the last clearing.
        /// </summary>
        [DataMember]
        public float[] MaxValues { get; set; }

        /// <summary>
        /// Records taken since the last clearing.
        /// </summary>
        [DataMember]
        public uint Counter { get; set; }

        /// <summary>
        /// Each channel's alarm indication: it was outside its alarm's limits since the last clearing.
        /// </summary>
        [DataMember]
        public bool[] AlarmIndications { get; set; }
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
