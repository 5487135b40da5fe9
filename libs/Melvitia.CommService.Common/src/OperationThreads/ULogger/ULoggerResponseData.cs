using System;
using System.Runtime.Serialization;

namespace Melvitia.CommService.Common.OperationThreads.ULogger
{
    /// <summary>
    /// Answer of a ULogger to a ping.
    /// </summary>
    [DataContract]
    public class ULoggerPingResponseData : OpResponseData
    {
        /// <summary>
        /// Serial number of the device.
        /// </summary>
        [DataMember]
        public int SerialNumber { get; set; }
    }

    /// <summary>
    /// Current states of a ULogger.
    /// </summary>
    [DataContract]
    public class ULoggerReadCurrentDevStatesResponseData : OpResponseData
    {
        /// <summary>
        /// The device's answer to a ping, read with the states.
        /// </summary>
        [DataMember]
        public ULoggerPingResponseData PingResponseData { get; set; }

        /// <summary>
        /// False while the device is held in reset.
        /// </summary>
        [DataMember]
        public bool IsSwitchedOn { get; set; }

        /// <summary>
        /// True while the device is in a service mode.
        /// </summary>
        [DataMember]
        public bool IsServiceMode { get; set; }

        /// <summary>
        /// True while the configuration is being edited from the PC (an editing session is open).
        /// </summary>
        [DataMember]
        public bool IsEditConfFromPcMode { get; set; }

        /// <summary>
        /// True while a channel is in alarm.
        /// </summary>
        [DataMember]
        public bool IsAlarm { get; set; }

        /// <summary>
        /// True when an alarm came since the alarm memory was last deactivated.
        /// </summary>
        [DataMember]
        public bool IsAlarmMemory { get; set; }

        /// <summary>
        /// True while the alarms are muted (until no channel is in alarm).
        /// </summary>
        [DataMember]
        public bool IsAlarmSuspended { get; set; }
    }

    /// <summary>
    /// A ULogger's clock as read with its configuration.
    /// </summary>
    [DataContract]
    public class ULoggerRtcBasicData
    {
        /// <summary>
        /// Time of the device.
        /// </summary>
        [DataMember]
        public DateTime DtDevice { get; set; }

        /// <summary>
        /// Time of the service when the device's time was read.
        /// </summary>
        [DataMember]
        public DateTime DtCommService { get; set; }

        /// <summary>
        /// True when the clock saw a low supply voltage.
        /// </summary>
        [DataMember]
        public bool LowVoltageDetect { get; set; }
    }

    /// <summary>
    /// Configuration read from a ULogger.
    /// </summary>
    [DataContract]
    public class ULoggerReadConfResponseData : OpResponseData, IReadConfResponseData
    {
        /// <summary>
        /// The configuration memory.
        /// </summary>
        [DataMember]
        public byte[] ConfData { get; set; }

        /// <summary>
        /// The device information, null when it was not read.
        /// </summary>
        [DataMember]
        public byte[] DeviceInfoData { get; set; }

        /// <summary>
        /// Number of the configuration.
        /// </summary>
        [DataMember]
        public byte NConf { get; set; }

        /// <summary>
        /// The device's clock.
        /// </summary>
        [DataMember]
        public ULoggerRtcBasicData RtcBasic { get; set; }
    }

    /// <summary>
    /// Answer of a ULogger that now keeps the mode where the configuration is edited from the PC.
    /// </summary>
    [DataContract]
    public class ULoggerKeepEditConfFromPcModeResponseData : OpResponseData
    {
        /// <summary>
        /// Number of the device's configuration.
        /// </summary>
        [DataMember]
        public byte NConf { get; set; }

        /// <summary>
        /// The configuration, read when its number differs from the caller's (or always when
        /// asked), else null.
        /// </summary>
        [DataMember]
        public ULoggerReadConfResponseData readConfResponseData { get; set; }
    }

    /// <summary>
    /// Records memory downloaded from a ULogger.
    /// </summary>
    [DataContract]
    public class ULoggerReadDataMemoryResponseData : OpResponseData, IRecordsResponseData
    {
        /// <summary>
        /// The records memory.
        /// </summary>
        [DataMember]
        public byte[] Data { get; set; }

        /// <summary>
        /// The RAM of the device's microcontroller.
        /// </summary>
        [DataMember]
        public byte[] RamUcData { get; set; }

        /// <summary>
        /// The operating log, empty when the device keeps none.
        /// </summary>
        [DataMember]
        public byte[] OperatingLogData { get; set; }

        /// <summary>
        /// Configuration read with the records.
        /// </summary>
        [DataMember]
        public ULoggerReadConfResponseData ReadConfDataULogger { get; set; }
    }

    /// <summary>
    /// Service memory read from a ULogger.
    /// </summary>
    [DataContract]
    public class ULoggerServiceReadResponseData : ServiceReadResponseData
    {
    }

    /// <summary>
    /// The digital probe's (DigiSond) EEPROM page read through a ULogger.
    /// </summary>
    [DataContract]
    public class ULoggerReadEEPROMDigiSondResponseData : ULoggerServiceReadResponseData, IEEPROMDigiSondResponseData
    {
        /// <summary>
        /// The probe's data in the page.
        /// </summary>
        public byte[] EEPROMDigiSondData
        {
            get { return DigiSondEeprom.Extract(Data); }
        }
    }

    /// <summary>
    /// Values a ULogger measures now.
    /// </summary>
    [DataContract]
    public class ULoggerReadCurrentMeasuredDataResponseData : OpResponseData, IReadCurrentMeasuredResponseData
    {
        /// <summary>
        /// The measured-values block as the device sends it.
        /// </summary>
        [DataMember]
        public byte[] Data { get; set; }
    }
}
