/*
 * Reads a ULogger configuration with the ULogger builder, turns it into a device through the base
 * Device helper, and gives it one channel per configured channel, named by its type. Complete then
 * finds the temperature and humidity channels only by the units DecodeDevice set, so changing
 * those unit strings changes which channels the quantities are computed from, always in Celsius.
 */
using System.Collections.Generic;
using System.Linq;
using Melvitia.Configuration.Builder.ULogger;
using Melvitia.Configuration.Types;
using Melvitia.Configuration.Types.ULogger;

namespace Melvitia.RecordCodecs.ULogger
{
    /// <summary>
    /// Decodes a ULogger's records: a value for each channel of its configuration; with
    /// ComputedQuantities, computed from its first temperature and first relative humidity
    /// channel.
    /// </summary>
    public class CodecULogger : Codec
    {
        #region Properties
        /// <summary>
        /// The quantities to compute (none when null).
        /// </summary>
        public List<ComputedQuantitiesEnum> ComputedQuantities { get; set; }
        #endregion

        #region Methods
        protected override RecordDataDevice DecodeDevice(byte[] confData)
        {
            var conf = new ConfigurationULogger();
            bool isDecoded = new ConfigurationBuilderULogger(null, ConfigurationBuilderULogger.ConfId_WhoEncodedEnum.TurtleIsDecodingOld029DeviceConfiguration)
                .Decode(confData, 0, conf, null, out var error);
            RecordDataDevice device = Device(conf, isDecoded, error);
            // Humidity is tested before temperature, so a type in both sets gets "%"; for example,
            // trhDigiRHExternal gets "%", and a type in neither set gets an empty unit.
            device?.Channels.AddRange(conf.Channels.Select(c => new RecordDataChannel(c.Type.ToString(), IsHumidity(c.Type) ? "%" : IsTemperature(c.Type) ? "°C" : "")));
            return device;
        }

        protected override void Complete(RecordDataDevice device)
        {
            // When no channel has the unit, FirstOrDefault yields null and that null goes to
            // Compute as it is.
            Compute(device, device.Channels.FirstOrDefault(c => c.Unit == "°C"), device.Channels.FirstOrDefault(c => c.Unit == "%"),
                ComputedQuantities, TemperatureUnitEnum.Celsius);
        }

        private static bool IsHumidity(ChannelTypeEnum type)
        {
            return type == ChannelTypeEnum.trhDigiRHInternal || type == ChannelTypeEnum.trhDigiRHExternal;
        }

        private static bool IsTemperature(ChannelTypeEnum type)
        {
            return ChannelTypeHashSets.ChannelTemperature.Contains(type);
        }
        #endregion
    }
}
