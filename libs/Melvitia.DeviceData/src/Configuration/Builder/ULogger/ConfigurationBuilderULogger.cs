using System;
using System.Collections.ObjectModel;
using Melvitia.Configuration.Types.ULogger;
using Melvitia.ServiceUtils;
using Melvitia.ServiceUtils.EventHandlers;
using Melvitia.Types;

namespace Melvitia.Configuration.Builder.ULogger
{
    /// <summary>
    /// Decodes a ULogger's configuration memory into a ConfigurationULogger and encodes it back.
    /// The memory is ConfLength bytes from the offset the caller gives, each field at its fixed
    /// place (numbers little-endian, texts UTF-8 padded with zero bytes, flags a bit each from
    /// bit 0 in the order listed):
    /// <code>
    /// 0x000-0x1FF  e-mail addresses and SMTP, left as they are by Encode
    /// 0x200        who encoded the memory (ConfId_WhoEncodedEnum)
    /// 0x202-0x203  kind (Configuration.Kind)
    /// 0x204-0x207  serial number, four BCD bytes
    /// 0x208-0x247  device description (64 bytes)
    /// 0x248        battery type (ULoggerBatteryTypeEnum)
    /// 0x249        number of channels (at most ConfigurationULogger.MaxChannels)
    /// 0x24C-0x24F  record interval in seconds
    /// 0x250-0x2AF  channels, 12 bytes each: type (ChannelTypeEnum), flags (AlarmEnabled), two
    ///              spare bytes, AlarmLow and AlarmHigh (floats)
    /// 0x2C0-0x353  modem: SMS alias mode, flags (AlarmSMSRepeating, SMSSendingLimitEnabled,
    ///              SMSSendingBattLimitEnabled, UseSIM, SupportSMS), AlarmSMSRepeatingInterval, a
    ///              spare byte, SMSSendingMaxPerDay and SMSSendingMaxPerDayWithBattery (Int32),
    ///              SIM PIN (8), APN (64), login (32), password (32)
    /// 0x360-0x383  terminal: flags (LCDEnabled, KeypadEnabled, LCDAuto, ShowMinMaxWhenLCDAuto,
    ///              SwitchOnDeviceByButton, SwitchOffDeviceByButton, MinMaxResetByButton),
    ///              LCD activity, LCD intensity, number of screens (at most 8), then each screen's
    ///              top and bottom line as channel id and mode
    /// 0x390-0x395  alarm time restriction: flags (Enabled, IsAppliedToSystemAlarm, DailyTime),
    ///              days of week, daily time from and to in minutes (UInt16)
    /// </code>
    /// The device's number of the configuration (ConfNumber), its firmware and its clock come with
    /// the memory, not in it.
    /// </summary>
    public class ConfigurationBuilderULogger
    {
        #region Constants
        /// <summary>
        /// Length of the configuration memory.
        /// </summary>
        public const int ConfLength = 3584;

        private const int CONF_ID = 0x200;
        private const int KIND = 0x202;
        private const int SERIAL_NUMBER = 0x204;
        private const int DESCRIPTION = 0x208;
        private const int DESCRIPTION_LENGTH = 64;
        private const int BATTERY_TYPE = 0x248;
        private const int CHANNEL_COUNT = 0x249;
        private const int RECORD_INTERVAL = 0x24C;
        private const int CHANNELS = 0x250;
        private const int CHANNEL_SIZE = 12;
        private const int MODEM = 0x2C0;
        private const int TERMINAL = 0x360;
        private const int MAX_SCREENS = 8;
        private const int ALARM_TIME_RESTRICTION = 0x390;
        #endregion

        #region Enums
        /// <summary>
        /// Who encodes (or encoded) a configuration memory; Encode stamps it into the memory.
        /// </summary>
        public enum ConfId_WhoEncodedEnum : byte
        {
            Device = 1,
            Configurator,
            FactoryDefaults,
            TurtleIsDecodingOld029DeviceConfiguration
        }
        #endregion

        #region Variables
        private readonly LogMessageEventHandler logMessageEventHandler;
        private readonly ConfId_WhoEncodedEnum whoEncoded;
        #endregion

        #region Constructors
        /// <summary>
        /// A builder that reports what it finds wrong to logMessageEventHandler (may be null) and
        /// stamps whoEncoded into what it encodes.
        /// </summary>
        public ConfigurationBuilderULogger(LogMessageEventHandler logMessageEventHandler, ConfId_WhoEncodedEnum whoEncoded)
        {
            this.logMessageEventHandler = logMessageEventHandler;
            this.whoEncoded = whoEncoded;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Decodes the memory at offset of data into configuration (a ConfigurationULogger) with
        /// the device's clock as read with it. False when errorSummary lists an error.
        /// </summary>
        public bool Decode(byte[] data, int offset, Types.Configuration configuration, DateTime dtDevice, DateTime dtCommService,
            bool lowVoltageDetect, FirmwareMelvitiaType fw, out ConfigurationBuilderError errorSummary)
        {
            bool isDecoded = Decode(data, offset, configuration, fw, out errorSummary);
            ConfigurationULogger conf = (ConfigurationULogger)configuration;
            conf.TimeClock = dtDevice;
            conf.RelatedSystemTimeClock = dtCommService;
            conf.LowVoltageDetect = lowVoltageDetect;
            return isDecoded;
        }

        /// <summary>
        /// Decodes the memory at offset of data into configuration (a ConfigurationULogger), which
        /// takes the firmware fw. A memory that is too short, has no valid serial number or too
        /// many channels leaves configuration as it was; an unknown value leaves that value.
        /// False when errorSummary lists an error.
        /// </summary>
        public bool Decode(byte[] data, int offset, Types.Configuration configuration, FirmwareMelvitiaType fw, out ConfigurationBuilderError errorSummary)
        {
            ConfigurationULogger conf = AsULogger(configuration);
            var error = new ConfigurationBuilderULoggerError();
            errorSummary = error;
            if (data == null || offset < 0 || data.Length - offset < ConfLength)
                return Report(error, ConfigurationBuilderULoggerErrorEnum.MemoryTooShort);
            if (!IsBCD(data, offset + SERIAL_NUMBER))
                return Report(error, ConfigurationBuilderULoggerErrorEnum.InvalidSerialNumber);
            int channelCount = data[offset + CHANNEL_COUNT];
            if (channelCount > ConfigurationULogger.MaxChannels)
                return Report(error, ConfigurationBuilderULoggerErrorEnum.TooManyChannels);

            // The parts store values only in edit mode.
            bool wasEditMode = conf.IsEditMode;
            conf.IsEditMode = true;
            try
            {
                if (fw != null)
                    conf.Firmware = new FirmwareMelvitiaType(fw.Data[0], fw.Data[1], fw.Data[2], fw.Data[3]);
                conf.Kind = ConfigurationMemory.GetUInt16(data, offset + KIND);
                conf.SerialNumber = ConfigurationMemory.GetSerialNumber(data, offset + SERIAL_NUMBER);
                conf.DeviceDescription = ConfigurationMemory.GetString(data, offset + DESCRIPTION, DESCRIPTION_LENGTH);
                if (Enum.IsDefined(typeof(ULoggerBatteryTypeEnum), data[offset + BATTERY_TYPE]))
                    conf.BatteryType = (ULoggerBatteryTypeEnum)data[offset + BATTERY_TYPE];
                else
                    Report(error, ConfigurationBuilderULoggerErrorEnum.UnknowBatteryType);
                conf.RecordInterval = ConfigurationMemory.GetInt32(data, offset + RECORD_INTERVAL);

                conf.Channels.Clear();
                for (int i = 0; i < channelCount; i++)
                    conf.Channels.Add(DecodeChannel(data, offset + CHANNELS + i * CHANNEL_SIZE, conf, error));

                DecodeModem(data, offset + MODEM, conf.Modem);
                DecodeTerminal(data, offset + TERMINAL, conf);
                DecodeAlarmTimeRestriction(data, offset + ALARM_TIME_RESTRICTION, conf.AlarmTimeRestriction);
            }
            finally
            {
                conf.IsEditMode = wasEditMode;
            }
            return error.Errors.Count == 0;
        }

        /// <summary>
        /// Encodes configuration (a ConfigurationULogger) into the memory at offset of data,
        /// stamped with who encodes it; data grows to hold it where it is shorter, and what lies
        /// outside the fields stays. A serial number that is not eight digits, too many channels or
        /// a channel of an unknown input leaves data as it was. False when errorSummary lists an
        /// error.
        /// </summary>
        public bool Encode(Types.Configuration configuration, ref byte[] data, int offset, out ConfigurationBuilderError errorSummary)
        {
            ConfigurationULogger conf = AsULogger(configuration);
            var error = new ConfigurationBuilderULoggerError();
            errorSummary = error;
            if (!IsBCD(conf.SerialNumber.Data, 0))
                return Report(error, ConfigurationBuilderULoggerErrorEnum.InvalidSerialNumber);
            if (conf.Channels.Count > ConfigurationULogger.MaxChannels)
                return Report(error, ConfigurationBuilderULoggerErrorEnum.TooManyChannels);
            if (conf.Channels.Exists(c => !Enum.IsDefined(typeof(ChannelTypeEnum), c.Type)))
                return Report(error, ConfigurationBuilderULoggerErrorEnum.unknown_type_of_analog_input);

            if (data == null)
                data = new byte[0];
            if (data.Length < offset + ConfLength)
                Array.Resize(ref data, offset + ConfLength);

            data[offset + CONF_ID] = (byte)whoEncoded;
            ConfigurationMemory.SetUInt16(data, offset + KIND, (ushort)conf.Kind);
            Array.Copy(conf.SerialNumber.Data, 0, data, offset + SERIAL_NUMBER, 4);
            ConfigurationMemory.SetString(data, offset + DESCRIPTION, DESCRIPTION_LENGTH, conf.DeviceDescription);
            data[offset + BATTERY_TYPE] = (byte)conf.BatteryType;
            data[offset + CHANNEL_COUNT] = (byte)conf.Channels.Count;
            ConfigurationMemory.SetInt32(data, offset + RECORD_INTERVAL, conf.RecordInterval);
            Array.Clear(data, offset + CHANNELS, ConfigurationULogger.MaxChannels * CHANNEL_SIZE);
            for (int i = 0; i < conf.Channels.Count; i++)
                EncodeChannel(data, offset + CHANNELS + i * CHANNEL_SIZE, conf.Channels[i]);

            EncodeModem(data, offset + MODEM, conf.Modem);
            EncodeTerminal(data, offset + TERMINAL, conf.Terminal);
            EncodeAlarmTimeRestriction(data, offset + ALARM_TIME_RESTRICTION, conf.AlarmTimeRestriction);
            return true;
        }

        private static ConfigurationULogger AsULogger(Types.Configuration configuration)
        {
            ConfigurationULogger conf = configuration as ConfigurationULogger;
            if (conf == null)
                throw new ArgumentException("A ULogger's builder takes a ConfigurationULogger, not " + configuration?.GetType().Name + ".");
            return conf;
        }

        /// <summary>
        /// Adds the error and logs it; false, for the caller to return.
        /// </summary>
        private bool Report(ConfigurationBuilderULoggerError error, ConfigurationBuilderULoggerErrorEnum kind)
        {
            error.Errors.Add(kind);
            logMessageEventHandler?.Invoke(this, new LogMessageEventArgs(LogTypeEnum.WARN, "ULogger configuration: " + kind, null));
            return false;
        }

        /// <summary>
        /// True when the four bytes at offset are eight BCD digits.
        /// </summary>
        private static bool IsBCD(byte[] data, int offset)
        {
            for (int i = offset; i < offset + 4; i++)
            {
                if ((data[i] >> 4) > 9 || (data[i] & 0x0F) > 9)
                    return false;
            }
            return true;
        }

        private static bool Bit(byte flags, int bit)
        {
            return (flags & (1 << bit)) != 0;
        }

        private static byte Flags(params bool[] bits)
        {
            int flags = 0;
            for (int i = 0; i < bits.Length; i++)
            {
                if (bits[i])
                    flags |= 1 << i;
            }
            return (byte)flags;
        }

        private ChannelULogger DecodeChannel(byte[] data, int at, ConfigurationULogger conf, ConfigurationBuilderULoggerError error)
        {
            var channel = new ChannelULogger(conf);
            if (Enum.IsDefined(typeof(ChannelTypeEnum), (int)data[at]))
                channel.Type = (ChannelTypeEnum)data[at];
            else
                Report(error, ConfigurationBuilderULoggerErrorEnum.unknown_type_of_analog_input);
            channel.AlarmEnabled = Bit(data[at + 1], 0);
            channel.AlarmLow = ConfigurationMemory.GetSingle(data, at + 4);
            channel.AlarmHigh = ConfigurationMemory.GetSingle(data, at + 8);
            return channel;
        }

        private static void EncodeChannel(byte[] data, int at, ChannelULogger channel)
        {
            data[at] = (byte)channel.Type;
            data[at + 1] = Flags(channel.AlarmEnabled);
            ConfigurationMemory.SetSingle(data, at + 4, channel.AlarmLow);
            ConfigurationMemory.SetSingle(data, at + 8, channel.AlarmHigh);
        }

        private static void DecodeModem(byte[] data, int at, UModem modem)
        {
            modem.SMSAliasMode = (SMSAliasModeEnum)data[at];
            byte flags = data[at + 1];
            modem.AlarmSMSRepeating = Bit(flags, 0);
            modem.SMSSendingLimitEnabled = Bit(flags, 1);
            modem.SMSSendingBattLimitEnabled = Bit(flags, 2);
            modem.UseSIM = Bit(flags, 3);
            modem.SupportSMS = Bit(flags, 4);
            modem.AlarmSMSRepeatingInterval = data[at + 2];
            modem.SMSSendingMaxPerDay = ConfigurationMemory.GetInt32(data, at + 4);
            modem.SMSSendingMaxPerDayWithBattery = ConfigurationMemory.GetInt32(data, at + 8);
            modem.SIMPin = ConfigurationMemory.GetString(data, at + 12, 8);
            modem.APN = ConfigurationMemory.GetString(data, at + 20, 64);
            modem.Login = ConfigurationMemory.GetString(data, at + 84, 32);
            modem.Password = ConfigurationMemory.GetString(data, at + 116, 32);
        }

        private static void EncodeModem(byte[] data, int at, UModem modem)
        {
            data[at] = (byte)modem.SMSAliasMode;
            data[at + 1] = Flags(modem.AlarmSMSRepeating, modem.SMSSendingLimitEnabled, modem.SMSSendingBattLimitEnabled, modem.UseSIM, modem.SupportSMS);
            data[at + 2] = modem.AlarmSMSRepeatingInterval;
            ConfigurationMemory.SetInt32(data, at + 4, modem.SMSSendingMaxPerDay);
            ConfigurationMemory.SetInt32(data, at + 8, modem.SMSSendingMaxPerDayWithBattery);
            ConfigurationMemory.SetString(data, at + 12, 8, modem.SIMPin);
            ConfigurationMemory.SetString(data, at + 20, 64, modem.APN);
            ConfigurationMemory.SetString(data, at + 84, 32, modem.Login);
            ConfigurationMemory.SetString(data, at + 116, 32, modem.Password);
        }

        private static void DecodeTerminal(byte[] data, int at, ConfigurationULogger conf)
        {
            DeviceTerminal terminal = conf.Terminal;
            byte flags = data[at];
            terminal.LCDEnabled = Bit(flags, 0);
            terminal.KeypadEnabled = Bit(flags, 1);
            terminal.LCDAuto = Bit(flags, 2);
            terminal.ShowMinMaxWhenLCDAuto = Bit(flags, 3);
            terminal.SwitchOnDeviceByButton = Bit(flags, 4);
            terminal.SwitchOffDeviceByButton = Bit(flags, 5);
            terminal.MinMaxResetByButton = Bit(flags, 6);
            terminal.LCDActivity = (LCDActivityEnum)data[at + 1];
            terminal.LCDIntensity = (LCDIntensityEnum)data[at + 2];
            terminal.ScreenPreferences = new ObservableCollection<DeviceScreen>();
            for (int i = 0; i < Math.Min((int)data[at + 3], MAX_SCREENS); i++)
            {
                var screen = new DeviceScreen(conf);
                int line = at + 4 + i * 4;
                screen.LineTop.ChannelID = data[line];
                screen.LineTop.Mode = (ScreenLineMode)data[line + 1];
                screen.LineBottom.ChannelID = data[line + 2];
                screen.LineBottom.Mode = (ScreenLineMode)data[line + 3];
                terminal.ScreenPreferences.Add(screen);
            }
        }

        private static void EncodeTerminal(byte[] data, int at, DeviceTerminal terminal)
        {
            data[at] = Flags(terminal.LCDEnabled, terminal.KeypadEnabled, terminal.LCDAuto, terminal.ShowMinMaxWhenLCDAuto,
                terminal.SwitchOnDeviceByButton, terminal.SwitchOffDeviceByButton, terminal.MinMaxResetByButton);
            data[at + 1] = (byte)terminal.LCDActivity;
            data[at + 2] = (byte)terminal.LCDIntensity;
            int screens = Math.Min(terminal.ScreenPreferences.Count, MAX_SCREENS);
            data[at + 3] = (byte)screens;
            Array.Clear(data, at + 4, MAX_SCREENS * 4);
            for (int i = 0; i < screens; i++)
            {
                DeviceScreen screen = terminal.ScreenPreferences[i];
                int line = at + 4 + i * 4;
                data[line] = screen.LineTop.ChannelID;
                data[line + 1] = (byte)screen.LineTop.Mode;
                data[line + 2] = screen.LineBottom.ChannelID;
                data[line + 3] = (byte)screen.LineBottom.Mode;
            }
        }

        private static void DecodeAlarmTimeRestriction(byte[] data, int at, AlarmTimeRestriction restriction)
        {
            byte flags = data[at];
            restriction.Enabled = Bit(flags, 0);
            restriction.IsAppliedToSystemAlarm = Bit(flags, 1);
            restriction.DailyTime = Bit(flags, 2);
            restriction.DaysOfWeek = (Types.WeekDaysEnum)data[at + 1];
            restriction.DailyTimeFrom = TimeSpan.FromMinutes(ConfigurationMemory.GetUInt16(data, at + 2));
            restriction.DailyTimeTo = TimeSpan.FromMinutes(ConfigurationMemory.GetUInt16(data, at + 4));
        }

        private static void EncodeAlarmTimeRestriction(byte[] data, int at, AlarmTimeRestriction restriction)
        {
            data[at] = Flags(restriction.Enabled, restriction.IsAppliedToSystemAlarm, restriction.DailyTime);
            data[at + 1] = (byte)restriction.DaysOfWeek;
            ConfigurationMemory.SetUInt16(data, at + 2, (ushort)restriction.DailyTimeFrom.TotalMinutes);
            ConfigurationMemory.SetUInt16(data, at + 4, (ushort)restriction.DailyTimeTo.TotalMinutes);
        }
        #endregion
    }
}
