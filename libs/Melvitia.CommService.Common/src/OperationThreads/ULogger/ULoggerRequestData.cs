using System;
using System.Collections;
using System.Runtime.Serialization;
using Melvitia.CommunicationLibraryCommon.Protocols.OndraProtocols;

namespace Melvitia.CommService.Common.OperationThreads.ULogger
{
    /// <summary>
    /// Service modes a ULogger can enter.
    /// </summary>
    public enum ULoggerEnterServiceModeEnum
    {
        /// <summary>Passes the line through to the digital probe (DigiSond).</summary>
        FTDIDigiSond
    }

    /// <summary>
    /// Special register actions of a ULogger.
    /// </summary>
    public enum ULoggerControlDeviceEnum
    {
        FastSetDeviceInRESETMode,
        FastSetDeviceInActiveMode
    }

    /// <summary>
    /// What an alarm deactivation does.
    /// </summary>
    public enum ULoggerDeactAlarmSwitchEnum
    {
        SuspendAlarms,
        DeactAlarmMemory
    }

    /// <summary>
    /// What a clearing clears.
    /// </summary>
    public enum ULoggerClearCounterAndMinMaxSwitchEnum
    {
        ClearCounters,
        ClearMinMax
    }

    /// <summary>
    /// Reading a ULogger's configuration.
    /// </summary>
    [DataContract]
    public class ULoggerReadConfRequestData : OpRequestData
    {
        /// <summary>
        /// Memory sections to read.
        /// </summary>
        [DataMember]
        public ULoggerProtocol.MemSectionsEnum SectionsMask { get; set; }

        /// <summary>
        /// True to read the device information too.
        /// </summary>
        [DataMember]
        public bool ReadDeviceInfoData { get; set; }
    }

    /// <summary>
    /// Time to set in a ULogger's clock.
    /// </summary>
    [DataContract]
    public class ULoggerWriteToRtcRequestData
    {
        /// <summary>
        /// Time for the device.
        /// </summary>
        [DataMember]
        public DateTime DtDevice { get; set; }

        /// <summary>
        /// Time of the service when the device's time was taken.
        /// </summary>
        [DataMember]
        public DateTime DtCommService { get; set; }
    }

    /// <summary>
    /// Writing a ULogger's configuration.
    /// </summary>
    [DataContract]
    public class ULoggerWriteConfRequestData : OpRequestData
    {
        /// <summary>
        /// The configuration memory to write.
        /// </summary>
        [DataMember]
        public byte[] ConfData { get; set; }

        /// <summary>
        /// Memory sections to write.
        /// </summary>
        [DataMember]
        public ULoggerProtocol.MemSectionsEnum SectionsMask { get; set; }

        /// <summary>
        /// True to read the records before writing.
        /// </summary>
        [DataMember]
        public bool ReadMeasuredDataRequested { get; set; }

        /// <summary>
        /// True to erase the records with the write.
        /// </summary>
        [DataMember]
        public bool DeleteMeasuredDataRequested { get; set; }

        /// <summary>
        /// True to set the clock from WriteToRtcData.
        /// </summary>
        [DataMember]
        public bool WriteToRTCRequested { get; set; }

        /// <summary>
        /// Time for the clock.
        /// </summary>
        [DataMember]
        public ULoggerWriteToRtcRequestData WriteToRtcData { get; set; }
    }

    /// <summary>
    /// Keeping a ULogger in the mode where the configuration is edited from the PC.
    /// </summary>
    [DataContract]
    public class ULoggerKeepEditConfFromPcModeRequestData : OpRequestData
    {
        /// <summary>
        /// True to read the configuration even when its number equals NConf.
        /// </summary>
        [DataMember]
        public bool ReadConfNoMatterNConfEquals { get; set; }

        /// <summary>
        /// How to read the configuration when it is read.
        /// </summary>
        [DataMember]
        public ULoggerReadConfRequestData readConfRequestData { get; set; }

        /// <summary>
        /// Number of the configuration the caller has.
        /// </summary>
        [DataMember]
        public byte NConf { get; set; }
    }

    /// <summary>
    /// Reading a ULogger's service memory.
    /// </summary>
    [DataContract]
    public class ULoggerServiceReadRequestData : OpRequestData
    {
        /// <summary>
        /// Service address to read from.
        /// </summary>
        [DataMember]
        public uint Address { get; set; }

        /// <summary>
        /// Number of 256-byte pages to read.
        /// </summary>
        [DataMember]
        public int NumPages { get; set; }
    }

    /// <summary>
    /// Writing a ULogger's service memory.
    /// </summary>
    [DataContract]
    public class ULoggerServiceWriteRequestData : ServiceWriteRequestData
    {
        /// <summary>
        /// Nothing to write yet; set through the properties.
        /// </summary>
        public ULoggerServiceWriteRequestData() { }

        /// <summary>
        /// Writes data at address.
        /// </summary>
        protected ULoggerServiceWriteRequestData(uint address, byte[] data) : base(address, data) { }
    }

    /// <summary>
    /// Writing part of the digital probe's (DigiSond) EEPROM through a ULogger.
    /// </summary>
    [DataContract]
    public class WriteEEPROMDigiSondRequestData : ULoggerServiceWriteRequestData
    {
        /// <summary>
        /// Writes data at offset of the EEPROM.
        /// </summary>
        public WriteEEPROMDigiSondRequestData(uint offset, byte[] data)
            : base(DigiSondEeprom.Address + offset, data)
        {
        }
    }

    /// <summary>
    /// Entering a service mode of a ULogger.
    /// </summary>
    [DataContract]
    public class ULoggerEnterServiceModeRequestData : OpRequestData
    {
        /// <summary>
        /// Mode to enter.
        /// </summary>
        [DataMember]
        public ULoggerEnterServiceModeEnum Mode { get; set; }
    }

    /// <summary>
    /// Setting a special register of a ULogger.
    /// </summary>
    [DataContract]
    public class ULoggerControlDeviceRequestData : OpRequestData
    {
        /// <summary>
        /// Action to take.
        /// </summary>
        [DataMember]
        public ULoggerControlDeviceEnum Action { get; set; }
    }

    /// <summary>
    /// Deactivating a ULogger's alarms.
    /// </summary>
    [DataContract]
    public class ULoggerDeactAlarmsRequestData : OpRequestData
    {
        /// <summary>
        /// What to deactivate.
        /// </summary>
        [DataMember]
        public ULoggerDeactAlarmSwitchEnum Switch { get; set; }

        /// <summary>
        /// PIN for the deactivation.
        /// </summary>
        [DataMember]
        public int Pin { get; set; }
    }

    /// <summary>
    /// Clearing a ULogger's counters or min/max values.
    /// </summary>
    [DataContract]
    public class ULoggerClearCounterAndMinMaxValuesRequestData : OpRequestData
    {
        [DataMember]
        private bool[] channelsMask;

        /// <summary>
        /// What to clear.
        /// </summary>
        [DataMember]
        public ULoggerClearCounterAndMinMaxSwitchEnum Switch { get; set; }

        /// <summary>
        /// Channels to clear, one bit a channel.
        /// </summary>
        public BitArray ChannelsMask
        {
            get { return channelsMask == null ? null : new BitArray(channelsMask); }
            set { channelsMask = BitMask.ToBools(value); }
        }
    }
}
