using Melvitia.Configuration.Builder.Commeter;
using Melvitia.Configuration.Types;
using Melvitia.Configuration.Types.Commeter;

namespace Melvitia.RecordCodecs.Commeter
{
    /// <summary>
    /// Decodes a Commeter's records: a temperature each; with TempUnitAndCompQuantitySettings,
    /// in its unit (it measures no humidity to compute quantities from).
    /// </summary>
    public class CodecCommeter : Codec
    {
        #region Properties
        /// <summary>
        /// The temperature unit and the quantities to compute (°C when null).
        /// </summary>
        public TempUnitAndCompQuantitySettings TempUnitAndCompQuantitySettings { get; set; }
        #endregion

        #region Methods
        protected override RecordDataDevice DecodeDevice(byte[] confData)
        {
            var conf = new ConfigurationCommeter();
            RecordDataDevice device = Device(conf, new ConfigurationBuilderCommeter().Decode(confData, 0, conf, out var error), error);
            device?.Channels.Add(new RecordDataChannel("Temperature", "°C"));
            return device;
        }

        protected override void Complete(RecordDataDevice device)
        {
            Compute(device, device.Channels[0], null, null, TempUnitAndCompQuantitySettings?.TemperatureUnit ?? TemperatureUnitEnum.Celsius);
        }
        #endregion
    }
}
