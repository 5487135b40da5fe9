using System;
using Melvitia.CommService.Common;
using Melvitia.CommService.Common.OperationThreads.LoraSensor;
using Melvitia.CommService.Stub;
using Melvitia.CommunicationLibrary.DeviceIdentification;
using Melvitia.Configuration.Builder;
using Melvitia.Configuration.Builder.LoraSensor;
using Melvitia.Configuration.Types.LoraSensor;
using Melvitia.Types;
using MelvitiaTurtle.Tests.CommService;
using Xunit;

namespace MelvitiaTurtle.Tests.DeviceData
{
    public class LoraSensorTests
    {
        private static readonly ConfigurationBuilderLoraSensor Builder = new ConfigurationBuilderLoraSensor(null);

        [Fact]
        public void ConfigurationSurvivesEncodeAndDecodeAndAWrongMemoryGivesTheBuildersError()
        {
            var conf = new ConfigurationLoraSensor { Kind = 5, DeviceDescription = "Freezer 2", MsgSendingEnabled = false };
            conf.SerialNumber.Data[0] = 0x12;
            byte[] data = null;
            // data starts null, so Encode creates the bytes; the out error is ignored.
            Builder.Encode(conf, ref data, 0, out _);

            var back = new ConfigurationLoraSensor();
            Assert.True(Builder.Decode(data, 0, back, new FirmwareMelvitiaType(1, 4, 0x21, 2), out _));
            // Serial number bytes are BCD, so a first byte 0x12 with the rest zero reads as
            // 12000000.
            Assert.Equal(12000000, back.SerialNumber.ToBCDInt());
            // The firmware passed to Decode is kept on the result, which gives SWApi 2 from its
            // last argument.
            Assert.Equal(2, back.Firmware.SWApi);
            Assert.Equal(5, back.Kind);
            Assert.Equal("Freezer 2", back.DeviceDescription);
            Assert.False(back.MsgSendingEnabled);

            // 0xA0 in a serial byte is not a decimal digit, so Decode fails with
            // InvalidSerialNumber as its only error.
            data[1] = 0xA0;
            Assert.False(Builder.Decode(data, 0, back, null, out ConfigurationBuilderError error));
            Assert.Equal(ConfigurationBuilderLoraSensorErrorEnum.InvalidSerialNumber, Assert.Single(((ConfigurationBuilderLoraSensorError)error).Errors));
            // Eight bytes are too short for a configuration, which Decode reports as DataTooShort.
            Assert.False(Builder.Decode(new byte[8], 0, back, null, out error));
            Assert.Equal("DataTooShort", error.ToString());
            Assert.True(LoraSensorChannelHelper.IsKnownKind(5));
            Assert.False(LoraSensorChannelHelper.IsKnownKind(300));
        }

        [Fact]
        public void ConfigurationReadFromTheServiceIsChangedWrittenAndReadBackChanged()
        {
            var connection = new ConnectionIdentTCPIP { Address = "lora.test", Port = 10001 };
            var device = new DeviceIdent(DevType.LoraSensor, connection, 17960013);
            using (var service = new StandInService(new SimulatedDevice(DevType.LoraSensor, connection, 17960013, true)))
            {
                var ping = (LoraSensorPingResponseData)service.Run(device, OpType.Ping, null);
                // Decode needs the firmware, which is built from the ping reply.
                var fw = new FirmwareMelvitiaType(ping.FW[0], ping.FW[1], ping.HwId, ping.SwApi);
                var read = (LoraSensorReadConfResponseData)service.Run(device, OpType.ReadConfiguration, new LoraSensorReadConfRequestData());
                var conf = new ConfigurationLoraSensor();
                Assert.True(Builder.Decode(read.ConfData, 0, conf, fw, out _));
                Assert.Equal(17960013, conf.SerialNumber.ToBCDInt());
                Assert.True(LoraSensorChannelHelper.IsKnownKind(conf.Kind));
                Assert.True(conf.MsgSendingEnabled);

                conf.MsgSendingEnabled = false;
                // Encoding into the array that was read keeps every byte the builder does not
                // write.
                byte[] data = read.ConfData;
                Builder.Encode(conf, ref data, 0, out _);
                service.Run(device, OpType.WriteConfiguration, new LoraSensorWriteConfRequestData { ConfData = data });

                var again = (LoraSensorReadConfResponseData)service.Run(device, OpType.ReadConfiguration, new LoraSensorReadConfRequestData());
                Assert.True(Builder.Decode(again.ConfData, 0, conf, fw, out _));
                Assert.False(conf.MsgSendingEnabled);
                // Each write raises the configuration counter by one, and the measured data
                // carries that same counter.
                Assert.Equal(read.NConf + 1, again.NConf);

                var measured = (LoraSensorReadCurrentMeasuredDataResponseData)service.Run(device, OpType.LoraLogger_Display, null);
                Assert.Equal(again.NConf, measured.NConf);
                // The simulated float at offset 4 must lie between 40 and 50, and the one at
                // offset 8 must be NaN.
                Assert.InRange(BitConverter.ToSingle(measured.Data, 4), 40f, 50f);
                Assert.True(float.IsNaN(BitConverter.ToSingle(measured.Data, 8)));
            }
        }
    }
}
