/*
 * Groups a device's service data: per-input service values, a manufacturing record and a
 * calibration date. Initialize builds an empty input list and a ManufacturingInfo that shares the
 * same parentConfiguration, and seeds CalibrationDate with the default DateTime. Only
 * CalibrationDate goes through the inherited Setter; the list and the child object are plain
 * auto-properties.
 */
namespace Melvitia.Configuration.Types.Multilogger
{
	using System;
	using System.Collections.Generic;
	using System.Xml.Serialization;

	/** \defgroup ServiceInformation service information class
	 * \ingroup mainClasses
	 * @{
	 */
	/** \brief Service information class.
	 *
	 * Service information - manufacturing and inputs calibration information.
	 */
	[Serializable, XmlRoot("ServiceInformation")]
	public class ServiceInformation : OnConfigurationModelBase
	{
		#region Members to serialize

		[XmlElement("Inputs")]
		public List<InputServiceInformation> Inputs { get; set; }

		/// <summary>
		/// The XML element name "ManufacturInfo" has to match what is already stored in serialized
		/// data.
		/// </summary>
		[XmlElement("ManufacturInfo")]
		public ManufacturingInfo ManufacturInfo { get; set; }

		private const string CALIBRATION_DATE = "CalibrationDate";
				
		[XmlElement("CalibrationDate")]
		public DateTime CalibrationDate 
		{ 
			get
			{
				return dateTimeMembers[CALIBRATION_DATE];
			}
			set
			{
				Setter(CALIBRATION_DATE, value);
			}
		}
		#endregion

		#region Initialization methods
		private void Initialize()
		{
			Inputs = new List<InputServiceInformation>();

			// The child is built with this object's parentConfiguration, so both report to the
			// same configuration.
			ManufacturInfo = new ManufacturingInfo(parentConfiguration);

			// CalibrationDate starts as the default DateTime value until it is set.
			dateTimeMembers.Add( CALIBRATION_DATE, new DateTime());
		}
		#endregion

		#region Constructors

		public ServiceInformation(Configuration parentConfiguration) : base (parentConfiguration) 
		{
			Initialize();
		}
		#endregion
	}
	/** @} */
}
