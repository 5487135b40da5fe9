using System;
using System.Collections.Generic;
using System.Linq;

namespace Melvitia.Configuration.Types.ULogger
{
    /// <summary>
    /// Configuration of a ULogger: its channels and recording, its supply, its modem, its display
    /// and keypad, and when its alarms apply. The device numbers its configurations.
    /// </summary>
    public class ConfigurationULogger : ConfigurationWithConfNumber
    {
        #region Constants
        /// <summary>
        /// Most channels a ULogger has.
        /// </summary>
        public const int MaxChannels = 8;

        /// <summary>
        /// The firmware (major * 100 + minor) from which the device keeps its service log in the
        /// newer place.
        /// </summary>
        private const int FIRMWARE_VER_1_14 = 114;
        #endregion

        #region Properties
        /// <summary>
        /// True for a firmware older than 1.14 (Data[0] major, Data[1] minor).
        /// </summary>
        public bool IsFwLess114
        {
            get { return Firmware.Data[0] * 100 + Firmware.Data[1] < FIRMWARE_VER_1_14; }
        }

        /// <summary>
        /// True when the device's clock saw a low supply voltage when the configuration was read.
        /// </summary>
        public bool LowVoltageDetect { get; set; }

        /// <summary>
        /// What supplies the logger.
        /// </summary>
        public ULoggerBatteryTypeEnum BatteryType { get; set; }

        /// <summary>
        /// Seconds between two records.
        /// </summary>
        public int RecordInterval { get; set; }

        /// <summary>
        /// The measuring channels in the order the device records them (MaxChannels at most).
        /// </summary>
        public List<ChannelULogger> Channels { get; set; }

        /// <summary>
        /// The GSM modem's settings.
        /// </summary>
        public UModem Modem { get; set; }

        /// <summary>
        /// The display's and keypad's settings.
        /// </summary>
        public DeviceTerminal Terminal { get; set; }

        /// <summary>
        /// When the alarms apply.
        /// </summary>
        public AlarmTimeRestriction AlarmTimeRestriction { get; set; }
        #endregion

        #region Constructors
        /// <summary>
        /// A configuration without channels that records every minute.
        /// </summary>
        public ConfigurationULogger()
        {
            DeviceDescription = "";
            TimeClock = DateTime.Now;
            RelatedSystemTimeClock = DateTime.Now;
            BatteryType = ULoggerBatteryTypeEnum.lithium;
            RecordInterval = 60;
            Channels = new List<ChannelULogger>();
            Modem = new UModem(this);
            Terminal = new DeviceTerminal(this);
            AlarmTimeRestriction = new AlarmTimeRestriction(this);
        }
        #endregion

        #region Methods
        /// <summary>
        /// The records hold a value of each channel every RecordInterval, so a change of the
        /// interval or of the channels' kinds needs the records erased; so does a configuration
        /// of another family.
        /// </summary>
        public override bool IsNeedEraseRecord(Configuration conf)
        {
            ConfigurationULogger other = conf as ConfigurationULogger;
            return other == null || other.RecordInterval != RecordInterval
                || !other.Channels.Select(c => c.Type).SequenceEqual(Channels.Select(c => c.Type));
        }
        #endregion
    }
}
