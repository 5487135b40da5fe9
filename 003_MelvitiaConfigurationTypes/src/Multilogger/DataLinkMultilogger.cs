/*
 * Holds the settings for a data-link connection and validates them. Values live in the inherited
 * bool, string and int stores, keyed by the constants, and Initialize seeds every key with its
 * default. Validation has two entry points. The IDataErrorInfo indexer asks for one property with
 * userInterfaceValidation. Validate clears the shared ValidationError list and passes
 * validatedProperties and GetValidationError to ConfigurationValidation.IsValid. Interval and
 * RecordDownloadInterval are checked against each other, so a change to either one raises a change
 * notification for the other.
 */
namespace Melvitia.Configuration.Types.Multilogger
{
	using System;
	using System.Xml.Serialization;
	using Melvitia.Configuration.Types.Resources;
	using Melvitia.Types;

    [Serializable, XmlRoot("DataLink")]
    public class DataLinkMultilogger : OnConfigurationModelBase, System.ComponentModel.IDataErrorInfo, IConfigurationValidation
    {
		#region bool members

		private const string ENABLED = "Enabled";

		[XmlElement("Enabled")]
		public bool Enabled
		{
			get
			{
				return boolMembers[ENABLED];
			}
			set
			{
				Setter(ENABLED, value);
			}
		}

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

		#region Int members

        private const string PORT = "Port";
        
        [XmlElement("Port")]
		public int Port 
            { 
            get
            {
                return intMembers[PORT];
            }
            set
            {
                Setter(PORT, value);
            }
        }

        private const string INTERVAL = "Interval";

        [XmlElement("Interval")]
		public int Interval 
        { 
            get
            {
                return intMembers[INTERVAL];
            }
            set
            {
                Setter(INTERVAL, value);
                // Notifies RecordDownloadInterval too, because its validation result depends on
                // Interval; without this, an error shown on the other field would go stale.
                OnPropertyChanged(RECORD_DOWNLOAD_INTERVAL);
            }
        }

		private const string RECORD_DOWNLOAD_INTERVAL = "RecordDownloadInterval";

        [XmlElement("RecordDownloadInterval")]
		public int RecordDownloadInterval 
        { 
            get
            {
                return intMembers[RECORD_DOWNLOAD_INTERVAL];
            }
            set
            {
                Setter(RECORD_DOWNLOAD_INTERVAL, value);
                // The mirror of the Interval setter: it re-raises Interval so that field's
                // validation is queried again.
                OnPropertyChanged(INTERVAL);
            }
        }

        /// <summary>
        /// Derived and never stored. A RecordDownloadInterval of 0 means disabled, and any positive
        /// value means enabled.
        /// </summary>
        public bool RecordDownloadEnabled
        {
			get
			{
				return RecordDownloadInterval > 0;
			}
        }
		#endregion

		#region Other members
		private const string ERASE_MEMORY = "EraseMemory";

        [XmlElement("EraseMemory")]
		public bool EraseMemory 
		{ 
			get
			{
				return boolMembers[ERASE_MEMORY];
			}
			set
			{
				Setter(ERASE_MEMORY, value);
			}
		}

        private const string DATABASE_KEY = "DatabaseKey";
		
        [XmlElement("DatabaseKey")]
		public string DatabaseKey 
		{ 
			get
			{
				return stringMembers[DATABASE_KEY];
			}
			set
			{
				Setter(DATABASE_KEY, value);
			}
		}
		#endregion

		#region Initialization methods
		private void Initialize()
		{
			boolMembers.Add(ENABLED, false);
			boolMembers.Add(ASYNCHRONOUS_CONNECTION, false); 
			stringMembers.Add(ADDRESS, "");			
			// Defaults: port 10002, Interval 300, record download off (0), empty address and
			// database key.
			intMembers.Add(PORT, 10002);			
			intMembers.Add(INTERVAL, 300);
			intMembers.Add(RECORD_DOWNLOAD_INTERVAL, 0);			
			boolMembers.Add(ERASE_MEMORY, false);
			stringMembers.Add(DATABASE_KEY, "");

            // Created here so that Validate and the indexer always have an error list to use once
            // the constructor has run.
            ValidationError = new ValidationError();
		}
		#endregion

        #region Validation methods
        /// <summary>
        /// PORT is listed, but GetValidationError has no case for it, so it always yields null.
        /// </summary>
        private readonly string[] validatedProperties = new string[] {
            ADDRESS, PORT, INTERVAL, RECORD_DOWNLOAD_INTERVAL, DATABASE_KEY };

		#region IDataErrorInfo implementation

		[XmlIgnore]
		public string Error
		{
			get
			{
				// Object-level errors are never reported; all errors come through the per-property
				// indexer.
				return null;
			}
		}

		[XmlIgnore]
		public string this[string propertyName]
		{
			get
			{
                // UI bindings validate one property at a time through this indexer, using the
                // userInterfaceValidation mode.
                return GetValidationError(propertyName, ValidationType.userInterfaceValidation);
			}
		}
		#endregion
		#endregion
			
		#region Validation methods modified implementation
		[XmlIgnore]
        public ValidationError ValidationError { get; set; }

        /// <summary>
        /// Returns an error message or null. Any property without a case, including unknown names,
        /// returns null. aType is not used here.
        /// </summary>
        public string GetValidationError(string aProperty, ValidationType aType)
        {
            string validateString = null;

            switch (aProperty)
            {
                case ADDRESS:
                    validateString = ConfigurationValidation.ValidateString(Address, 59, DevType.Assets);
                    break;
                case INTERVAL:
                    validateString = ValidateInterval();
                    break;
                case RECORD_DOWNLOAD_INTERVAL:
                    validateString = ValidateRecordDownloadInterval();
                    break;
                case DATABASE_KEY:
                    validateString = ConfigurationValidation.ValidateString(DatabaseKey, 45, DevType.Assets);
                    break;
            }

            return validateString;
        }

        private string ValidateInterval()
        {
            // Skipped when RecordDownloadInterval is 0. Example: Interval 300 and
            // RecordDownloadInterval 4 give 300 > 240, so this is an error; with
            // RecordDownloadInterval 5, 300 > 300 is false, so it passes.
            if (RecordDownloadInterval != 0 && Interval > RecordDownloadInterval*60)
            {
               return StrLocal.ExcMessage16;
            }

            return null;
        }
		
        private string ValidateRecordDownloadInterval()
        {
            // Same condition as ValidateInterval, but it returns the message meant for the
            // RecordDownloadInterval field.
            if (RecordDownloadInterval != 0 && Interval > RecordDownloadInterval*60)
            {
               return StrLocal.ExcMessage17;
            }

            return null;
        }

        public bool Validate()
        {
            // Cleared first so that errors from an earlier run do not add up with new ones.
            ValidationError.ErrorList.Clear();
            return ConfigurationValidation.IsValid(validatedProperties, GetValidationError, ValidationError);
        }
        #endregion

        #region Constructors
		public DataLinkMultilogger(Configuration parentConfiguration)
            : base(parentConfiguration)
        {
            Initialize();
        }
		#endregion
    }
}
