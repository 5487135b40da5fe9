using System;
using System.Runtime.Serialization;
using Melvitia.CommService.Common.OperationThreads.Commeter;
using Melvitia.CommService.Common.OperationThreads.FlashMonitor;
using Melvitia.CommService.Common.OperationThreads.LoraSensor;
using Melvitia.CommService.Common.OperationThreads.Multilogger;
using Melvitia.CommService.Common.OperationThreads.RSLogger;
using Melvitia.CommService.Common.OperationThreads.SgxSensor;
using Melvitia.CommService.Common.OperationThreads.ULogger;
using Melvitia.CommService.Common.OperationThreads.XPort;

namespace Melvitia.CommService.Common
{
    /// <summary>
    /// Parameters of an operation, sent with it to the service; each operation that takes
    /// parameters has its own derived class.
    /// </summary>
    [DataContract]
    [KnownType(typeof(ULoggerReadConfRequestData))]
    [KnownType(typeof(ULoggerWriteConfRequestData))]
    [KnownType(typeof(ULoggerKeepEditConfFromPcModeRequestData))]
    [KnownType(typeof(ULoggerServiceReadRequestData))]
    [KnownType(typeof(ULoggerServiceWriteRequestData))]
    [KnownType(typeof(Melvitia.CommService.Common.OperationThreads.ULogger.WriteEEPROMDigiSondRequestData))]
    [KnownType(typeof(ULoggerEnterServiceModeRequestData))]
    [KnownType(typeof(ULoggerControlDeviceRequestData))]
    [KnownType(typeof(ULoggerDeactAlarmsRequestData))]
    [KnownType(typeof(ULoggerClearCounterAndMinMaxValuesRequestData))]
    [KnownType(typeof(MultiloggerRequestData))]
    [KnownType(typeof(MultiloggerReadConfRequestData))]
    [KnownType(typeof(MultiloggerWriteConfRequestData))]
    [KnownType(typeof(MultiloggerKeepEditConfFromPcModeRequestData))]
    [KnownType(typeof(MultiloggerClearCounterAndMinMaxValuesRequestData))]
    [KnownType(typeof(MultiloggerDeactAlarmsRequestData))]
    [KnownType(typeof(MultiloggerReadEEPROMDigiSondRequestData))]
    [KnownType(typeof(MultiloggerWriteEEPROMDigiSondRequestData))]
    [KnownType(typeof(LoraSensorReadConfRequestData))]
    [KnownType(typeof(LoraSensorWriteConfRequestData))]
    [KnownType(typeof(LoraSensorEnterServiceModeRequestData))]
    [KnownType(typeof(LoraSensorServiceReadRequestData))]
    [KnownType(typeof(LoraSensorServiceWriteRequestData))]
    [KnownType(typeof(Melvitia.CommService.Common.OperationThreads.LoraSensor.WriteEEPROMDigiSondRequestData))]
    [KnownType(typeof(SgxSensorWriteConfRequestData))]
    [KnownType(typeof(SgxSensorEnterServiceModeRequestData))]
    [KnownType(typeof(SgxSensorServiceReadRequestData))]
    [KnownType(typeof(SgxSensorServiceWriteRequestData))]
    [KnownType(typeof(Melvitia.CommService.Common.OperationThreads.SgxSensor.WriteEEPROMDigiSondRequestData))]
    [KnownType(typeof(RSLoggerReadConfRequestData))]
    [KnownType(typeof(RSLoggerWriteConfRequestData))]
    [KnownType(typeof(RSLoggerClearCounterMinMaxAlarmIndicationRequestData))]
    [KnownType(typeof(CommeterReadConfRequestData))]
    [KnownType(typeof(CommeterWriteConfRequestData))]
    [KnownType(typeof(XPortReadConfRequestData))]
    [KnownType(typeof(XPortWriteConfRequestData))]
    [KnownType(typeof(FlashMonitorUpgradeFWRequestData))]
    public class OpRequestData
    {
        #region Properties
        /// <summary>
        /// True to skip the check, at the start of communication, that the device still has the
        /// serial number it is known by.
        /// </summary>
        [DataMember]
        public bool StartCommSNCheckSkipRequested { get; set; }

        /// <summary>
        /// Ticket of a running operation this one continues (such as a configuration editing
        /// session), null when it stands alone.
        /// </summary>
        [DataMember]
        public Guid? AncestorTicket { get; set; }
        #endregion
    }
}
