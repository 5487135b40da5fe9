using System;
using System.Collections.Generic;
using System.Linq;
using Melvitia.Configuration.Types;
using Melvitia.Configuration.Types.SgxSensor;
using Melvitia.ServiceUtils.EventHandlers;

namespace Melvitia.Configuration.Builder.SgxSensor
{
    /// <summary>
    /// Turns an SGX sensor's configuration memory into a ConfigurationSgxSensor and back.
    /// The memory (Length bytes, numbers little-endian):
    ///   0 serial number (4 BCD bytes), 4 kind (UInt16), 6 customer ID, 7 zone,
    ///   8 board serial number (4 BCD bytes), 12 pressure probe version, 13 CO2 probe version,
    ///   14 record mode, 15 measurement interval, 16 pressure correction (Int32),
    ///   20 flags (bit 0 message sending, bit 1 remote settings), 21 transmitter performance,
    ///   22 message sending interval, 23 thermocouple type (ASCII, 0 for none),
    ///   24 Sigfox module ID (UInt32), 28 description (32 bytes, UTF-8),
    ///   64 channels 1 to 4, ChannelLength bytes each:
    ///     +0 flags (bit 0 recording, bit 1 cable correction, bit 2 suppress input changes sending),
    ///     +1 binary input type, +2 binary state high, +3 binary state low, +4 cable correction
    ///     mode, +5 cable correction probe, +6 cable length, +8 cable resistance (Single),
    ///     +12 cable cross-section (Single), +16 alarms 1 and 2, 8 bytes each (+0 enabled,
    ///     +1 direction, +2 delay, +3 hysteresis code, +4 limit as Int16 in units of
    ///     1 / data format), +32 adjustment: points A and B raw, points A and B value,
    ///     constants K and Q (Singles).
    /// The kind gives each channel's type (SgxSensorChannelHelper); a channel of type none is not
    /// in the configuration, and the slot of a channel the configuration lacks keeps its bytes.
    /// </summary>
    public class ConfigurationBuilderSgxSensor : ConfigurationBuilderFixedLength<ConfigurationSgxSensor, ConfigurationBuilderSgxSensorError, ConfigurationBuilderSgxSensorErrorEnum>
    {
        #region Constants
        /// <summary>
        /// Length of the configuration memory.
        /// </summary>
        public const int Length = ChannelsOffset + ChannelCount * ChannelLength;

        private const int ChannelsOffset = 64;
        private const int ChannelCount = 4;
        private const int ChannelLength = 64;
        private const int DescriptionLength = 32;
        #endregion

        #region Constructors
        /// <summary>
        /// A builder that reports what it finds wrong to logErrorEventHandler (may be null).
        /// </summary>
        public ConfigurationBuilderSgxSensor(LogMessageEventHandler logErrorEventHandler)
            : base(logErrorEventHandler, Length, ConfigurationBuilderSgxSensorErrorEnum.DataTooShort, ConfigurationBuilderSgxSensorErrorEnum.InvalidSerialNumber)
        {
        }
        #endregion

        #region Methods
        /// <inheritdoc/>
        protected override void DecodeFields(byte[] data, int offset, ConfigurationSgxSensor conf)
        {
            conf.CustomerID = data[offset + 6];
            conf.Zone = (SgxSensorZoneEnum)data[offset + 7];
            conf.BoardSN = ConfigurationMemory.GetSerialNumber(data, offset + 8);
            conf.ProbePressureVersion = data[offset + 12];
            conf.ProbeCO2Version = (SgxSensorCO2SensorTypeEnum)data[offset + 13];
            conf.RecordMode = (RecordModeEnum)data[offset + 14];
            conf.MeasInterval = (SgxSensorMeasurementIntervalEnum)data[offset + 15];
            conf.PressureCorrection = ConfigurationMemory.GetInt32(data, offset + 16);
            conf.MsgSendingEnabled = (data[offset + 20] & 0x01) != 0;
            conf.RemoteSettingsEnabled = (data[offset + 20] & 0x02) != 0;
            conf.TransmitterPerformance = data[offset + 21];
            conf.MsgSendingInterval = data[offset + 22];
            conf.TCType = (char)data[offset + 23];
            conf.SigfoxModulID = (uint)ConfigurationMemory.GetInt32(data, offset + 24);
            conf.DeviceDescription = ConfigurationMemory.GetString(data, offset + 28, DescriptionLength);
            conf.Channels = new List<ChannelSgxSensor>();
            for (byte number = 1; number <= ChannelCount; number++)
            {
                SgxSensorChannelTypeEnum type = SgxSensorChannelHelper.GetChannelType(conf.Kind, number);
                if (type != SgxSensorChannelTypeEnum.none)
                {
                    conf.Channels.Add(DecodeChannel(data, offset + ChannelsOffset + (number - 1) * ChannelLength, conf, number, type));
                }
            }
        }

        /// <inheritdoc/>
        protected override void EncodeFields(ConfigurationSgxSensor conf, byte[] data, int offset)
        {
            data[offset + 6] = conf.CustomerID;
            data[offset + 7] = (byte)conf.Zone;
            ConfigurationMemory.SetSerialNumber(data, offset + 8, conf.BoardSN.ToBCDInt());
            data[offset + 12] = conf.ProbePressureVersion;
            data[offset + 13] = (byte)conf.ProbeCO2Version;
            data[offset + 14] = (byte)conf.RecordMode;
            data[offset + 15] = (byte)conf.MeasInterval;
            ConfigurationMemory.SetInt32(data, offset + 16, conf.PressureCorrection);
            data[offset + 20] = (byte)((conf.MsgSendingEnabled ? 0x01 : 0) | (conf.RemoteSettingsEnabled ? 0x02 : 0));
            data[offset + 21] = conf.TransmitterPerformance;
            data[offset + 22] = conf.MsgSendingInterval;
            data[offset + 23] = (byte)conf.TCType;
            ConfigurationMemory.SetInt32(data, offset + 24, (int)conf.SigfoxModulID);
            ConfigurationMemory.SetString(data, offset + 28, DescriptionLength, conf.DeviceDescription);
            foreach (ChannelSgxSensor channel in conf.Channels.Where(c => c.Number >= 1 && c.Number <= ChannelCount))
            {
                EncodeChannel(data, offset + ChannelsOffset + (channel.Number - 1) * ChannelLength, channel);
            }
        }

        private static ChannelSgxSensor DecodeChannel(byte[] data, int at, ConfigurationSgxSensor conf, byte number, SgxSensorChannelTypeEnum type)
        {
            int format = SgxSensorChannelHelper.GetChannelValuesFormat(type);
            var channel = new ChannelSgxSensor
            {
                Number = number,
                Type = type,
                DataFormat = format,
                Decimals = SgxSensorChannelHelper.GetChannelDecimals(format),
                Recording = (data[at] & 0x01) != 0,
                CableCorrectionEnabled = (data[at] & 0x02) != 0,
                SuppressInputChangesSending = (data[at] & 0x04) != 0,
                BinaryInputType = (BinaryInputTypeEnum)data[at + 1],
                BinarStateHi = data[at + 2],
                BinarStateLo = data[at + 3],
                CableCorrectionMode = (CableCorrectionModeEnum)data[at + 4],
                CableCorrectionProbeID = (CableCorrectionProbeEnum)data[at + 5],
                CableLength = data[at + 6],
                CableResistance = ConfigurationMemory.GetSingle(data, at + 8),
                CableCross = ConfigurationMemory.GetSingle(data, at + 12)
            };
            for (int i = 0; i < channel.Alarms.Length; i++)
            {
                int alarmAt = at + 16 + i * 8;
                channel.Alarms[i] = new AlarmSgxSensor(conf)
                {
                    DataFormat = format,
                    Enabled = data[alarmAt] != 0,
                    Direction = (AlarmDirectionEnum)data[alarmAt + 1],
                    Delay = data[alarmAt + 2],
                    Hysteresis = data[alarmAt + 3],
                    Limit = (short)ConfigurationMemory.GetUInt16(data, alarmAt + 4) / (float)format
                };
            }
            ServiceSettingOnChannel adjustment = channel.ServiceAdjustment;
            adjustment.PointAADC = ConfigurationMemory.GetSingle(data, at + 32);
            adjustment.PointBADC = ConfigurationMemory.GetSingle(data, at + 36);
            adjustment.PointAValue = ConfigurationMemory.GetSingle(data, at + 40);
            adjustment.PointBValue = ConfigurationMemory.GetSingle(data, at + 44);
            adjustment.CalibConstK = ConfigurationMemory.GetSingle(data, at + 48);
            adjustment.CalibConstQ = ConfigurationMemory.GetSingle(data, at + 52);
            return channel;
        }

        private static void EncodeChannel(byte[] data, int at, ChannelSgxSensor channel)
        {
            data[at] = (byte)((channel.Recording ? 0x01 : 0) | (channel.CableCorrectionEnabled ? 0x02 : 0) | (channel.SuppressInputChangesSending ? 0x04 : 0));
            data[at + 1] = (byte)channel.BinaryInputType;
            data[at + 2] = channel.BinarStateHi;
            data[at + 3] = channel.BinarStateLo;
            data[at + 4] = (byte)channel.CableCorrectionMode;
            data[at + 5] = (byte)channel.CableCorrectionProbeID;
            data[at + 6] = channel.CableLength;
            ConfigurationMemory.SetSingle(data, at + 8, channel.CableResistance);
            ConfigurationMemory.SetSingle(data, at + 12, channel.CableCross);
            int format = SgxSensorChannelHelper.GetChannelValuesFormat(channel.Type);
            for (int i = 0; i < 2; i++)
            {
                int alarmAt = at + 16 + i * 8;
                AlarmSgxSensor alarm = channel.Alarms != null && i < channel.Alarms.Length ? channel.Alarms[i] : null;
                Array.Clear(data, alarmAt, 8);
                if (alarm != null)
                {
                    data[alarmAt] = (byte)(alarm.Enabled ? 1 : 0);
                    data[alarmAt + 1] = (byte)alarm.Direction;
                    data[alarmAt + 2] = alarm.Delay;
                    data[alarmAt + 3] = alarm.Hysteresis;
                    ConfigurationMemory.SetUInt16(data, alarmAt + 4, (ushort)(short)Math.Round(alarm.Limit * format));
                }
            }
            ServiceSettingOnChannel adjustment = channel.ServiceAdjustment;
            ConfigurationMemory.SetSingle(data, at + 32, adjustment.PointAADC);
            ConfigurationMemory.SetSingle(data, at + 36, adjustment.PointBADC);
            ConfigurationMemory.SetSingle(data, at + 40, adjustment.PointAValue);
            ConfigurationMemory.SetSingle(data, at + 44, adjustment.PointBValue);
            ConfigurationMemory.SetSingle(data, at + 48, adjustment.CalibConstK);
            ConfigurationMemory.SetSingle(data, at + 52, adjustment.CalibConstQ);
        }
        #endregion
    }
}
