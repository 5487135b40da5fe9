// Stand-in for a LoRa sensor behind the communication service: its configuration memory is
// encoded by ConfigurationBuilderLoraSensor from a default configuration (kind
// eSgxSensorTRHInt: temperature, humidity, dew point); its ping gives firmware major and minor,
// hardware ident and SW API from the device information; a display read (LoraLogger_Display)
// gives each channel's value as a Single (little-endian), channel 1 first, changing with time,
// NaN for a channel the kind lacks, with the number of the configuration. The sensor keeps no
// records. Its service memory holds the probe's EEPROM at 0x8C000000 (erased until written).
using Melvitia.Configuration.Builder.LoraSensor;
using Melvitia.Configuration.Types.LoraSensor;
using Melvitia.Configuration.Types.SgxSensor;
using Melvitia.Types;

namespace Melvitia.CommService.Stub
{
    public partial class SimulatedDevice
    {
        #region Methods
        private void InitLoraSensor()
        {
            deviceInfo = new FirmwareMelvitiaType(1, 4, 0x21, 1).Data;
            var conf = new ConfigurationLoraSensor
            {
                SerialNumber = ConfSerialNumber(),
                Kind = (int)SgxSensorDevices.eSgxSensorTRHInt,
                DeviceDescription = "LoRa sensor " + SerialNumber
            };
            new ConfigurationBuilderLoraSensor(null).Encode(conf, ref confMemory, 0, out _);
        }

        /// <summary>
        /// The values of the channels that the configuration's kind gives.
        /// </summary>
        private byte[] ReadLoraSensorMeasured()
        {
            var conf = new ConfigurationLoraSensor();
            new ConfigurationBuilderLoraSensor(null).Decode(confMemory, 0, conf, null, out _);
            return SensorValues(conf.Kind);
        }
        #endregion
    }
}
