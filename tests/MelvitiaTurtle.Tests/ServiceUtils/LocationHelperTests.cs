/*
 * Checks LocationHelper's parsing of ULogger location strings in two formats, chosen by the second
 * argument. It also checks LoRa coordinates, whose radius comes from the RSSI and the spreading
 * factor.
 */
using Melvitia.ServiceUtils.Helpers;
using Xunit;

namespace MelvitiaTurtle.Tests.ServiceUtils
{
    public class LocationHelperTests
    {
        [Fact]
        public void OlderFormatGivesStatusAndDecimalDegrees()
        {
            // Format 1 is status, latitude and longitude, with the degrees taken as written.
            Assert.True(LocationHelper.TryDecodeULoggerLocationData("1,49.5,-17.25", 1, out int status, out double lat, out double lng, out int radius));
            Assert.Equal(1, status);
            Assert.Equal(49.5, lat);
            Assert.Equal(-17.25, lng);
            Assert.Equal(1, radius);

            // With a field missing the call returns false and the latitude is left as NaN.
            Assert.False(LocationHelper.TryDecodeULoggerLocationData("1,49.5", 1, out _, out lat, out _, out _));
            Assert.True(double.IsNaN(lat));
        }

        [Fact]
        public void GnssFormatGivesSignedDegreesOnlyWithAFix()
        {
            // In format 2 the coordinates are degrees and minutes with a hemisphere letter:
            // 4807.038S is 48 + 7.038 / 60 ≈ 48.1173 negated for south, and 01131.500W is 11 +
            // 31.5 / 60 = 11.525 negated for west.
            Assert.True(LocationHelper.TryDecodeULoggerLocationData("C,4807.038S,01131.500W,1.2,0,3,140126,120000,0.1,,x", 2, out int status, out double lat, out double lng, out _));
            Assert.Equal(0, status);
            Assert.Equal(-(48 + 7.038 / 60), lat, 9);
            Assert.Equal(-(11 + 31.5 / 60), lng, 9);

            // no fix, a field too few, a latitude past 90 degrees and a longitude without its third degree digit
            Assert.False(LocationHelper.TryDecodeULoggerLocationData("C,4807.038N,01131.500E,1.2,0,1,140126,120000,0.1,,x", 2, out _, out _, out _, out _));
            Assert.False(LocationHelper.TryDecodeULoggerLocationData("C,4807.038N,01131.500E,1.2,0,3,140126,120000,0.1,x", 2, out _, out _, out _, out _));
            Assert.False(LocationHelper.TryDecodeULoggerLocationData("C,9100.000N,01131.500E,1.2,0,3,140126,120000,0.1,,x", 2, out _, out _, out _, out _));
            Assert.False(LocationHelper.TryDecodeULoggerLocationData("C,4807.038N,1131.500E,1.2,0,3,140126,120000,0.1,,x", 2, out _, out _, out _, out _));
        }

        [Fact]
        public void LoraRadiusFollowsRssiAndSpreadingFactor()
        {
            // An RSSI of -100 with spreading factor 7 gives a radius of 4000, a missing RSSI gives
            // 1700, and a coordinate that is not a number fails.
            Assert.True(LocationHelper.TryDecodeLoraLocationData("49.1", "16.6", -100, 7, out double lat, out double lng, out int radius));
            Assert.Equal(49.1, lat);
            Assert.Equal(4000, radius);

            Assert.True(LocationHelper.TryDecodeLoraLocationData("49.1", "16.6", null, 7, out _, out _, out radius));
            Assert.Equal(1700, radius);

            Assert.False(LocationHelper.TryDecodeLoraLocationData("north", "16.6", -100, 7, out _, out _, out _));
        }
    }
}
