/*
 * Decodes position data from two kinds of device text into latitude, longitude and a radius in
 * metres. TryDecodeULoggerLocationData reads a plain "status,lat,lng" text for JSON versions below
 * 2. For version 2 it reads an 11-field GNSS sentence, where TryDecodeGnssCoordinate turns
 * degree-minute fields with N/S/E/W suffixes into signed decimal degrees.
 * TryDecodeLoraLocationData parses decimal coordinates and estimates the radius from rssi and sf,
 * converting kilometres to metres with ConvKmToM. The Try methods report bad input through their
 * bool result; only a null locData throws.
 */
using System;
using System.Globalization;

namespace Melvitia.ServiceUtils.Helpers
{
   public static class LocationHelper
   {
      public static readonly TimeSpan ULOGGER_ONLINE_MAX_AGE = TimeSpan.FromMinutes(5);
      public static readonly TimeSpan ULOGGER_HISTORY_MAX_ABS_TIMEDIF_BETWEEN_DATASAMPLE_AND_LOCATIONSAMPLE = TimeSpan.FromMinutes(5);

      // Status:
      // * jsonVer < 2: -1=NotLatest, 0=NoValidForcedPos, 1=ValidForcedPos, 2=InvalidCarButtonWasPressed, 3=ValidCarButtonWasPressed
      // * jsonVer == 2: 0=PositionIsValid
      public static bool TryDecodeULoggerLocationData
      (
         string locData,
         int jsonVer,
         out int status,
         out double lat,
         out double lng,
         out int radius
      )
      {
         if (locData == null)
            throw new ArgumentNullException();

         // Initializing the output variables--------------------------------------
         lat    = double.NaN;
         lng    = double.NaN;
         status = int.MinValue;
         radius = 1;//at least 1, because 0 is not allowed as the radius of a circle

         // The older format reads the first three comma fields and ignores any extra ones, e.g.
         // "1,55.6761,12.5683" gives status 1, lat 55.6761 and lng 12.5683. TryParse overwrites
         // its out argument even when it fails, so callers must rely on the return value, not the
         // out values.
         if (jsonVer < 2)
         {
            var parts = locData.Split(',');
            if (parts.Length < 3)
               return false;

            var validCoordinates =
               int.TryParse(parts[0], out status) &&
               double.TryParse(parts[1], NumberStyles.Float, NumberFormatInfo.InvariantInfo, out lat) &&
               double.TryParse(parts[2], NumberStyles.Float, NumberFormatInfo.InvariantInfo, out lng) &&
               true;

            return validCoordinates;
         }
         else if (jsonVer == 2)
         {
            // L: "C,mm.mmmN,nn.nnnnnE,hdop,orint,gps,date,time,speed_knots,,x"
            // L: "C,mm.mmmS,nn.nnnnnW,hdop,orint,gps,date,time,speed_knots,,x"
            const int DATALEN = 11;//items
            var items = locData.Split(',');
            // Only field 1 (latitude), field 2 (longitude) and field 5 (the fix value, which must
            // be 2 or 3) are read. Any field count other than 11 fails, and radius stays 1 in this
            // branch.
            if (items.Length == DATALEN)
            {
               if
               (
                  int.TryParse(items[5].Trim(), out int gpsFix) && (gpsFix == 2 || gpsFix == 3) &&
                  TryDecodeGnssCoordinate(items[1], isLatitude : true , out double lat1) &&
                  TryDecodeGnssCoordinate(items[2], isLatitude : false, out double lng1)
               )
               {
                  lat = lat1;
                  lng = lng1;
                  status = 0;
                  return true;
               }

               return false;
            }

            return false;
         }
         else
            return false;
      }

      /// <summary>
      /// Parses DDMM.m (latitude) or DDDMM.m (longitude) followed by one direction letter. For
      /// example, "4807.038N" gives 48 + 7.038/60 ≈ 48.1173, and "01131.000W" gives -(11 + 31/60) ≈
      /// -11.5167.
      /// </summary>
      private static bool TryDecodeGnssCoordinate
      (
         string text,
         bool isLatitude,
         out double coordinate
      )
      {
         const char CHAR_DECIMAL_SEPARATOR = '.';
         const string STR_DDDMM_MMMM_LATITUDE_SUFFIXES = "NS";
         const string STR_DDDMM_MMMM_LONGITUDE_SUFFIXES = "EW";
         coordinate = double.NaN;

         if (string.IsNullOrWhiteSpace(text))
            return false;

         text = text.Trim();
         var numIntegerDigits = isLatitude ? 2 : 3;
         // The text needs degrees, two minute digits, the point, at least one decimal and the
         // suffix. That is at least 7 characters for latitude and 8 for longitude, with the point
         // at index 4 or 5.
         if (text.Length < (numIntegerDigits + 5) || text[numIntegerDigits + 2] != CHAR_DECIMAL_SEPARATOR)
            return false;

         // The suffix check is case-sensitive, so only upper-case N/S (latitude) or E/W
         // (longitude) pass.
         var direction = text[text.Length - 1];
         if
         (
            (isLatitude && STR_DDDMM_MMMM_LATITUDE_SUFFIXES.IndexOf(direction) < 0) ||
            (!isLatitude && STR_DDDMM_MMMM_LONGITUDE_SUFFIXES.IndexOf(direction) < 0)
         )
            return false;

         // Only positive integers in the number part. The direction will be reported
         // by tha suffix char N(orth)/S(outh) or E(ast)/W(est).
         for (int i = 0; i < (text.Length - 1); i++)
            if (i != (numIntegerDigits + 2))
               if (text[i] < '0' || text[i] > '9')
                  return false;

         // Degrees come from the first 2 or 3 characters, and minutes from the rest up to, but not
         // including, the suffix.
         if
         (
            !int.TryParse
            (
               text.Substring(0, numIntegerDigits),
               NumberStyles.None,
               NumberFormatInfo.InvariantInfo,
               out int degrees
            ) ||
            !double.TryParse
            (
               text.Substring (numIntegerDigits, (text.Length - (numIntegerDigits) - 1)),
               NumberStyles.AllowDecimalPoint,
               NumberFormatInfo.InvariantInfo,
               out double minutes
            )
         )
            return false;

         var maxDegrees = isLatitude ? 90 : 180;
         // This rejects, for example, "9100.000N" (91 degrees) and "9000.500N" (90 degrees with
         // nonzero minutes). Minutes of 60 or more also fail.
         if (minutes < 0.0 || minutes >= 60.0 || degrees > maxDegrees || (degrees == maxDegrees && minutes != 0))
            return false;

         coordinate = degrees + (minutes / 60.0);
         if (direction == 'S' || direction == 'W')
            coordinate = -coordinate;

         return true;
      }

      // rssi uses the dbm unit, ranging from 0 to -120. That is, the current minimum (numerically highest)
      // value seems to be 0 dbm, but we are using -21. Also, -21 is an arbitrary value in the lack of a
      // better to use.
      public static bool TryDecodeLoraLocationData(string latitude, string longitude, int? rssi, int sf, out double lat, out double lng, out int radius)
      {
         // When false is returned, lat and lng may already have been overwritten by TryParse.
         lat    = double.NaN;
         lng    = double.NaN;
         // A default radius of 1.7 km (1700 m) is kept when no rssi is given.
         radius = ConvKmToM(1.7);

         if
         (
            string.IsNullOrWhiteSpace(latitude) || string.IsNullOrWhiteSpace(longitude) ||
            !double.TryParse(latitude , NumberStyles.Float, NumberFormatInfo.InvariantInfo, out lat) ||
            !double.TryParse(longitude, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out lng)
         )
            return false;

         if (rssi.HasValue)
         {
            // More or less equations to calc a km radius for communication given the rssi
            double fact2 = (double)sf;
            // Readings above -21 are clamped to -21, which keeps |rssi| * 0.05 at 1.05 or more.
            double rssi2 = rssi.HasValue && rssi.Value <= -21 ? rssi.Value : -21;
            // Example: sf 7 and rssi -100 give 5 - 5/5 = 4 km, so radius 4000. sf 7 and rssi -21
            // give 5 - 5/1.05 ≈ 0.238 km, so radius 238.
            double radiusD = (3 * fact2 - 16) - ((3 * fact2 - 16) / (Math.Abs((double)rssi2) * 0.05));
            radius = ConvKmToM(radiusD);
         }

         return true;
      }

      private static int ConvKmToM(double v)
      {
         // Convert.ToInt32 rounds to the nearest integer, and a value exactly halfway goes to the
         // even one.
         return Convert.ToInt32(v * 1000);
      }
   }
}
