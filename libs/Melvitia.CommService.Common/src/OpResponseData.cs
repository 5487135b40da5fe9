using System.Runtime.Serialization;
using Melvitia.CommService.Common.OperationThreads.Commeter;
using Melvitia.CommService.Common.OperationThreads.LoraSensor;
using Melvitia.CommService.Common.OperationThreads.Multilogger;
using Melvitia.CommService.Common.OperationThreads.RSLogger;
using Melvitia.CommService.Common.OperationThreads.SgxSensor;
using Melvitia.CommService.Common.OperationThreads.ULogger;
using Melvitia.CommService.Common.OperationThreads.XPort;

namespace Melvitia.CommService.Common
{
    /// <summary>
    /// Result of a finished operation; each operation that returns data has its own derived
    /// class.
    /// </summary>
    [DataContract]
    [KnownType(typeof(ULoggerPingResponseData))]
    [KnownType(typeof(ULoggerReadCurrentDevStatesResponseData))]
    [KnownType(typeof(ULoggerReadConfResponseData))]
    [KnownType(typeof(ULoggerKeepEditConfFromPcModeResponseData))]
    [KnownType(typeof(ULoggerReadDataMemoryResponseData))]
    [KnownType(typeof(ULoggerServiceReadResponseData))]
    [KnownType(typeof(ULoggerReadEEPROMDigiSondResponseData))]
    [KnownType(typeof(ULoggerReadCurrentMeasuredDataResponseData))]
    [KnownType(typeof(MultiloggerReadConfResponseData))]
    [KnownType(typeof(MultiloggerReadCurrentMeasuredDataResponseData))]
    [KnownType(typeof(MultiloggerReadEEPROMDigiSondResponseData))]
    [KnownType(typeof(LoraSensorPingResponseData))]
    [KnownType(typeof(LoraSensorReadConfResponseData))]
    [KnownType(typeof(LoraSensorReadCurrentMeasuredDataResponseData))]
    [KnownType(typeof(LoraSensorServiceReadResponseData))]
    [KnownType(typeof(LoraSensorReadEEPROMDigiSondResponseData))]
    [KnownType(typeof(SgxSensorReadRawDataResponseData))]
    [KnownType(typeof(XPortReadConfResponseData))]
    [KnownType(typeof(SgxSensorServiceReadResponseData))]
    [KnownType(typeof(SgxSensorReadConfResponseData))]
    [KnownType(typeof(SgxSensorPingResponseData))]
    [KnownType(typeof(SgxSensorReadEEPROMDigiSondResponseData))]
    [KnownType(typeof(MultiloggerReadMinMaxTimeMarksResponseData))]
    [KnownType(typeof(MultiloggerReadDataMemoryResponseData))]
    [KnownType(typeof(MultiloggerPingResponseData))]
    [KnownType(typeof(RSLoggerReadConfResponseData))]
    [KnownType(typeof(RSLoggerReadDataMemoryResponseData))]
    [KnownType(typeof(RSLoggerReadCurrentDevStatesResponseData))]
    [KnownType(typeof(CommeterReadCurrentDevStatesResponseData))]
    [KnownType(typeof(CommeterReadConfResponseData))]
    [KnownType(typeof(CommeterReadDataMemoryResponseData))]
    public class OpResponseData
    {
    }
}
