using Melvitia.Configuration.Builder.RSLogger;
using Melvitia.Configuration.Types;
using Melvitia.Configuration.Types.RSLogger;

namespace Melvitia.RecordCodecs.RSLogger
{
    /// <summary>
    /// Decodes an RS logger's records: after a header of 24 bytes (minimum and maximum of each
    /// channel, the number of records and the alarm indications) a temperature and a relative
    /// humidity; with TempUnitAndCompQuantitySettings, in its unit and with its computed
    /// quantities.
    /// </summary>
    public class CodecRSLogger : Codec
    {
        #region Properties
        /// <summary>
        /// The temperature unit and the quantities to compute (°C and none when null).
        /// </summary>
        public TempUnitAndCompQuantitySettings TempUnitAndCompQuantitySettings { get; set; }

        protected override int HeaderLength => 24;
        #endregion

        #region Methods
        protected override RecordDataDevice DecodeDevice(byte[] confData)
        {
            var conf = new ConfigurationRSLogger();
            RecordDataDevice device = Device(conf, new ConfigurationBuilderRSLogger().Decode(confData, 0, conf, out var error), error);
            device?.Channels.AddRange(new[] { new RecordDataChannel("Temperature", "°C"), new RecordDataChannel("Humidity", "%") });
            return device;
        }

        protected override void Complete(RecordDataDevice device)
        {
            Compute(device, device.Channels[0], device.Channels[1], TempUnitAndCompQuantitySettings?.ComputedQuantities,
                TempUnitAndCompQuantitySettings?.TemperatureUnit ?? TemperatureUnitEnum.Celsius);
        }
        #endregion
    }
}
