/*
 * Holds one alarm of an SGX sensor channel as a bindable model whose setters notify only on a real
 * change. Hysteresis is a byte kept next to HysteresisRanges, a table from byte keys to thresholds
 * that are divided by DataFormat, so setting DataFormat rebuilds the table. The constructor hands
 * the parent configuration to the base, then calls InitializeMembers, which sets DataFormat
 * through its property to build the first table.
 */
using System.Collections.Generic;

namespace Melvitia.Configuration.Types.SgxSensor 
{
    public class AlarmSgxSensor : OnConfigurationModelBase
	{
		private bool enabled;
		private AlarmDirectionEnum direction;
		private byte delay;
		private float limit;
		private byte hysteresis;
		private Dictionary<byte, float> hysteresisRanges;
		private int dataFormat;

		
		public bool Enabled {
			get{return enabled;}
			set
			{
				if(enabled == value){
					return;
				}
				enabled = value;
				OnPropertyChanged("Enabled");
			}
		}
		
		
		public AlarmDirectionEnum Direction {
			get{return direction;}
			set
			{
				if(direction == value){
					return;
				}
				direction = value;
				OnPropertyChanged("Direction");
			}
		}

		
		public byte Delay {
			get{return delay;}
			set
			{
				if(delay == value){
					return;
				}
				delay = value;
				OnPropertyChanged("Delay");
			}
		}
		
		
		public float Limit {
			get{return limit;}
			set
			{
				if(limit == value){
					return;
				}
				limit = value;
				OnPropertyChanged("Limit");
			}
		}

		
		/// <summary>
		/// An equal value returns before the rebuild, so the table is replaced only when the format
		/// really changes. This setter raises no change notification for DataFormat or for
		/// HysteresisRanges.
		/// </summary>
		public int DataFormat {
			get{return dataFormat;}
			set{
				if(dataFormat == value){
					return;
				}
				dataFormat = value;
				InitializeHysteresisRanges();
			}
		}


		public byte Hysteresis {
			get{return hysteresis;}
			set
			{
				if(hysteresis == value){
					return;
				}
				hysteresis = value;
				OnPropertyChanged("Hysteresis");
			}
		}
		
		
		public Dictionary<byte, float> HysteresisRanges {
			get{
				return hysteresisRanges;
			}
		}
		

		/// <summary>
		/// Builds 32 entries, keys 0 to 31, each a fixed step divided by DataFormat: with format
		/// 10, key 3 gives 5/10 = 0.5 and key 31 gives 26. The division is float, so a format of 0
		/// yields infinity rather than throwing; key 0 is a literal 0 and is not divided.
		/// </summary>
		private void InitializeHysteresisRanges() {
			hysteresisRanges = new Dictionary<byte, float>() {
				{0, 0},
				{1, 2f / DataFormat},
				{2, 3f / DataFormat},
				{3, 5f / DataFormat},
				{4, 6f / DataFormat},
				{5, 8f / DataFormat},
				{6, 10f / DataFormat},
				{7, 12f / DataFormat},
				{8, 15f / DataFormat},
				{9, 18f / DataFormat},
				{10, 20f / DataFormat},
				{11, 25f / DataFormat},
				{12, 30f / DataFormat},
				{13, 35f / DataFormat},
				{14, 40f / DataFormat},
				{15, 50f / DataFormat},
				{16, 60f / DataFormat},
				{17, 70f / DataFormat},
				{18, 80f / DataFormat},
				{19, 90f / DataFormat},
				{20, 100f / DataFormat},
				{21, 110f / DataFormat},
				{22, 120f / DataFormat},
				{23, 130f / DataFormat},
				{24, 140f / DataFormat},
				{25, 150f / DataFormat},
				{26, 160f / DataFormat},
				{27, 180f / DataFormat},
				{28, 200f / DataFormat},
				{29, 220f / DataFormat},
				{30, 240f / DataFormat},
				{31, 260f / DataFormat}
			};
		}

	
		
		/// <summary>
		/// Fields are set directly so no notifications fire, but DataFormat goes through its
		/// setter. The field starts at 0, so 10 counts as a change and builds HysteresisRanges,
		/// which would otherwise stay null.
		/// </summary>
		private void InitializeMembers(){
			enabled = false;
			direction = AlarmDirectionEnum.up;
			delay = 0;
			limit = 0f;
			hysteresis = 0;
			DataFormat = 10;
		}


		public AlarmSgxSensor(Configuration aParentConfiguration) :base(aParentConfiguration){
			InitializeMembers();
		}
	}
}
