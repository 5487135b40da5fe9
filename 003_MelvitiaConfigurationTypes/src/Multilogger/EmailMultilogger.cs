/*
 * Adds the device's own SMTP settings, notice texts and recipient groups on top of the inherited
 * Email settings. Most values live in the inherited bool and string stores under the key
 * constants, and Initialize seeds them. Two flags, alarm repetition and keep-alive, are held in
 * private fields instead. Their setters run through parentConfiguration.FuncIsEditMode, and in
 * edit mode they also set a matching repetition interval. Validation runs the base checks first,
 * then the local string checks. GetValidationError falls back to the base class for anything it
 * does not reject itself.
 */
namespace Melvitia.Configuration.Types.Multilogger
{
	using System;
	using System.Xml.Serialization;
	using Melvitia.Configuration.Types.Resources;
	using Melvitia.Types;

    [XmlRoot("Email")]
    [Serializable()]
    public class EmailMultilogger : Email
    {
        #region bool members

        /// <summary>
        /// Backing fields for the two edit-mode flags. They are not in boolMembers, so Initialize
        /// does not seed them, and they start as false.
        /// </summary>
        private bool channelAlarmRepetitionEnabled;
        private bool keepAliveEnabled;
        private const string SMTP_AUTH = "SMTPAuth";
		/// <summary>
		/// Public so that other code can refer to the ReducedEmails key by name.
		/// </summary>
		public const string REDUCED_EMAILS = "ReducedEmails";
        #endregion

        #region string members

        private const string ADDRESS = "Address";
        private const string USER_NAME = "UserName";
        private const string PASSWORD = "Password";
        private const string FROM = "From";
        private const string CUSTOMIZED_ALARM_NOTICE = "CustomizedAlarmNotice";
        private const string CUSTOMIZED_CLEAR_NOTICE = "CustomizedClearNotice";
        private const string CUSTOMIZED_SYSTEM_NOTICE = "CustomizedSystemNotice";
        private const string CUSTOMIZED_MEMORY_NOTICE = "CustomizedMemoryNotice";
        #endregion

        #region Local modified properties constants
        private const string PROP_NAME_ALARM_REPETITION_ENABLED = "ChannelAlarmRepetitionEnabled";
        private const string PROP_NAME_ALARM_REPETITION_INTERVAL = "ChannelAlarmRepetitionInterval";
        private const string PROP_NAME_KEEP_ALIVE_ENABLED = "KeepAliveEnabled";
		/// <summary>
		/// Public key for the keep-alive interval, shared with code outside this class.
		/// </summary>
		public const  string PROP_NAME_KEEP_ALIVE_REPETITION_INTERVAL = "KeepAliveRepetitionInterval";
        #endregion

        #region Boolean member methods
        public bool SMTPAuth
        {
            get
            {
                return boolMembers[SMTP_AUTH];
            }
            set
            {
                Setter(SMTP_AUTH, value);
            }
        }

		public bool ReducedEmails
		{
			get
			{
				return boolMembers[REDUCED_EMAILS];
			}
			set
			{
				Setter(REDUCED_EMAILS, value);
			}
		}
        #endregion

        #region String member methods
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

        public string UserName
        {
            get
            {
                return stringMembers[USER_NAME];
            }
            set
            {
                Setter(USER_NAME, value);
            }
        }

        public string Password
        {
            get
            {
                return stringMembers[PASSWORD];
            }
            set
            {
                Setter(PASSWORD, value);
            }
        }

        public string From
        {
            get
            {
                return stringMembers[FROM];
            }
            set
            {
                Setter(FROM, value);
            }
        }

        public string CustomizedAlarmNotice
        {
            get
            {
                return stringMembers[CUSTOMIZED_ALARM_NOTICE];
            }
            set
            {
                Setter(CUSTOMIZED_ALARM_NOTICE, value);
            }
        }

        public string CustomizedClearNotice
        {
            get
            {
                return stringMembers[CUSTOMIZED_CLEAR_NOTICE];
            }
            set
            {
                Setter(CUSTOMIZED_CLEAR_NOTICE, value);
            }
        }

        public string CustomizedSystemNotice
        {
            get
            {
                return stringMembers[CUSTOMIZED_SYSTEM_NOTICE];
            }
            set
            {
                Setter(CUSTOMIZED_SYSTEM_NOTICE, value);
            }
        }

        public string CustomizedMemoryNotice
        {
            get
            {
                return stringMembers[CUSTOMIZED_MEMORY_NOTICE];
            }
            set
            {
                Setter(CUSTOMIZED_MEMORY_NOTICE, value);
            }
        }
        #endregion

        #region Properties

        /// <summary>
        /// Separate recipient groups, each created in Initialize with the same parentConfiguration.
        /// </summary>
        public MsgSending MemoryOccupancyAlarmRecipients { get; set; }
        public MsgSending SystemErrorAlarmRecipients { get; set; }
        public MsgSending KeepAliveRecipients { get; set; }
        #endregion

        #region Initialization methods
        private void Initialize()
        {
            // Seeds every dictionary key that the getters read. The two repetition intervals start
            // at 0, which matches both flags starting as false.
            boolMembers.Add(SMTP_AUTH, false);
			boolMembers.Add(REDUCED_EMAILS, false);
            stringMembers.Add(ADDRESS, "smtp.example.com");
            stringMembers.Add(USER_NAME, "");
            stringMembers.Add(PASSWORD, "");
            stringMembers.Add(FROM, "");
            stringMembers.Add(CUSTOMIZED_ALARM_NOTICE, "");
            stringMembers.Add(CUSTOMIZED_CLEAR_NOTICE, "");
            stringMembers.Add(CUSTOMIZED_MEMORY_NOTICE, "");
            stringMembers.Add(CUSTOMIZED_SYSTEM_NOTICE, "");
            intMembers.Add(PROP_NAME_ALARM_REPETITION_INTERVAL, 0);
            intMembers.Add(PROP_NAME_KEEP_ALIVE_REPETITION_INTERVAL, 0);
            // Port and Enabled are inherited properties, so these assignments go through the base
            // class rather than the local stores.
            Port = 25;
            Enabled = false;
            MemoryOccupancyAlarmRecipients = new MsgSending(parentConfiguration);
            SystemErrorAlarmRecipients = new MsgSending(parentConfiguration);
            KeepAliveRecipients = new MsgSending(parentConfiguration);
        }

		#endregion

        #region Validation methods
        /// <summary>
        /// PASSWORD and SMTP_AUTH are not listed, so no local check runs for them.
        /// </summary>
        private readonly string[] validatedProperties = new string[] {
            ADDRESS, USER_NAME,
            FROM, 
            CUSTOMIZED_ALARM_NOTICE, CUSTOMIZED_CLEAR_NOTICE, CUSTOMIZED_MEMORY_NOTICE, CUSTOMIZED_SYSTEM_NOTICE };

        public override bool Validate()
        {
            // Short-circuits: if the base validation fails, the local string properties are not
            // checked at all.
            return base.Validate() && ConfigurationValidation.IsValid(validatedProperties, GetValidationError, ValidationError);
        }

        public override string GetValidationError(string aPropertyName, ValidationType aValidationType)
        {
            string validateString = null;

            switch (aPropertyName)
            {
                case ADDRESS:
                    // Each string check here passes 32 along with the value. FROM uses the
                    // email-syntax check instead of the plain string check.
                    validateString = ConfigurationValidation.ValidateString(Address, 32, DevType.Assets);
                    break;
                case USER_NAME:
                    validateString = ConfigurationValidation.ValidateString(UserName, 32, DevType.Assets);
                    break;
                case FROM:
                    validateString = ConfigurationValidation.ValidateEmailSyntax(From, 32, true);
                    break;
                case CUSTOMIZED_ALARM_NOTICE:
                    validateString = ConfigurationValidation.ValidateString(CustomizedAlarmNotice, 32, DevType.Assets);
                    break;
                case CUSTOMIZED_CLEAR_NOTICE:
                    validateString = ConfigurationValidation.ValidateString(CustomizedClearNotice, 32, DevType.Assets);
                    break;
                case CUSTOMIZED_SYSTEM_NOTICE:
                    validateString = ConfigurationValidation.ValidateString(CustomizedSystemNotice, 32, DevType.Assets);
                    break;
                case CUSTOMIZED_MEMORY_NOTICE:
                    validateString = ConfigurationValidation.ValidateString(CustomizedMemoryNotice, 32, DevType.Assets);
                    break;
            }

            // A null local result, whether from a passed check or an unmatched name, defers to the
            // base class. So a property can still fail on a base rule after passing here.
            return validateString ?? base.GetValidationError(aPropertyName, aValidationType);
        }
        #endregion

        #region Constructors
        public EmailMultilogger(Configuration parentConfiguration)
            : base(parentConfiguration)
        {
            Initialize();
        }

		#endregion

        #region Properties with modified setter
        public bool ChannelAlarmRepetitionEnabled
        {
            get
            {
                return channelAlarmRepetitionEnabled;
            }
            set
            {
                // The first delegate applies the change; the second only re-raises the
                // notification, so bound controls re-read the unchanged value.
                parentConfiguration.FuncIsEditMode(
                            // Edit mode
                            () =>
                            {
                                channelAlarmRepetitionEnabled = value;
                                // Enabling sets the repetition interval to 600, and disabling sets
                                // it to 0. The interval is set through its own Setter before the
                                // flag's notification is raised.
                                ChannelAlarmRepetitionInterval = value ? 600 : 0;
                                OnPropertyChanged(PROP_NAME_ALARM_REPETITION_ENABLED);
                                // Records the time of the change on the parent configuration,
                                // because this setter bypasses Setter for the flag itself.
                                parentConfiguration.TimeOfLastPropertyChanged = DateTime.Now;
                            },
                            // Readonly mode
                            () =>
                            {
                                OnPropertyChanged(PROP_NAME_ALARM_REPETITION_ENABLED);
                            });
            }
        }

        public int ChannelAlarmRepetitionInterval
        {
            get
            {
                return intMembers[PROP_NAME_ALARM_REPETITION_INTERVAL];
            }
            set
            {
                Setter(PROP_NAME_ALARM_REPETITION_INTERVAL, value);
            }
        }

        public bool KeepAliveEnabled
        {
            get
            {
                return keepAliveEnabled;
            }
            set
            {
                parentConfiguration.FuncIsEditMode(
                            // Edit mode
                            () =>
                                {
                                    keepAliveEnabled = value;
                                    // Same pattern as ChannelAlarmRepetitionEnabled, but enabling
                                    // sets 3600 instead of 600.
                                    KeepAliveRepetitionInterval = value ? 3600 : 0;
                                    OnPropertyChanged(PROP_NAME_KEEP_ALIVE_ENABLED);
                                    parentConfiguration.TimeOfLastPropertyChanged = DateTime.Now;
                                },
                            // Readonly mode
                            () =>
                                {
                                    OnPropertyChanged(PROP_NAME_KEEP_ALIVE_ENABLED);
                                });
            }
        }

        public int KeepAliveRepetitionInterval
        {
            get
            {
                return intMembers[PROP_NAME_KEEP_ALIVE_REPETITION_INTERVAL];
            }
            set
            {
                Setter(PROP_NAME_KEEP_ALIVE_REPETITION_INTERVAL, value);
            }
        }
        #endregion
    }
}
