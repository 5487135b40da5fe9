/*
 * Picks a layout from the pair of configuration type and measured-data type, and builds one
 * DisplayChannelModel per channel through Channel. Multiloggers and ULoggers give the value now
 * with a minimum and maximum; LoRa sensors give only the value now. A configuration and data of
 * different families match no branch and give an empty list. Index keeps a channel's place in the
 * data, and Number keeps its channel number.
 */
using System;
using System.Collections.Generic;
using Melvitia.CommService.Common;
using Melvitia.CommService.Common.OperationThreads.LoraSensor;
using Melvitia.CommService.Common.OperationThreads.Multilogger;
using Melvitia.CommService.Common.OperationThreads.ULogger;
using Melvitia.Configuration.Types;
using Melvitia.Configuration.Types.LoraSensor;
using Melvitia.Configuration.Types.Multilogger;
using Melvitia.Configuration.Types.SgxSensor;
using Melvitia.Configuration.Types.ULogger;
using Melvitia.Display.Models;
using Melvitia.Display.MultiLoggers;
using Melvitia.Utils;

namespace Melvitia.Display
{
    /// <summary>
    /// Turns a device's measured data into its channels' values, by the layout of its family.
    /// </summary>
    public static class MeasuredDataDecoder
    {
        #region Constants
        /// <summary>
        /// Bytes per multilogger channel: the value now, then its minimum at +4 and its maximum at
        /// +8.
        /// </summary>
        private const int MULTILOGGER_CHANNEL = 12;
        /// <summary>
        /// In ULogger data the byte at ULOGGER_CHANNELS_COUNT holds the channel count. The first
        /// channel starts at ULOGGER_FIRST_CHANNEL and each next one ULOGGER_CHANNEL bytes later,
        /// e.g. the third (i = 2) at 8 + 2 × 17 = 42.
        /// </summary>
        private const int ULOGGER_CHANNELS_COUNT = 6, ULOGGER_FIRST_CHANNEL = 8, ULOGGER_CHANNEL = 17;
        #endregion

        #region Methods
        /// <summary>
        /// The channels of the measured data with their values (temperatures of a ULogger in
        /// temperatureUnit); none for a family or configuration that doesn't match the data.
        /// </summary>
        public static List<DisplayChannelModel> Decode(Configuration.Types.Configuration configuration,
            IReadCurrentMeasuredResponseData measuredData, TemperatureUnitEnum temperatureUnit)
        {
            var channels = new List<DisplayChannelModel>();
            if (configuration is ConfigurationMultiLogger && measuredData is MultiloggerReadCurrentMeasuredDataResponseData)
            {
                byte[] data = ((MultiloggerReadCurrentMeasuredDataResponseData)measuredData).Data;
                List<ChannelMultilogger> confChannels = ((ConfigurationMultiLogger)configuration).Channels;
                // A channel is decoded only while its whole block lies in the data, so the third
                // (i = 2) needs at least 36 bytes. Configured channels beyond the data are
                // dropped.
                for (int i = 0; i < confChannels.Count && (i + 1) * MULTILOGGER_CHANNEL <= data.Length; i++)
                    channels.Add(Channel(configuration, i, confChannels[i].Number, confChannels[i].Description, "", data, i * MULTILOGGER_CHANNEL, true, false));
            }
            else if (configuration is ConfigurationULogger && measuredData is ULoggerReadCurrentMeasuredDataResponseData)
            {
                byte[] data = ((ULoggerReadCurrentMeasuredDataResponseData)measuredData).Data;
                List<ChannelULogger> confChannels = ((ConfigurationULogger)configuration).Channels;
                // The count comes from the data itself, capped by the channels the configuration
                // knows.
                for (int i = 0; i < data[ULOGGER_CHANNELS_COUNT] && i < confChannels.Count; i++)
                {
                    ChannelTypeEnum type = confChannels[i].Type;
                    // Temperature types and dew points count as temperatures, except any type
                    // whose name contains "RH"; those get their unit from ULoggerUnit.
                    bool isTemperature = (ChannelTypeHashSets.ChannelTemperature.Contains(type) || type.ToString().StartsWith("dewPoint")) && !type.ToString().Contains("RH");
                    bool fahrenheit = isTemperature && temperatureUnit == TemperatureUnitEnum.Fahrenheit;
                    channels.Add(Channel(configuration, i, (byte)(i + 1), type.ToString(), isTemperature ? (fahrenheit ? "°F" : "°C") : ULoggerUnit(type),
                        data, ULOGGER_FIRST_CHANNEL + i * ULOGGER_CHANNEL, true, fahrenheit));
                }
            }
            else if (configuration is ConfigurationLoraSensor && measuredData is LoraSensorReadCurrentMeasuredDataResponseData)
            {
                byte[] data = ((LoraSensorReadCurrentMeasuredDataResponseData)measuredData).Data;
                // Each LoRa sensor channel takes 4 bytes; a trailing partial block is ignored.
                for (int i = 0; (i + 1) * 4 <= data.Length; i++)
                {
                    SgxSensorChannelTypeEnum type = SgxSensorChannelHelper.GetChannelType(configuration.Kind, i + 1);
                    // Channels whose type is none for this Kind are skipped, but i still advances,
                    // so Index and Number keep the channel's place in the data.
                    if (type != SgxSensorChannelTypeEnum.none)
                        channels.Add(Channel(configuration, i, (byte)(i + 1), type.ToString(), SgxSensorChannelHelper.GetChannelUnit(type), data, i * 4, false, false));
                }
            }
            return channels;
        }

        /// <summary>
        /// The channel at index whose values start at offset: the value now, then its minimum and
        /// maximum where withMinMax (floats, converted to °F where fahrenheit).
        /// </summary>
        private static DisplayChannelModel Channel(Configuration.Types.Configuration configuration, int index, byte number, string description,
            string unit, byte[] data, int offset, bool withMinMax, bool fahrenheit)
        {
            // Converts every read when fahrenheit, so the minimum and maximum share the unit of
            // the value now. For example, 20 becomes 20 × 9 / 5 + 32 = 68, and the state is kept.
            Func<int, FloatAndState> read = at =>
            {
                var value = new FloatAndStateCommon(data, at);
                return fahrenheit ? new FloatAndStateCommon(value.Value * 9 / 5 + 32, value.State) : value;
            };
            return new DisplayChannelModel
            {
                SerialNumber = configuration.SerialNumber.ToBCDInt(),
                DeviceDescription = configuration.DeviceDescription,
                Index = index,
                Number = number,
                Description = description,
                Unit = unit,
                Value = new ChannelValue
                {
                    Actual = read(offset),
                    Min = withMinMax ? read(offset + 4) : null,
                    Max = withMinMax ? read(offset + 8) : null
                }
            };
        }

        /// <summary>
        /// Unit text of a ULogger channel that is not a temperature. The tests run in order and the
        /// first match wins, so a name containing "RH" gives "%" before the sets are checked; an
        /// unmatched type gives an empty unit.
        /// </summary>
        private static string ULoggerUnit(ChannelTypeEnum type)
        {
            if (type.ToString().Contains("RH") || type == ChannelTypeEnum.co2Percent)
                return "%";
            if (ChannelTypeHashSets.ChannelVoltage.Contains(type))
                return "V";
            if (ChannelTypeHashSets.ChannelCurrent.Contains(type))
                return "mA";
            if (ChannelTypeHashSets.ChannelResistADC.Contains(type))
                return "Ω";
            return type == ChannelTypeEnum.atmosphericPressure ? "hPa" : type == ChannelTypeEnum.co2 ? "ppm" : "";
        }
        #endregion
    }
}
