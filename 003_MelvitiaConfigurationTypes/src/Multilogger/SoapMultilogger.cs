/*
 * Extends the inherited Soap settings with a server address and an asynchronous-connection flag,
 * stored in the inherited string and bool stores. Initialize seeds those keys and overrides two
 * inherited defaults, setting Port to 80 and SendingInterval to 60. Validation first runs the base
 * Soap checks. It then runs validatedProperties through the same GetValidationError, which here
 * only forwards to the base class.
 */
namespace Melvitia.Configuration.Types.Multilogger
{
	using System;
	using System.Xml.Serialization;
	using Melvitia.Configuration.Types.Resources;
	using Melvitia.Types;

    [Serializable, XmlRoot("Soap")]
    public class SoapMultilogger : Soap
    {
		#region bool members
		private const string ASYNCHRONOUS_CONNECTION = "AsynchronousConnection";

        [XmlElement("AsynchronousConnection")]
		public bool AsynchronousConnection 
        { 
            get 
            {
                return boolMembers[ASYNCHRONOUS_CONNECTION];
            } 
            set 
            {
				Setter(ASYNCHRONOUS_CONNECTION, value);
            } 
        }
        #endregion

        #region String members
        private const string ADDRESS = "Address";
		
        [XmlElement("Address")]
        public string Address 
        { 
            get 
            {
                return stringMembers[ADDRESS];
            } 
            set 
            {
				Setter(ADDRESS, value);
            } 
        }
        #endregion

        #region Initialization methods

        private void Initialize()
        {
            // The default address is "example.com" and the asynchronous connection is off.
            stringMembers.Add(ADDRESS, "example.com");
			boolMembers.Add(ASYNCHRONOUS_CONNECTION, false);
            // Port and SendingInterval are inherited, so these assignments replace the base
            // defaults after the base constructor has run.
            Port = 80;
            SendingInterval = 60;
        }

        #endregion

        #region Constructors
        public SoapMultilogger(Configuration parentConfiguration)
            : base(parentConfiguration)
        {
            Initialize();
        }

		#endregion

        #region Validation methods

        /// <summary>
        /// Only Address is listed; its result comes from whatever the base class returns for
        /// "Address".
        /// </summary>
        private readonly string[] validatedProperties = new string[] {
            ADDRESS };

        public override bool Validate()
        {
            // Short-circuits: the Address pass runs only if the base validation succeeds.
            return base.Validate() && ConfigurationValidation.IsValid(validatedProperties, GetValidationError, ValidationError);
        }

        public override string GetValidationError(string aProperty, ValidationType aType)
        {
            // Adds no local checks; it exists to satisfy the override and forwards every property
            // to the base class.
            return base.GetValidationError(aProperty, aType);
        }
        #endregion
        
    }
}
