/*
 * Extends the inherited XPort settings with three sub-configurations (Email, Soap, DataLink) and
 * network options: DNS, MTU, SNMP communities, and tunnel, web and Modbus switches with their
 * ports. Scalar values live in the inherited stores and are seeded by Initialize. All three
 * sub-objects share this object's parentConfiguration. Validation runs the base checks and then
 * walks validatedProperties through GetValidationError. During global-class validation, the three
 * sub-object names make each sub-object validate itself, and its errors are copied into this
 * object's ValidationError. IsSameCommParam compares the addressing settings of two instances.
 */
namespace Melvitia.Configuration.Types.Multilogger
{
	using System;
	using System.Xml.Serialization;
	using Melvitia.Configuration.Types.Resources;
	using Melvitia.Types;

	[Serializable()]
	public class XPortMultilogger : XPort
	{
		#region Member to serialize
		#region Sub-structures
		public EmailMultilogger Email 
		{ 
			get;
			set;
		}

		public SoapMultilogger Soap
		{ 
			get;
			set;
		}
		
		public DataLinkMultilogger DataLink 
		{ 
			get;
			set;
		}
		#endregion
		#region string members

        private const string DNS_IP_ADDRESS = "DNS";
		
		/// <summary>
		/// Excluded from XML serialization, although it is still validated and seeded like the
		/// other settings.
		/// </summary>
		[XmlIgnore]
		public string DNS
		{ 
			get
			{
				return stringMembers[DNS_IP_ADDRESS];
			}
			set
			{
				Setter(DNS_IP_ADDRESS, value);
			}
		}

		#endregion

		#region int members
 		/// <summary>
 		/// Public so that other code can refer to the MTU key.
 		/// </summary>
 		public const string MTU_SIZE = "MTUSize";
      
		public int MTUSize
		{ 
			get
			{
				return intMembers[MTU_SIZE];
			}
			set
			{
				Setter(MTU_SIZE, value);
			}
		}
		private const string SNMP_READ_COMMUNITY = "SNMPReadCommunity";
		
		public string SNMPReadCommunity
		{ 
			get
			{
				return stringMembers[SNMP_READ_COMMUNITY];
			}
			set
			{
				Setter(SNMP_READ_COMMUNITY, value);
			}
		}

		private const string SNMP_WRITE_COMMUNITY = "SNMPWriteCommunity";
		
		public string SNMPWriteCommunity
		{ 
			get
			{
				return stringMembers[SNMP_WRITE_COMMUNITY];
			}
			set
			{
				Setter(SNMP_WRITE_COMMUNITY, value);
			}
		}

		#endregion
		#region bool members
		private const string TUNNEL_ENABLED = "TunnelEnabled";
		
		public bool TunnelEnabled
		{ 
			get
			{
				return boolMembers[TUNNEL_ENABLED];
			}
			set
			{
				Setter(TUNNEL_ENABLED, value);
			}
		}

		private const string TUNNEL_PORT = "TunnelPort";
		
		public int TunnelPort
		{ 
			get
			{
				return intMembers[TUNNEL_PORT];
			}
			set
			{
				Setter(TUNNEL_PORT, value);
			}
		}

		private const string WEB_ENABLED = "WebEnabled";

		
		public bool WebEnabled
		{ 
			get
			{
				return boolMembers[WEB_ENABLED];
			}
			set
			{
				Setter(WEB_ENABLED, value);
			}
		}

		private const string WEB_CONFIG = "WebConfig";
		
		public bool WebConfig
		{ 
			get
			{
				return boolMembers[WEB_CONFIG];
			}
			set
			{
				Setter(WEB_CONFIG, value);
			}
		}

		private const string WEB_PORT = "WebPort";
	
		public int WebPort
		{ 
			get
			{
				return intMembers[WEB_PORT];
			}
			set
			{
				Setter(WEB_PORT, value);
			}
		}

		private const string MODBUS_ENABLED = "ModbusEnabled";
		
		public bool ModbusEnabled
		{ 
			get
			{
				return boolMembers[MODBUS_ENABLED];
			}
			set
			{
				Setter(MODBUS_ENABLED, value);
			}
		}

		private const string MODBUS_PORT = "ModbusPort";
		
		public int ModbusPort
		{ 
			get
			{
				return intMembers[MODBUS_PORT];
			}
			set
			{
				Setter(MODBUS_PORT, value);
			}
		}
		#endregion
		#endregion

		#region Initialization methods
		private void Initialize()
		{
			// The sub-objects are built first, each with the shared parentConfiguration, and then
			// the scalar defaults are seeded.
			Email = new EmailMultilogger(parentConfiguration);
			Soap = new SoapMultilogger(parentConfiguration);
			DataLink = new DataLinkMultilogger(parentConfiguration);
			stringMembers.Add(DNS_IP_ADDRESS, "0.0.0.0");
			// Defaults: MTU 1400, and tunnel, web and Modbus all enabled on ports 10001, 80 and
			// 502.
			intMembers.Add(MTU_SIZE, 1400);
			stringMembers.Add(SNMP_READ_COMMUNITY, "public");
			stringMembers.Add(SNMP_WRITE_COMMUNITY, "private");
			boolMembers.Add(TUNNEL_ENABLED, true);
			boolMembers.Add(WEB_ENABLED, true);
			boolMembers.Add(WEB_CONFIG, true);
			boolMembers.Add(MODBUS_ENABLED, true);
			intMembers.Add(TUNNEL_PORT, 10001);
			intMembers.Add(WEB_PORT, 80);
			intMembers.Add(MODBUS_PORT, 502);
		}
		#endregion

		#region Validation methods modified implementation
		/// <summary>
		/// "Email", "Soap" and "DataLink" are not stored keys. They act only as triggers for
		/// sub-object validation inside GetValidationError.
		/// </summary>
		private readonly string[] validatedProperties = new string[] {
			"Email", "Soap", "DataLink", DNS_IP_ADDRESS, SNMP_READ_COMMUNITY, SNMP_WRITE_COMMUNITY };

		#region Constructors
		public XPortMultilogger(Configuration parentConfiguration) : base (parentConfiguration) 
		{
			Initialize();
		}
		#endregion


		/// <summary>
		/// Two DHCP configs count as the same. Two static configs count as the same only if both
		/// IPAddr and TunnelPort match. A DHCP config and a static config never match. aXport must
		/// not be null, or its IsDHCP access throws.
		/// </summary>
		public bool IsSameCommParam(XPortMultilogger aXport)
		{
			if (IsDHCP && aXport.IsDHCP)
				return true;
			if (!IsDHCP && !aXport.IsDHCP && IPAddr == aXport.IPAddr && TunnelPort == aXport.TunnelPort)
				return true;
			return false;
		}

		public override string GetValidationError(string aProperty, ValidationType aType)
		{
			string validateString = null;

			switch (aProperty)
			{
				case "Email":
					// Sub-objects are validated only in globalClassValidation mode. Their errors
					// go into ValidationError rather than the returned string, so validateString
					// stays null.
					if (aType == ValidationType.globalClassValidation)
						ValidateEmail();
					break;
				case "Soap":
					if (aType == ValidationType.globalClassValidation)
						ValidateSoap();
					break;
				case "DataLink":
					if (aType == ValidationType.globalClassValidation)
						ValidateDataLink();
					break;
				case SNMP_READ_COMMUNITY:
					validateString = ConfigurationValidation.ValidateString(SNMPReadCommunity, 16, DevType.Assets);
					break;
				case SNMP_WRITE_COMMUNITY:
					validateString = ConfigurationValidation.ValidateString(SNMPWriteCommunity, 16, DevType.Assets);
					break;
				case DNS_IP_ADDRESS:
					// Uses the fixed message "Invalid dns address." when the DNS value fails the
					// IP check.
					validateString = ConfigurationValidation.ValidateIPAddress(DNS, "Invalid dns address.");
					break;

			}

			// A null result, including the one after a sub-object check, defers to the base class
			// for the same property name.
			return validateString ?? base.GetValidationError(aProperty, aType);
		}

		private void ValidateEmail()
		{
			if (!Email.Validate())
			{
				// Copies the child's error list into this object's ValidationError under the
				// "Email" key.
				ValidationError.AddError("Email", Email.ValidationError.ErrorList);
			}
		}

		private void ValidateSoap()
		{
			if (!Soap.Validate())
			{
				ValidationError.AddError("Soap", Soap.ValidationError.ErrorList);
			}
		}

		private void ValidateDataLink()
		{
			// DataLink.Validate clears its own list before checking, so only its current errors
			// are copied over.
			if (!DataLink.Validate())
			{
				ValidationError.AddError("DataLink", DataLink.ValidationError.ErrorList);
			}
		}

		public override bool Validate()
		{
			// Short-circuits: if the base validation fails, neither the sub-objects nor the local
			// strings are validated.
			return base.Validate() && ConfigurationValidation.IsValid(validatedProperties, GetValidationError, ValidationError);
		}
		#endregion
	}
}
