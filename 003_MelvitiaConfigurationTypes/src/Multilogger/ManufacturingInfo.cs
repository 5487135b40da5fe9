/*
 * Holds a device's manufacturing record: a board serial number, a manufacture date, a series and a
 * note. Series and Note live in the inherited stringMembers store and are seeded as empty strings
 * by Initialize. The serial number and date are plain auto-properties, so writing them does not go
 * through Setter.
 */
namespace Melvitia.Configuration.Types.Multilogger
{
	using System;
	using System.Xml.Serialization;

	/** \defgroup ManufacturingInfo manufacturing information class
	 * \ingroup supportingClasses
	 * @{
	 */
	/** \brief Manufacturing information class.
	 *
	 * Manufacturing information items (serial number, manufacture date,
	 * series, note).
	 */
	[Serializable, XmlRoot("ManufacturingInto")]
	public class ManufacturingInfo : OnConfigurationModelBase
	{
		#region Member to serialize

		/// <summary>
		/// A plain auto-property, set directly and not tracked through Setter.
		/// </summary>
		[XmlElement("BoardSerialNumber")]
		public SerialNumberType BoardSerialNumber { get; set; }

		[XmlElement("ManufactureDate")]
		public DateTime ManufactureDate { get; set; }

		private const string SERIES				 = "Series";

		[XmlElement("Series")]
		public string Series 
		{ 
			get 
			{
				// Depends on Initialize having added the SERIES key.
				return stringMembers[SERIES];
			} 
			set
			{
				Setter(SERIES, value);
			}
		}
		
		private const string NOTE = "Note";

		[XmlElement("Note")]
		public string Note 
		{
			get 
			{
				return stringMembers[NOTE];
			}
			set
			{
				Setter(NOTE, value);
			}
		}
		#endregion

		#region Initialization methods
		private void Initialize()
		{
			BoardSerialNumber = new SerialNumberType();
			// Starts at the default DateTime value, DateTime.MinValue.
			ManufactureDate = new DateTime();
			// Series and Note both start as empty strings.
			stringMembers.Add(SERIES, "");
			stringMembers.Add(NOTE, "");
		}
		#endregion

		#region Constructors

		public ManufacturingInfo(Configuration parentConfiguration) : base (parentConfiguration) 
		{
			Initialize();
		}
		#endregion
	}
	/** @} */
}
