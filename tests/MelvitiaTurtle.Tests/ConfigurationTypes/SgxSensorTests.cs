/*
 * Checks the lookup tables for SGX sensor channels and the conversion of a sensor configuration
 * into its cloud form. The first test goes from a device kind and channel number to a channel
 * type, then from that type to unit, display format and adjustment kind. The second builds a
 * two-channel configuration and reads the converted fields back.
 */
using Melvitia.Configuration.Types.ConvertUtils;
using Melvitia.Configuration.Types.SgxSensor;
using Xunit;

namespace MelvitiaTurtle.Tests.ConfigurationTypes
{
    public class SgxSensorTests
    {
        [Fact]
        public void ChannelHelperLooksUpTypeUnitFormatAndAdjustment()
        {
            var kind = (int)SgxSensorDevices.eSgxSensorCO2TpBarExt;
            // Channel numbers are looked up per device kind; an unused number or an unknown kind
            // gives none rather than throwing.
            Assert.Equal(SgxSensorChannelTypeEnum.pressure, SgxSensorChannelHelper.GetChannelType(kind, 3));
            Assert.Equal(SgxSensorChannelTypeEnum.none, SgxSensorChannelHelper.GetChannelType(kind, 5));
            Assert.Equal(SgxSensorChannelTypeEnum.none, SgxSensorChannelHelper.GetChannelType(999, 1));

            var co2 = SgxSensorChannelHelper.GetChannelType(kind, 1);
            Assert.Equal("%", SgxSensorChannelHelper.GetChannelUnit(co2));
            // The decimal count is read from the format string, so this checks both lookups at
            // once: 3 for the CO2 percentage, 0 for co2Int and 1 for dewpoint.
            Assert.Equal(3, SgxSensorChannelHelper.GetChannelDecimals(SgxSensorChannelHelper.GetChannelValuesFormat(co2)));
            Assert.Equal(0, SgxSensorChannelHelper.GetChannelDecimals(SgxSensorChannelHelper.GetChannelValuesFormat(SgxSensorChannelTypeEnum.co2Int)));
            Assert.Equal(1, SgxSensorChannelHelper.GetChannelDecimals(SgxSensorChannelHelper.GetChannelValuesFormat(SgxSensorChannelTypeEnum.dewpoint)));

            // The second argument is a thermocouple letter. A K channel counts as device-adjusted
            // only with 'K', and a TC channel not even then, since it takes the sond adjustment
            // instead.
            Assert.True(SgxSensorChannelHelper.IsChannelDeviceAdjustment(co2, null));
            Assert.True(SgxSensorChannelHelper.IsChannelDeviceAdjustment(SgxSensorChannelTypeEnum.K, 'K'));
            Assert.False(SgxSensorChannelHelper.IsChannelDeviceAdjustment(SgxSensorChannelTypeEnum.K, 'J'));
            Assert.False(SgxSensorChannelHelper.IsChannelDeviceAdjustment(SgxSensorChannelTypeEnum.TC, 'K'));
            Assert.True(SgxSensorChannelHelper.IsChannelSondAdjustment(SgxSensorChannelTypeEnum.TC));
        }

        [Fact]
        public void ConfigurationTurnsIntoItsCloudPatch()
        {
            var conf = new ConfigurationSgxSensor { MsgSendingInterval = 6, PressureCorrection = 12 };
            var temperature = new ChannelSgxSensor { Number = 1, Recording = true, Type = SgxSensorChannelTypeEnum.temperatureTInt };
            temperature.Alarms[0] = new AlarmSgxSensor(conf) { Enabled = true, Limit = 25.5f, Delay = 3, Hysteresis = 2 };
            temperature.Alarms[1] = new AlarmSgxSensor(conf) { Limit = -5f };
            var binary = new ChannelSgxSensor { Number = 3, Type = SgxSensorChannelTypeEnum.binar, BinarStateHi = 2, BinarStateLo = 1, SuppressInputChangesSending = true };
            binary.Alarms = new AlarmSgxSensor[0];
            conf.Channels.Add(temperature);
            conf.Channels.Add(binary);

            var cloud = SgxSensorConvertUtils.ConvertConfVisionToConfCloud(conf);

            // With no pressure channel, the pressure correction goes to AtmosphericPress and
            // CorrectionPress stays null.
            Assert.Equal(6, cloud.SendingInterval);
            Assert.Equal(12, cloud.AtmosphericPress);
            Assert.Null(cloud.CorrectionPress);
            // Channels are keyed by their Number and alarms by array index plus one, so Alarms[0]
            // becomes key 1.
            Assert.Equal(new[] { 1, 3 }, cloud.Channels.Keys);
            var t = cloud.Channels[1];
            // Recording maps to Enabled, and the binary modes stay null on a non-binary channel.
            Assert.True(t.Enabled);
            Assert.Null(t.BinModeH);
            Assert.Equal(new[] { 1, 2 }, t.Alarms.Keys);
            Assert.Equal(25.5, t.Alarms[1].Limit);
            Assert.Equal(3, t.Alarms[1].Delay);
            Assert.Equal(2, t.Alarms[1].Hysteresis);
            Assert.False(t.Alarms[2].Enabled);
            var b = cloud.Channels[3];
            Assert.Equal(2, b.BinModeH);
            Assert.Equal(1, b.BinModeL);
            Assert.Equal(1, b.SuppressChanges);

            // Adding a pressure channel moves the same value 12 from AtmosphericPress to
            // CorrectionPress.
            conf.Channels.Add(new ChannelSgxSensor { Number = 4, Type = SgxSensorChannelTypeEnum.pressure, Alarms = new AlarmSgxSensor[0] });
            cloud = SgxSensorConvertUtils.ConvertConfVisionToConfCloud(conf);
            Assert.Equal(12, cloud.CorrectionPress);
            Assert.Null(cloud.AtmosphericPress);
        }
    }
}
