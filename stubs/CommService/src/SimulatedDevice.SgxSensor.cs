// Stand-in for an SGX sensor (DevType.Sigfox) behind the communication service: its
// configuration memory is encoded by ConfigurationBuilderSgxSensor from a default configuration
// (kind eSgxSensorTRHpExtDig: digital probe temperature and humidity, pressure, dew point); its
// device information block is 256 bytes with firmware major, minor, hardware ident and SW API in
// its first four; a raw data read (ReadRaw) gives each channel's raw value as a Single
// (little-endian) at (channel number - 1) * 4, changing with time, NaN for a channel the kind
// lacks. The sensor keeps no records. Its service memory holds the probe's EEPROM at 0x8C000000
// (at the start a new probe's calibration at 0x50). Its ping gives its serial number and whether it is in its service mode;
// EnterService enters that mode, switches the sensor off or restarts it (the request's Mode).
using System;
using System.Linq;
using Melvitia.Configuration.Builder.SgxSensor;
using Melvitia.Configuration.Types.SgxSensor;
using Melvitia.Types;

namespace Melvitia.CommService.Stub
{
    public partial class SimulatedDevice
    {
        #region Variables
        private readonly DateTime startTime = DateTime.Now;
        #endregion

        #region Methods
        private void InitSgxSensor()
        {
            deviceInfo = new byte[ServicePageSize];
            new FirmwareMelvitiaType(1, 2, 0x11, 1).Data.CopyTo(deviceInfo, 0);
            int kind = (int)SgxSensorDevices.eSgxSensorTRHpExtDig;
            var conf = new ConfigurationSgxSensor
            {
                SerialNumber = ConfSerialNumber(),
                Kind = kind,
                DeviceDescription = "SGX sensor " + SerialNumber,
                MsgSendingInterval = 6,
                SigfoxModulID = (uint)(0x1D0000 + SerialNumber % 0x10000)
            };
            conf.Channels.AddRange(Enumerable.Range(1, 4).Select(n => new ChannelSgxSensor
            {
                Number = (byte)n,
                Type = SgxSensorChannelHelper.GetChannelType(kind, n),
                Recording = true
            }));
            new ConfigurationBuilderSgxSensor(null).Encode(conf, ref confMemory, 0, out _);
        }

        /// <summary>
        /// The raw values of the channels that the configuration's kind gives.
        /// </summary>
        private byte[] ReadSgxSensorRaw()
        {
            var conf = new ConfigurationSgxSensor();
            new ConfigurationBuilderSgxSensor(null).Decode(confMemory, 0, conf, null, out _);
            return SensorValues(conf.Kind);
        }

        /// <summary>
        /// A value for each of the four channels of a sensor model, as Singles: around a value
        /// typical of the channel's type, changing with time; NaN where the model has no channel.
        /// </summary>
        private byte[] SensorValues(int kind)
        {
            double seconds = (DateTime.Now - startTime).TotalSeconds;
            byte[] data = new byte[16];
            for (int number = 1; number <= 4; number++)
            {
                SgxSensorChannelTypeEnum type = SgxSensorChannelHelper.GetChannelType(kind, number);
                float value;
                switch (type)
                {
                    case SgxSensorChannelTypeEnum.none:
                        value = float.NaN;
                        break;
                    case SgxSensorChannelTypeEnum.binar:
                        value = ((int)(seconds / 60) + number) % 2;
                        break;
                    default:
                        value = (float)(TypicalValue(type) * (1 + 0.02 * Math.Sin(seconds * 2 * Math.PI / 600 + number)));
                        break;
                }
                BitConverter.GetBytes(value).CopyTo(data, (number - 1) * 4);
            }
            return data;
        }

        private static double TypicalValue(SgxSensorChannelTypeEnum type)
        {
            switch (type)
            {
                case SgxSensorChannelTypeEnum.humidityRHInt:
                case SgxSensorChannelTypeEnum.humidityRHExtDigi:
                    return 45;
                case SgxSensorChannelTypeEnum.pressure:
                    return 1013;
                case SgxSensorChannelTypeEnum.co2Int:
                    return 600;
                case SgxSensorChannelTypeEnum.co2Ext:
                    return 0.06;
                case SgxSensorChannelTypeEnum.dewpoint:
                    return 9.5;
                case SgxSensorChannelTypeEnum.temperatureTExtPt1000:
                    return 1083; // ohms of a Pt1000 at 21.5 °C
                default:
                    return 21.5;
            }
        }
        #endregion
    }
}
