/*
 * Static lookups for SGX sensor channels. A table maps each device kind to the types of its four
 * channel positions, and switch methods map a channel type to its unit, its values format and the
 * kind of adjustment it takes. The results chain by signature: the type from GetChannelType feeds
 * GetChannelUnit and GetChannelValuesFormat, and the format feeds GetChannelDecimals.
 * ChannelSgxSensor reads its unit from GetChannelUnit. The table is built once, when the type is
 * initialized.
 */
using System.Collections.Generic;
using Melvitia.Types;


namespace Melvitia.Configuration.Types.SgxSensor {

	public static class SgxSensorChannelHelper {
		
		
		#region Matrix of channels (ordered by device type)
		
		/// <summary>
		/// Twenty device kinds, each with exactly four entries, where index 0 is channel 1.
		/// GetChannelType indexes up to 3, so a new row needs four entries, with none in unused
		/// positions. Wherever dewpoint appears, it sits in position 4. The initializer adds keys
		/// one at a time, so a duplicate key throws when the type is first initialized.
		/// </summary>
		private static Dictionary<SgxSensorDevices, SgxSensorChannelTypeEnum[]> chantypematrix = new Dictionary<SgxSensorDevices, SgxSensorChannelTypeEnum[]>() {
			{ 
				SgxSensorDevices.eSgxSensorTInt, 
				new SgxSensorChannelTypeEnum[] { 
					SgxSensorChannelTypeEnum.temperatureTInt, 
					SgxSensorChannelTypeEnum.none, 
					SgxSensorChannelTypeEnum.none, 
					SgxSensorChannelTypeEnum.none
				} 
			},
			{ 
				SgxSensorDevices.eSgxSensorTtEEExt,
				new SgxSensorChannelTypeEnum[] {
					SgxSensorChannelTypeEnum.temperatureTExtPt1000, 
					SgxSensorChannelTypeEnum.temperatureTExtPt1000, 
					SgxSensorChannelTypeEnum.temperatureTExtPt1000, 
					SgxSensorChannelTypeEnum.temperatureTExtPt1000
				} 
			},
			{ 
				SgxSensorDevices.eSgxSensorTRHInt, 
				new SgxSensorChannelTypeEnum[] { 
					SgxSensorChannelTypeEnum.temperatureTInt, 
					SgxSensorChannelTypeEnum.humidityRHInt, 
					SgxSensorChannelTypeEnum.none, 
					SgxSensorChannelTypeEnum.dewpoint
				} 
			},
			{ 
				SgxSensorDevices.eSgxSensorTRHDigiExt, 
				new SgxSensorChannelTypeEnum[] { 
					SgxSensorChannelTypeEnum.temperatureTExtDigi, 
					SgxSensorChannelTypeEnum.humidityRHExtDigi, 
					SgxSensorChannelTypeEnum.none,
					SgxSensorChannelTypeEnum.dewpoint
				} 
			},
			{
				SgxSensorDevices.eSgxSensorTRHCO2Int, 
				new SgxSensorChannelTypeEnum[] { 
					SgxSensorChannelTypeEnum.temperatureTInt, 
					SgxSensorChannelTypeEnum.humidityRHInt, 
					SgxSensorChannelTypeEnum.co2Int,
					SgxSensorChannelTypeEnum.dewpoint
				} 
			},
			{ 
				SgxSensorDevices.eSgxSensorCO2Int, 
				new SgxSensorChannelTypeEnum[] { 
					SgxSensorChannelTypeEnum.co2Int, 
					SgxSensorChannelTypeEnum.none, 
					SgxSensorChannelTypeEnum.none, 
					SgxSensorChannelTypeEnum.none
				} 
			},
			{ 
				SgxSensorDevices.eSgxSensorTRHpExtDig, 
				new SgxSensorChannelTypeEnum[] { 
					SgxSensorChannelTypeEnum.temperatureTExtDigi, 
					SgxSensorChannelTypeEnum.humidityRHExtDigi, 
					SgxSensorChannelTypeEnum.pressure, 
					SgxSensorChannelTypeEnum.dewpoint
				} 
			},
			{ 
				SgxSensorDevices.eSgxSensorTTBinExt, 
				new SgxSensorChannelTypeEnum[] { 
					SgxSensorChannelTypeEnum.temperatureTExtPt1000, 
					SgxSensorChannelTypeEnum.temperatureTExtPt1000, 
					SgxSensorChannelTypeEnum.binar, 
					SgxSensorChannelTypeEnum.binar
				} 
			},
			{ 
				SgxSensorDevices.eSgxSensorTRHpInt, 
				new SgxSensorChannelTypeEnum[] { 
					SgxSensorChannelTypeEnum.temperatureTInt, 
					SgxSensorChannelTypeEnum.humidityRHInt, 
					SgxSensorChannelTypeEnum.pressure, 
					SgxSensorChannelTypeEnum.dewpoint
				} 
			},
			{ 
				SgxSensorDevices.eSgxSensorTTExt, 
				new SgxSensorChannelTypeEnum[] { 
					SgxSensorChannelTypeEnum.temperatureTExtPt1000, 
					SgxSensorChannelTypeEnum.none, 
					SgxSensorChannelTypeEnum.none, 
					SgxSensorChannelTypeEnum.none 
				} 
			},
			{ 
				SgxSensorDevices.eSgxSensorTBinInt, 
				new SgxSensorChannelTypeEnum[] { 
					SgxSensorChannelTypeEnum.temperatureTInt, 
					SgxSensorChannelTypeEnum.binar, 
					SgxSensorChannelTypeEnum.binar, 
					SgxSensorChannelTypeEnum.none 
				} 
			},
			{ 
				SgxSensorDevices.eSgxSensorTTTBinExt, 
				new SgxSensorChannelTypeEnum[] { 
					SgxSensorChannelTypeEnum.temperatureTExtPt1000, 
					SgxSensorChannelTypeEnum.temperatureTExtPt1000,
					SgxSensorChannelTypeEnum.temperatureTInt, 
					SgxSensorChannelTypeEnum.none
				} 
			},
			{ 
				SgxSensorDevices.eSgxSensorCO2TInt,
				new SgxSensorChannelTypeEnum[] { 
					SgxSensorChannelTypeEnum.co2Int,
					SgxSensorChannelTypeEnum.temperatureTInt, 
					SgxSensorChannelTypeEnum.none, 
					SgxSensorChannelTypeEnum.none
				} 
			},
			{ 
				SgxSensorDevices.eSgxSensorCO2TpBarExt, 
				new SgxSensorChannelTypeEnum[] { 
					SgxSensorChannelTypeEnum.co2Ext, 
					SgxSensorChannelTypeEnum.temperatureTInt, 
					SgxSensorChannelTypeEnum.pressure, 
					SgxSensorChannelTypeEnum.none
				} 
			},
			{ 
				SgxSensorDevices.eSgxSensorTtEEExtExtFw101,
				new SgxSensorChannelTypeEnum[] {
					SgxSensorChannelTypeEnum.temperatureTExtPt1000, 
					SgxSensorChannelTypeEnum.temperatureTExtPt1000, 
					SgxSensorChannelTypeEnum.temperatureTExtPt1000, 
					SgxSensorChannelTypeEnum.temperatureTExtPt1000
				} 
			},
			{ 
				SgxSensorDevices.eSgxSensorDiag,
				new SgxSensorChannelTypeEnum[] {
					SgxSensorChannelTypeEnum.msgCount, 
					SgxSensorChannelTypeEnum.msgNo, 
					SgxSensorChannelTypeEnum.none, 
					SgxSensorChannelTypeEnum.none
				} 
			},
			{ 
				SgxSensorDevices.eSgxSensorThirdPartyCO2, 
				new SgxSensorChannelTypeEnum[] { 
					SgxSensorChannelTypeEnum.temperatureTInt, 
					SgxSensorChannelTypeEnum.none, 
					SgxSensorChannelTypeEnum.none, 
					SgxSensorChannelTypeEnum.none
				} 
			},
			{ 
				SgxSensorDevices.eSgxSensorThirdPartyCO2TRH, 
				new SgxSensorChannelTypeEnum[] { 
					SgxSensorChannelTypeEnum.temperatureTInt, 
					SgxSensorChannelTypeEnum.humidityRHInt, 
					SgxSensorChannelTypeEnum.none, 
					SgxSensorChannelTypeEnum.dewpoint
				} 
			},
			{ 
				SgxSensorDevices.eSgxSensorThirdPartyCO2TRHdig, 
				new SgxSensorChannelTypeEnum[] { 
					SgxSensorChannelTypeEnum.temperatureTExtDigi, 
					SgxSensorChannelTypeEnum.humidityRHExtDigi, 
					SgxSensorChannelTypeEnum.none, 
					SgxSensorChannelTypeEnum.dewpoint
				} 
			},
			{ 
				SgxSensorDevices.eSgxSensorThirdPartyPt1000,
				new SgxSensorChannelTypeEnum[] {
					SgxSensorChannelTypeEnum.temperatureTExtPt1000, 
					SgxSensorChannelTypeEnum.temperatureTExtPt1000, 
					SgxSensorChannelTypeEnum.temperatureTInt, 
					SgxSensorChannelTypeEnum.none 
				} 
			}
		};
		#endregion


		#region Static procedures (helper)
		

		public static SgxSensorChannelTypeEnum GetChannelType(int aKind, int aChanNo) {
			SgxSensorChannelTypeEnum[] channels;
			// aKind is cast to the device enum and must be a listed kind; aChanNo counts from 1.
			// For example, TTBinExt with channel 3 gives binar, while channel 0 or 5, or an
			// unlisted kind, gives none. The range test comes after TryGetValue, but channels is
			// read only when every test passes.
			if(chantypematrix.ContainsKey((SgxSensorDevices) aKind) && chantypematrix.TryGetValue((SgxSensorDevices)aKind, out channels) &&
				aChanNo > 0 && aChanNo < 5) {
				return channels[(aChanNo - 1)];
			} else {
				return SgxSensorChannelTypeEnum.none;
			}
		}
		

		public static string GetChannelUnit(SgxSensorChannelTypeEnum aChanType) {
			// Temperatures and dewpoint read °C, humidity and co2Ext read %, co2Int reads ppm and
			// pressure reads hPa. Binar, the message counters, none and any other type get an
			// empty string.
			switch(aChanType) {
				case SgxSensorChannelTypeEnum.temperatureTInt:
				case SgxSensorChannelTypeEnum.temperatureTExtDigi:
				case SgxSensorChannelTypeEnum.temperatureTExtPt1000:
				case SgxSensorChannelTypeEnum.dewpoint:
					return "°C";
				case SgxSensorChannelTypeEnum.humidityRHInt:
				case SgxSensorChannelTypeEnum.humidityRHExtDigi:
				case SgxSensorChannelTypeEnum.co2Ext:
					return "%";
				case SgxSensorChannelTypeEnum.co2Int:
					return "ppm";
				case SgxSensorChannelTypeEnum.pressure:
					return "hPa";
				default:
					return "";
			}
		}


		public static int GetChannelValuesFormat(SgxSensorChannelTypeEnum aChanType) {
			// co2Int uses 1, co2Ext uses 1000 and every other type uses 10, the same 10 that
			// AlarmSgxSensor takes as its default DataFormat. GetChannelDecimals turns each of
			// these into its decimal count.
			switch(aChanType) {
				case SgxSensorChannelTypeEnum.co2Int:
					return 1;
				case SgxSensorChannelTypeEnum.co2Ext:
					return 1000;
				default:
					return 10;
			}
		}
		

		/// <summary>
		/// The count of decimals of a values format, its power of ten: 10 -&gt; 1, 1 -&gt; 0 and
		/// 1000 -&gt; 3. A format of 0 or below makes ToByte throw, and the catch falls back to 1.
		/// </summary>
		public static byte GetChannelDecimals(int aValuesFormat) {
			byte result = 1;
			try {
				// Convert.ToByte rounds to the nearest whole number, so a format that is not a
				// power of ten gets rounded: 50 gives a log of 1.70 and so 2 decimals.
				result = System.Convert.ToByte(System.Math.Log10(aValuesFormat));
			} catch {}
			return result;
		}
		

		/// <summary>
		/// Six types qualify: both CO2 kinds, internal humidity, pressure, internal temperature and
		/// Pt1000 temperature. Pt1000 is also the only type IsChannelResistentAdjustment accepts,
		/// so one type can answer true to two checks. Dewpoint, binar and the message channels
		/// answer false here.
		/// </summary>
		public static bool IsChannelDeviceAdjustment(SgxSensorChannelTypeEnum channelType) {
			return (channelType == SgxSensorChannelTypeEnum.co2Ext) ||
				(channelType == SgxSensorChannelTypeEnum.co2Int) ||
				(channelType == SgxSensorChannelTypeEnum.humidityRHInt) ||
				(channelType == SgxSensorChannelTypeEnum.pressure) ||
				(channelType == SgxSensorChannelTypeEnum.temperatureTInt) ||
				(channelType == SgxSensorChannelTypeEnum.temperatureTExtPt1000);
		}


		/// <summary>
		/// As the one-argument form, and a thermocouple channel (K) too when the device reports
		/// thermocouple type 'K'; null means the device did not report one.
		/// </summary>
		public static bool IsChannelDeviceAdjustment(SgxSensorChannelTypeEnum channelType, char? tcType) {
			// The one-argument set still holds whatever tcType is, so only the K channel depends
			// on it.
			return IsChannelDeviceAdjustment(channelType) ||
				(channelType == SgxSensorChannelTypeEnum.K && tcType == 'K');
		}


		/// <summary>
		/// Only the external digital humidity and temperature types qualify. Neither is in the
		/// one-argument device set, so no type passes both of these checks.
		/// </summary>
		public static bool IsChannelSondAdjustment(SgxSensorChannelTypeEnum channelType) {
			return (channelType == SgxSensorChannelTypeEnum.humidityRHExtDigi) ||
				(channelType == SgxSensorChannelTypeEnum.temperatureTExtDigi);
		}
		

		/// <summary>
		/// True only for Pt1000, which the device check also accepts, so a Pt1000 channel passes
		/// both checks.
		/// </summary>
		public static bool IsChannelResistentAdjustment(SgxSensorChannelTypeEnum channelType) {
			return (channelType == SgxSensorChannelTypeEnum.temperatureTExtPt1000);
		}
		#endregion
		
	}

}
