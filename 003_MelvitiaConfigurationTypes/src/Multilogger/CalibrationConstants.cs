/*
 * Holds the per-device calibration data: a list of per-input calibration entries plus two byte
 * settings. The two byte settings are kept in the inherited byteMembers store under their key
 * constants. Initialize runs from the constructor and seeds those keys before either property is
 * read; the getters depend on those keys being present.
 */
namespace Melvitia.Configuration.Types.Multilogger
{
	using System.Collections.Generic;
	using System.Xml.Serialization;
	using System;

	/** \defgroup CalibrationConstants calibration constants class
	 * \ingroup mainClasses
	 * @{
	 */
	/** \brief Calibration constants class.
	 *
	 * Calibration constants - calibration correction values for individual input (measured and correction values).
	 */
	[Serializable, XmlRoot("CalibrationConstants")]
	public class CalibrationConstants : OnConfigurationModelBase
	{
		#region Members to serialize

		/// <summary>
		/// Starts as an empty list from Initialize; entries are added by callers, and an empty list
		/// is a valid state.
		/// </summary>
		[XmlElement("Inputs")]
		public List<InputCalibrationConstants> Inputs { get; set; }
		
		/// <summary>
		/// Key used both to seed byteMembers and to read and write PressureHW, so the constant and
		/// the seeded key must stay identical.
		/// </summary>
		private const string PRESSURE_HW = "PressureHW";
 		
		[XmlElement("PressureHW")]
		public byte PressureHW 
		{ 
			get
			{
				return byteMembers[PRESSURE_HW];
			}
			set
			{
				// Writes go through the inherited Setter rather than straight into byteMembers.
				Setter(PRESSURE_HW, value);
			}
		}

		/// <summary>
		/// The key string is "CO2HW", matching the XML element name, even though the constant
		/// itself is spelled C02_HW.
		/// </summary>
		private const string C02_HW = "CO2HW";
 		
		[XmlElement("CO2HW")]
		public byte CO2HW 
		{
			get
			{
				return byteMembers[C02_HW];
			}
			set
			{
				Setter(C02_HW, value);
			}
		}
		#endregion

		#region Initialization methods
		private void Initialize()
		{
			Inputs = new List<InputCalibrationConstants>();

			// Both byte settings start at 0.
			byteMembers.Add(PRESSURE_HW, 0);
			byteMembers.Add(C02_HW, 0);
		}
		#endregion

		#region Constructors

		public CalibrationConstants(Configuration parentConfiguration) : base (parentConfiguration) 
		{
			Initialize();
		}
		#endregion
	}
	/** @} */
}
