using System.Collections;
using System.Runtime.Serialization;

namespace Melvitia.CommService.Common.OperationThreads.Multilogger
{
    /// <summary>
    /// What a clearing clears.
    /// </summary>
    public enum MultiloggerClearCounterAndMinMaxSwitchEnum
    {
        ClearCounter,
        ClearMinMax
    }

    /// <summary>
    /// What an alarm deactivation does.
    /// </summary>
    public enum MultiloggerDeactAlarmSwitchEnum
    {
        DeactAlarmMemory,
        MuteAlarm
    }

    /// <summary>
    /// Parameters of an operation on a multilogger; used as it is where only the common
    /// parameters matter.
    /// </summary>
    [DataContract]
    public class MultiloggerRequestData : OpRequestData
    {
    }

    /// <summary>
    /// Reading a multilogger's configuration.
    /// </summary>
    [DataContract]
    public class MultiloggerReadConfRequestData : MultiloggerRequestData
    {
        /// <summary>
        /// EEPROM pages to read, one bit a page.
        /// </summary>
        [DataMember]
        public ulong PagesMask { get; set; }
    }

    /// <summary>
    /// Writing a multilogger's configuration.
    /// </summary>
    [DataContract]
    public class MultiloggerWriteConfRequestData : MultiloggerRequestData
    {
        /// <summary>
        /// The EEPROM image to write from.
        /// </summary>
        [DataMember]
        public byte[] ConfData { get; set; }

        /// <summary>
        /// EEPROM pages to write, one bit a page.
        /// </summary>
        [DataMember]
        public ulong PagesMask { get; set; }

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
        /// True to set the clock.
        /// </summary>
        [DataMember]
        public bool WriteToRTCRequested { get; set; }
    }

    /// <summary>
    /// Keeping a multilogger in the mode where the configuration is edited from the PC.
    /// </summary>
    [DataContract]
    public class MultiloggerKeepEditConfFromPcModeRequestData : MultiloggerRequestData
    {
    }

    /// <summary>
    /// Clearing a multilogger's counter or min/max values.
    /// </summary>
    [DataContract]
    public class MultiloggerClearCounterAndMinMaxValuesRequestData : MultiloggerRequestData
    {
        [DataMember]
        private bool[] clearMinMaxChannelsMask;

        /// <summary>
        /// What to clear.
        /// </summary>
        [DataMember]
        public MultiloggerClearCounterAndMinMaxSwitchEnum Switch { get; set; }

        /// <summary>
        /// Channels whose min/max values to clear, one bit a channel.
        /// </summary>
        public BitArray ClearMinMaxChannelsMask
        {
            get { return clearMinMaxChannelsMask == null ? null : new BitArray(clearMinMaxChannelsMask); }
            set { clearMinMaxChannelsMask = BitMask.ToBools(value); }
        }
    }

    /// <summary>
    /// Deactivating a multilogger's alarms.
    /// </summary>
    [DataContract]
    public class MultiloggerDeactAlarmsRequestData : MultiloggerRequestData
    {
        /// <summary>
        /// What to deactivate.
        /// </summary>
        [DataMember]
        public MultiloggerDeactAlarmSwitchEnum Switch { get; set; }

        /// <summary>
        /// PIN for the deactivation.
        /// </summary>
        [DataMember]
        public int Pin { get; set; }
    }

    /// <summary>
    /// Reading the EEPROM of the digital probe (DigiSond) on an input of a multilogger.
    /// </summary>
    [DataContract]
    public class MultiloggerReadEEPROMDigiSondRequestData : MultiloggerRequestData
    {
        /// <summary>
        /// Reads the probe on input inputIndex.
        /// </summary>
        public MultiloggerReadEEPROMDigiSondRequestData(byte inputIndex)
        {
            InputIndex = inputIndex;
        }

        /// <summary>
        /// Index of the input.
        /// </summary>
        [DataMember]
        public byte InputIndex { get; set; }
    }

    /// <summary>
    /// Writing the EEPROM of the digital probe (DigiSond) on an input of a multilogger.
    /// </summary>
    [DataContract]
    public class MultiloggerWriteEEPROMDigiSondRequestData : MultiloggerRequestData
    {
        /// <summary>
        /// Writes data to the probe on input inputIndex.
        /// </summary>
        public MultiloggerWriteEEPROMDigiSondRequestData(byte inputIndex, byte[] data)
        {
            InputIndex = inputIndex;
            Data = data;
        }

        /// <summary>
        /// Index of the input.
        /// </summary>
        [DataMember]
        public byte InputIndex { get; set; }

        /// <summary>
        /// The probe's data to write.
        /// </summary>
        [DataMember]
        public byte[] Data { get; set; }
    }

    /// <summary>
    /// Answer of a multilogger to a ping.
    /// </summary>
    [DataContract]
    public class MultiloggerPingResponseData : OpResponseData
    {
        /// <summary>
        /// Serial number of the device.
        /// </summary>
        [DataMember]
        public int SerialNumber { get; set; }

        /// <summary>
        /// The firmware's four bytes (version, hardware ID, software API).
        /// </summary>
        [DataMember]
        public byte[] FW { get; set; }
    }

    /// <summary>
    /// EEPROM read from a multilogger.
    /// </summary>
    [DataContract]
    public class MultiloggerReadConfResponseData : OpResponseData, IReadConfResponseData
    {
        /// <summary>
        /// The EEPROM image; the pages not read stay 0.
        /// </summary>
        [DataMember]
        public byte[] Data { get; set; }

        /// <summary>
        /// Number of the configuration (byte 255 of the EEPROM).
        /// </summary>
        [DataMember]
        public byte NConf { get; set; }

        byte[] IReadConfResponseData.ConfData
        {
            get { return Data; }
        }
    }

    /// <summary>
    /// Values a multilogger measures now.
    /// </summary>
    [DataContract]
    public class MultiloggerReadCurrentMeasuredDataResponseData : OpResponseData, IReadCurrentMeasuredResponseData
    {
        /// <summary>
        /// For each channel the actual, minimum and maximum value (32-bit floats; a minimum of
        /// 1e8 and a maximum of -1e8 are not set yet), then the counter (32 bits) and the alarm
        /// states (bit 0 an alarm now, bit 1 the alarm memory, bit 2 muted).
        /// </summary>
        [DataMember]
        public byte[] Data { get; set; }
    }

    /// <summary>
    /// When a multilogger's channels reached their minimum and maximum values.
    /// </summary>
    [DataContract]
    public class MultiloggerReadMinMaxTimeMarksResponseData : OpResponseData
    {
        /// <summary>
        /// For each channel the time of its minimum, then of its maximum, each in seconds since
        /// 2000-01-01 by the device's clock (32 bits), 0 while not set.
        /// </summary>
        [DataMember]
        public byte[] Data { get; set; }
    }

    /// <summary>
    /// Records memory downloaded from a multilogger.
    /// </summary>
    [DataContract]
    public class MultiloggerReadDataMemoryResponseData : ReadDataMemoryResponseData
    {
    }

    /// <summary>
    /// EEPROM of the digital probe (DigiSond) on an input of a multilogger.
    /// </summary>
    [DataContract]
    public class MultiloggerReadEEPROMDigiSondResponseData : OpResponseData, IEEPROMDigiSondResponseData
    {
        /// <summary>
        /// The probe's data.
        /// </summary>
        [DataMember]
        public byte[] EEPROMDigiSondData { get; set; }
    }
}
