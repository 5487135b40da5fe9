/*
 * Checks how the display layer turns raw device data and settings into what it shows. The tests
 * build measured-data byte arrays by hand with Floats for the ULogger, multilogger and LoRa sensor
 * families. Each array goes to MeasuredDataDecoder.Decode with a configuration and a temperature
 * unit, and the resulting channel models are read back as formatted strings. The other tests look
 * up per-device display settings by serial number and check how a binary channel shows a value in
 * error.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melvitia.CommService.Common.OperationThreads.LoraSensor;
using Melvitia.CommService.Common.OperationThreads.Multilogger;
using Melvitia.CommService.Common.OperationThreads.ULogger;
using Melvitia.Configuration.Builder;
using Melvitia.Configuration.Types;
using Melvitia.Configuration.Types.LoraSensor;
using Melvitia.Configuration.Types.Multilogger;
using Melvitia.Configuration.Types.SgxSensor;
using Melvitia.Configuration.Types.ULogger;
using Melvitia.Display;
using Melvitia.Display.Models;
using Melvitia.Display.MultiLoggers;
using Melvitia.Turtle.Main.Models.MultiLoggers;
using Melvitia.Utils;
using Melvitia.Utils.ConvertUtils;
using Melvitia.Types;
using Xunit;

namespace MelvitiaTurtle.Tests.Display
{
    public class DisplayDataTests
    {
        /// <summary>
        /// Builds a zero-filled buffer of the given length and writes each float's four
        /// BitConverter bytes at its offset, so every byte not covered by a value stays zero.
        /// </summary>
        private static byte[] Floats(int length, params (int offset, float value)[] values)
        {
            var data = new byte[length];
            foreach (var v in values)
                BitConverter.GetBytes(v.value).CopyTo(data, v.offset);
            return data;
        }

        [Fact]
        public void MeasuredDataOfEachFamilyBecomesItsChannelsValuesWithUnits()
        {
            var ulogger = new ConfigurationULogger();
            ulogger.Channels.Add(new ChannelULogger(ulogger) { Type = ChannelTypeEnum.digiInternalADT7320 });
            ulogger.Channels.Add(new ChannelULogger(ulogger) { Type = ChannelTypeEnum.trhDigiRHInternal });
            // The offsets follow an 8-byte header and one 17-byte block per channel, with actual,
            // min and max as consecutive floats: channel 0 reads 20, 18 and 25 from offsets 8, 12
            // and 16, and channel 1's actual sits at 8 + 17 = 25.
            byte[] data = Floats(8 + 2 * 17, (8, 20), (12, 18), (16, 25), (25, 50));
            data[6] = 2;
            List<DisplayChannelModel> channels = MeasuredDataDecoder.Decode(ulogger, new ULoggerReadCurrentMeasuredDataResponseData { Data = data }, TemperatureUnitEnum.Fahrenheit);
            // Fahrenheit is applied to the temperature channel: 20 gives 20 × 1.8 + 32 = 68.00, 18
            // gives 64.40 and 25 gives 77.00.
            Assert.Equal(new[] { "68.00", "64.40", "77.00", "°F" }, new[] { channels[0].Actual, channels[0].Min, channels[0].Max, channels[0].Unit });
            // The humidity channel is not converted and keeps its percent unit.
            Assert.Equal(new[] { "50.00", "%" }, new[] { channels[1].Actual, channels[1].Unit });

            var multilogger = new ConfigurationMultiLogger();
            multilogger.Channels.Add(new ChannelMultilogger(multilogger) { Number = 0, Description = "T" });
            multilogger.Channels.Add(new ChannelMultilogger(multilogger) { Number = 1, Description = "RH" });
            // Multilogger blocks are 12 bytes here, so channel 1 starts at offset 12 with actual
            // 40, min 1e8 and max -1e8.
            channels = MeasuredDataDecoder.Decode(multilogger, new MultiloggerReadCurrentMeasuredDataResponseData
            {
                Data = Floats(2 * 12 + 5, (12, 40), (16, 1e8f), (20, -1e8f))
            }, TemperatureUnitEnum.Fahrenheit);
            // The extreme min and max come out as empty strings while the raw min is kept in
            // Value, and the 40 is shown unconverted even though Fahrenheit was requested.
            Assert.Equal(new[] { "RH", "40.00", "", "" }, new[] { channels[1].Description, channels[1].Actual, channels[1].Min, channels[1].Max });
            Assert.Equal(1e8f, channels[1].Value.Min.Value);

            var lora = new ConfigurationLoraSensor { Kind = (int)SgxSensorDevices.eSgxSensorTRHInt };
            ConfigurationMemory.SetSerialNumber(lora.SerialNumber.Data, 0, 20123456);
            // The values fill four 4-byte slots, and the decoded channels are numbered 1, 2 and 4,
            // matching the slots at offsets 0, 4 and 12; the NaN at offset 8 yields no channel,
            // while the NaN at offset 4 shows as ERROR.
            channels = MeasuredDataDecoder.Decode(lora, new LoraSensorReadCurrentMeasuredDataResponseData
            {
                Data = Floats(16, (0, 21.5f), (4, float.NaN), (8, float.NaN), (12, 9))
            }, TemperatureUnitEnum.Celsius);
            Assert.Equal(new byte[] { 1, 2, 4 }, channels.Select(c => c.Number));
            Assert.Equal(new[] { "21.50", "ERROR", "9.00", "°C" }, new[] { channels[0].Actual, channels[1].Actual, channels[2].Actual, channels[2].Unit });
            // Every LoRa channel carries the sensor's serial number and has no minimum.
            Assert.True(channels.All(c => c.SerialNumber == 20123456 && c.Value.Min == null));
        }

        [Fact]
        public void CustomDisplayFindsItsDevicesByTheirDecimalSerialNumber()
        {
            var settings = new CustomDisplaySettingsModel(3600);
            var conf = new ConfigurationULogger();
            // The serial is written into the configuration memory, and the lookup takes the same
            // number as a plain integer; after removal the same lookup gives null.
            ConfigurationMemory.SetSerialNumber(conf.SerialNumber.Data, 0, 17960016);
            var device = new DeviceDisplaySettingsModel(new SharedDeviceDisplaySettingsModel(5), DevType.ULogger, conf, new List<byte> { 1 });
            settings.AddDeviceCustomDisplaySettingsModel(device);
            Assert.Same(device, settings.GetDeviceDisplaySettingsModel(17960016));

            settings.RemoveDeviceCustomDisplaySettingsModel(device);
            Assert.Null(settings.GetDeviceDisplaySettingsModel(17960016));
        }

        // A binary channel's value in error shows as in error, as an analog one's does.
        [Fact]
        public void BinaryChannelValueInErrorIsShownInError()
        {
            var conf = new ConfigurationMultiLogger();
            var error = new FloatAndStateCommon(float.NaN, FloatStateEnum.ERROR);
            var model = new BinaryChannelDisplayModel(new ChannelValue { Actual = error, Min = error, Max = error }, new ChannelMultilogger(conf), "off", "on", "");
            // The model flags the actual value as in error and shows it as the text ERROR.
            Assert.True(model.IsActValErr);
            Assert.Equal("ERROR", model.ActValErr);
        }
    }
}
