/*
 * Holds eight service values for one input: four floats and four unsigned 32-bit integers,
 * labelled 1 and 2 with an A and B variant each. ServiceInformation keeps a list of these objects.
 * Every value lives in the inherited floatMembers or uintMembers store under its key constant and
 * is written as an XML element of the same name. Initialize seeds all eight keys with 0 when the
 * object is constructed. The getters depend on those keys, so the constructor's call to Initialize
 * must come before any property access.
 */
namespace Melvitia.Configuration.Types.Multilogger
{
	using System;
	using System.Xml.Serialization;

	[Serializable, XmlRoot("InputServiceInformation")]
	public class InputServiceInformation : OnConfigurationModelBase
	{
		#region Member to serialize

        /// <summary>
        /// Key strings match the XML element names used on the properties below.
        /// </summary>
        private const string VALUE_1_A = "Value1_A";
        private const string VALUE_1_B = "Value1_B";
		private const string VALUE_2_A = "Value2_A";
		private const string VALUE_2_B = "Value2_B";

        /// <summary>
        /// Keys for the unsigned integer values, kept apart from the float keys because they live
        /// in a different store.
        /// </summary>
        private const string ADC_1_A = "ADC1_A";
        private const string ADC_1_B = "ADC1_B";
		private const string ADC_2_A = "ADC2_A";
		private const string ADC_2_B = "ADC2_B";

		[XmlElement("Value1_A")]
		public float Value1_A
		{
			get
			{
				return floatMembers[VALUE_1_A];
			}
			set
			{
				// Writes go through the inherited Setter instead of writing floatMembers directly.
				Setter(VALUE_1_A, value);
			}
		}

		[XmlElement("Value1_B")]
		public float Value1_B
		{
			get
			{
				return floatMembers[VALUE_1_B];
			}
			set
			{
				Setter(VALUE_1_B, value);
			}
		}

		[XmlElement("Value2_A")]
		public float Value2_A
		{
			get
			{
				return floatMembers[VALUE_2_A];
			}
			set
			{
				Setter(VALUE_2_A, value);
			}
		}

		[XmlElement("Value2_B")]
		public float Value2_B
		{
			get
			{
				return floatMembers[VALUE_2_B];
			}
			set
			{
				Setter(VALUE_2_B, value);
			}
		}
		[XmlElement("ADC1_A")]
		public UInt32 ADC1_A
		{
			get
			{
				// Read from uintMembers, which is a separate store from floatMembers even though
				// the key naming follows the same pattern.
				return uintMembers[ADC_1_A];
			}
			set
			{
				Setter(ADC_1_A, value);
			}
		}

		[XmlElement("ADC1_B")]
		public UInt32 ADC1_B
		{
			get
			{
				return uintMembers[ADC_1_B];
			}
			set
			{
				Setter(ADC_1_B, value);
			}
		}

		[XmlElement("ADC2_A")]
		public UInt32 ADC2_A
		{
			get
			{
				return uintMembers[ADC_2_A];
			}
			set
			{
				Setter(ADC_2_A, value);
			}
		}

		[XmlElement("ADC2_B")]
		public UInt32 ADC2_B
		{
			get
			{
				return uintMembers[ADC_2_B];
			}
			set
			{
				Setter(ADC_2_B, value);
			}
		}
		#endregion

		#region Initialization methods
		private void Initialize()
		{
			// All four float values start at 0.
			floatMembers.Add(VALUE_1_A, 0);
			floatMembers.Add(VALUE_1_B, 0);
			floatMembers.Add(VALUE_2_A, 0);
			floatMembers.Add(VALUE_2_B, 0);

            // All four unsigned values start at 0 as well.
            uintMembers.Add(ADC_1_A, 0);
            uintMembers.Add(ADC_1_B, 0);
			uintMembers.Add(ADC_2_A, 0);
			uintMembers.Add(ADC_2_B, 0);
		}
		#endregion

		#region Constructors

		public InputServiceInformation(Configuration parentConfiguration) : base (parentConfiguration) 
		{
			Initialize();
		}
		#endregion
	}
}
