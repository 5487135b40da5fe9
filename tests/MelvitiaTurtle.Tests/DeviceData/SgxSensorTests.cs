/*
 * Tests the sensor configuration builder and the sensor as served by StandInService. One shared
 * builder, created with null, decodes through the Decode helper, which fills a new
 * ConfigurationSgxSensor and returns the builder's error and result through out parameters. The
 * tests cover encode-then-decode of a changed configuration, the DataTooShort and
 * InvalidSerialNumber failures, a read, change, write and read-again cycle against the service,
 * and service mode, reset and switch-off as seen through the ping.
 */
using System.Linq;
using Melvitia.CommService.Common;
using Melvitia.CommService.Common.OperationThreads.SgxSensor;
using Melvitia.CommService.Stub;
using Melvitia.CommunicationLibrary.DeviceIdentification;
using Melvitia.Configuration.Builder;
using Melvitia.Configuration.Builder.SgxSensor;
using Melvitia.Configuration.Types;
using Melvitia.Configuration.Types.SgxSensor;
using Melvitia.Types;
using MelvitiaTurtle.Tests.CommService;
using Xunit;

namespace MelvitiaTurtle.Tests.DeviceData
{
    public class SgxSensorTests
    {
        /// <summary>
        /// One builder instance is shared by every test in the class.
        /// </summary>
        private static readonly ConfigurationBuilderSgxSensor Builder = new ConfigurationBuilderSgxSensor(null);

        /// <summary>
        /// The configuration is returned even when ok is false, so a test can check what was
        /// decoded before the failure.
        /// </summary>
        private static ConfigurationSgxSensor Decode(byte[] data, FirmwareMelvitiaType fw, out ConfigurationBuilderError error, out bool ok)
        {
            var conf = new ConfigurationSgxSensor();
            ok = Builder.Decode(data, 0, conf, fw, out error);
            return conf;
        }

        [Fact]
        public void ConfigurationSurvivesEncodeAndDecode()
        {
            var conf = new ConfigurationSgxSensor
            {
                Kind = (int)SgxSensorDevices.eSgxSensorTRHpExtDig, DeviceDescription = "Cold room", CustomerID = 7,
                PressureCorrection = -35, MsgSendingEnabled = false, RemoteSettingsEnabled = true, MsgSendingInterval = 12,
                TransmitterPerformance = 3, SigfoxModulID = 0xABCDEF01, TCType = 'K', RecordMode = (RecordModeEnum)1
            };
            // Only byte 3 is set, to 0x42, which gives the BCD serial number 42 read back below.
            conf.SerialNumber.Data[3] = 0x42;
            // Only channel 3 is added; the decode still yields four channels numbered 1 to 4, with
            // this one at index 2.
            var pressure = new ChannelSgxSensor { Number = 3, Type = SgxSensorChannelTypeEnum.pressure, Recording = true, CableResistance = 1.5f };
            // Alarm 0 is replaced, while alarm 1 stays as created and must decode as disabled.
            pressure.Alarms[0] = new AlarmSgxSensor(conf) { Enabled = true, Limit = 1013.5f, Delay = 4, Hysteresis = 3 };
            pressure.ServiceAdjustment.CalibConstK = 1.02f;
            conf.Channels.Add(pressure);
            byte[] data = null;
            Builder.Encode(conf, ref data, 0, out _);

            // The firmware passed to Decode is kept on the result: its fourth value, 4, comes back
            // as Firmware.SWApi.
            var back = Decode(data, new FirmwareMelvitiaType(1, 2, 3, 4), out _, out bool ok);

            Assert.True(ok);
            Assert.Equal(42, back.SerialNumber.ToBCDInt());
            Assert.Equal(4, back.Firmware.SWApi);
            // The char 'K' comes back as the string TCTypeStr; CustomerID, the sending interval
            // and the performance are bytes, so they are boxed as byte to match.
            Assert.Equal(new object[] { conf.Kind, "Cold room", (byte)7, -35, false, true, (byte)12, (byte)3, 0xABCDEF01, "K", (RecordModeEnum)1 },
                new object[] { back.Kind, back.DeviceDescription, back.CustomerID, back.PressureCorrection, back.MsgSendingEnabled, back.RemoteSettingsEnabled,
                    back.MsgSendingInterval, back.TransmitterPerformance, back.SigfoxModulID, back.TCTypeStr, back.RecordMode });
            Assert.Equal(new byte[] { 1, 2, 3, 4 }, back.Channels.Select(c => c.Number));
            ChannelSgxSensor channel = back.Channels[2];
            Assert.Equal(SgxSensorChannelTypeEnum.pressure, channel.Type);
            Assert.True(channel.Recording);
            // Channel 1 was never added, so it decodes as not recording.
            Assert.False(back.Channels[0].Recording);
            Assert.Equal(1.5f, channel.CableResistance);
            Assert.Equal(1013.5f, channel.Alarms[0].Limit);
            Assert.Equal(new object[] { true, (byte)4, (byte)3 }, new object[] { channel.Alarms[0].Enabled, channel.Alarms[0].Delay, channel.Alarms[0].Hysteresis });
            Assert.False(channel.Alarms[1].Enabled);
            Assert.Equal(1.02f, channel.ServiceAdjustment.CalibConstK);
        }

        [Fact]
        public void ShortMemoryOrOneWithoutSerialNumberGivesTheBuildersError()
        {
            // 100 bytes are too few and give a single DataTooShort error; a null firmware is
            // accepted for this check.
            Decode(new byte[100], null, out ConfigurationBuilderError error, out bool ok);
            Assert.False(ok);
            Assert.Equal(ConfigurationBuilderSgxSensorErrorEnum.DataTooShort, Assert.IsType<ConfigurationBuilderSgxSensorError>(error).Errors.Single());

            byte[] data = null;
            // Only the description is set, so that it can be checked after the failed decode.
            Builder.Encode(new ConfigurationSgxSensor { DeviceDescription = "x" }, ref data, 0, out _);
            // 0xFF at index 0 makes the serial number invalid, yet the description is still
            // decoded.
            data[0] = 0xFF;
            var conf = Decode(data, null, out error, out ok);
            Assert.False(ok);
            Assert.Equal("InvalidSerialNumber", error.ToString());
            Assert.Equal("x", conf.DeviceDescription);
        }

        [Fact]
        public void ConfigurationReadFromTheServiceIsChangedWrittenAndReadBackChanged()
        {
            var connection = new ConnectionIdentTCPIP { Address = "sgx.test", Port = 10001 };
            var device = new DeviceIdent(DevType.Sigfox, connection, 17960014);
            using (var service = new StandInService(new SimulatedDevice(DevType.Sigfox, connection, 17960014, true)))
            {
                // ReadConfiguration with no request data answers with the configuration bytes and
                // the device info.
                var read = Assert.IsType<SgxSensorReadConfResponseData>(service.Run(device, OpType.ReadConfiguration, null));
                byte[] info = read.DeviceInfoData;
                // The first four device-info bytes make up the firmware passed to Decode.
                var conf = Decode(read.ConfData, new FirmwareMelvitiaType(info[0], info[1], info[2], info[3]), out _, out bool ok);
                Assert.True(ok);
                Assert.Equal(17960014, conf.SerialNumber.ToBCDInt());
                // The first channel of the simulated sensor is of type TC.
                Assert.Equal(SgxSensorChannelTypeEnum.TC, conf.Channels[0].Type);

                conf.MsgSendingInterval = 24;
                conf.Channels[2].ServiceAdjustment.CalibConstQ = 0.5f;
                // The image read from the device is passed by ref as the encode target, not a null
                // array.
                byte[] data = read.ConfData;
                Builder.Encode(conf, ref data, 0, out _);
                // The write replaces the configuration the service holds, and the next read
                // returns it.
                service.Run(device, OpType.WriteConfiguration, new SgxSensorWriteConfRequestData { ConfData = data });

                read = (SgxSensorReadConfResponseData)service.Run(device, OpType.ReadConfiguration, null);
                // The firmware is null here, and only the two changed values are checked.
                conf = Decode(read.ConfData, null, out _, out ok);
                Assert.Equal(24, conf.MsgSendingInterval);
                Assert.Equal(0.5f, conf.Channels[2].ServiceAdjustment.CalibConstQ);

                var raw = (SgxSensorReadRawDataResponseData)service.Run(device, OpType.ReadRaw, null);
                // ReadRaw's data holds a float at byte offset 8, which must lie between 990 and
                // 1040.
                Assert.InRange(System.BitConverter.ToSingle(raw.Data, 8), 990f, 1040f);
            }
        }

        [Fact]
        public void ServiceModeShowsInThePingUntilTheRestartAndASwitchedOffSensorAnswersNoMore()
        {
            var connection = new ConnectionIdentTCPIP { Address = "sgx.test", Port = 10001 };
            var device = new DeviceIdent(DevType.Sigfox, connection, 17960014);
            using (var service = new StandInService(new SimulatedDevice(DevType.Sigfox, connection, 17960014, true)))
            {
                // Enters the given mode, pings, checks that the serial number is still there, and
                // returns the ping's service-mode flag.
                bool InServiceMode(SgxSensorEnterServiceModeEnum mode)
                {
                    service.Run(device, OpType.EnterService, new SgxSensorEnterServiceModeRequestData { Mode = mode });
                    var ping = (SgxSensorPingResponseData)service.Run(device, OpType.Ping, null);
                    Assert.Equal(17960014, ping.SerialNumber);
                    return ping.IsServiceMode;
                }

                Assert.True(InServiceMode(SgxSensorEnterServiceModeEnum.Service));
                // Reset leaves service mode, so the next ping no longer shows it.
                Assert.False(InServiceMode(SgxSensorEnterServiceModeEnum.Reset));
                // After SwitchOff the ping no longer carries the serial number, so Assert.Equal
                // inside InServiceMode throws the XunitException that ThrowsAny expects; any other
                // exception fails the test.
                Assert.ThrowsAny<Xunit.Sdk.XunitException>(() => InServiceMode(SgxSensorEnterServiceModeEnum.SwitchOff));
            }
        }
    }
}
