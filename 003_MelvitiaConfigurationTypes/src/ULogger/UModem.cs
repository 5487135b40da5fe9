/*
 * Holds modem, SMS and GPRS settings for a logger configuration. Scalar values live in the base
 * class's typed member tables, and nested objects are plain properties. InitializeMembers seeds
 * the defaults from the constructor, and each getter reads a key added there. GetValidationError
 * checks some of the settings and serves two callers: the IDataErrorInfo indexer used by UI
 * binding, and Validate. Validate clears the error list, then hands the property list and this
 * validator to ConfigurationValidation.IsValid.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Text.RegularExpressions;
using Melvitia.Configuration.Types.Resources;

namespace Melvitia.Configuration.Types.ULogger
{
    public class UModem: OnConfigurationModelBase, IDataErrorInfo, IConfigurationValidation
    {
        /// <summary>
        /// Upper bound used by ValidateMaxPerDay for both daily SMS limits, so 1000 is accepted and
        /// 1001 is rejected.
        /// </summary>
        private const int CONST_VALIDATION_MAX_SMS_PER_DAY_RANGE_MAX_VALUE = 1000;

        public SMSAliasModeEnum SMSAliasMode
        {
            get { return (SMSAliasModeEnum)byteMembers["SMSAliasMode"]; }
            set { Setter("SMSAliasMode", (byte)value); }
        }

        public ObservableCollection<MsgRecipient> SMSRecipients { get; set; }

        public bool AlarmSMSRepeating
        {
            get { return boolMembers["AlarmSMSRepeating"]; }
            set { Setter("AlarmSMSRepeating", value); }
        }

        public byte AlarmSMSRepeatingInterval
        {
            get { return byteMembers["AlarmSMSRepeatingInterval"]; }
            set { Setter("AlarmSMSRepeatingInterval", value); }
        }

        public MsgSending SystemAlarmSMSRecipients { get; set; }

        public MsgSending MemoryLimitAlarmSMSRecipients { get; set; }

        public KeepAliveSMS KeepAliveSMS { get; set; }

        public bool SMSSendingLimitEnabled
        {
            get { return boolMembers["SMSSendingLimitEnabled"]; }
            set { Setter("SMSSendingLimitEnabled", value); }
        }

        public bool SMSSendingBattLimitEnabled
        {
            get { return boolMembers["SMSSendingBattLimitEnabled"]; }
            set { Setter("SMSSendingBattLimitEnabled", value); }
        }

        public int SMSSendingMaxPerDay
        {
            get { return intMembers["SMSSendingMaxPerDay"]; }
            set { Setter("SMSSendingMaxPerDay", value); }
        }

        public int SMSSendingMaxPerDayWithBattery
        {
            get { return intMembers["SMSSendingMaxPerDayWithBattery"]; }
            set { Setter("SMSSendingMaxPerDayWithBattery", value); }
        }

        public bool UseSIM
        {
            get { return boolMembers["UseSIM"]; }
            set { Setter("UseSIM", value); }
        }

        public bool SupportSMS
        {
            get { return boolMembers["SupportSMS"]; }
            set { Setter("SupportSMS", value); }
        }

        public string SIMPin
        {
            get { return stringMembers["SIMPin"]; }
            set { Setter("SIMPin", value); }
        }

        public string APN
        {
            get { return stringMembers["APN"]; }
            set { Setter("APN", value); }
        }

        public string Login
        {
            get { return stringMembers["Login"]; }
            set { Setter("Login", value); }
        }

        public string Password
        {
            get { return stringMembers["Password"]; }
            set { Setter("Password", value); }
        }

        public Json Gprs { get; set; }

        #region IDataErrorInfo

        public string Error
        {
            // No object-level error is reported; errors are given per property through the
            // indexer.
            get { return null; }
        }

        public string this[string propertyName]
        {
            // Binding calls this once per property. Any property without a case in
            // GetValidationError's switch returns null, which means no error.
            get { return GetValidationError(propertyName, ValidationType.userInterfaceValidation); }
        }

        #endregion

        #region IConfigurationValidation

        public ValidationError ValidationError { get; set; }

        public virtual string GetValidationError(string aProperty, ValidationType aType)
        {
            string errorResult = null;

            switch(aProperty)
            {
                case "SMSSendingMaxPerDay":
                    errorResult = ValidateMaxPerDay(SMSSendingMaxPerDay);
                    break;
                case "SMSSendingMaxPerDayWithBattery":
                    errorResult = ValidateMaxPerDay(SMSSendingMaxPerDayWithBattery);
                    break;
                // Both PIN checks run in order, and a failed length check overwrites the earlier
                // result. For example, "12a45" fails both checks and reports the length message.
                case "SIMPin":
                    if (!Regex.IsMatch(SIMPin, @"^\d+$"))
                        errorResult = StrLocal.PINNumber0To9999;

                    if (SIMPin.Length > 4)
                        errorResult = StrLocal.ExcMessage20;
                    break;
            }

            return errorResult;
        }

        #endregion

        /// <summary>
        /// These names are passed to ConfigurationValidation.IsValid together with
        /// GetValidationError as the per-property validator.
        /// </summary>
        readonly string[] validatedProperties = new string[]{"SMSSendingMaxPerDay", "SMSSendingMaxPerDayWithBattery", "SMSRecipients"
            , "SIMPin"};

        public virtual bool Validate()
        {
            // Clearing first keeps errors from an earlier run out of this result. ValidationError
            // is created in InitializeMembers, so it is set unless it is replaced through its
            // public setter.
            ValidationError.ErrorList.Clear();

            return ConfigurationValidation.IsValid(validatedProperties, GetValidationError, ValidationError);
        }

        private string ValidateMaxPerDay(int aValue)
        {
            string error = null;

            // The range is 0 to 1000 inclusive. For example, 500 and 1000 pass, while -1 and 1001
            // return the localized message formatted with 1000.
            if (aValue < 0 || aValue > CONST_VALIDATION_MAX_SMS_PER_DAY_RANGE_MAX_VALUE)
                error = String.Format(StrLocal.ExcMessage35, CONST_VALIDATION_MAX_SMS_PER_DAY_RANGE_MAX_VALUE);

            return error;
        }

        #region Constructor

        public UModem(Configuration aParentConfiguration) : base(aParentConfiguration)
        {
            InitializeMembers();
        }

        #endregion

        #region Private Methods

        private void InitializeMembers()
        {
            // Every key that a getter reads is added here, so the getters depend on the
            // constructor running this first.
            byteMembers.Add("SMSAliasMode", (byte)SMSAliasModeEnum.SMSAliasModeEnum_MELVITIA_ID);

            SMSRecipients = new ObservableCollection<MsgRecipient>();

            boolMembers.Add("AlarmSMSRepeating", true);

            SystemAlarmSMSRecipients = new MsgSending(parentConfiguration);
            MemoryLimitAlarmSMSRecipients = new MsgSending(parentConfiguration);
            KeepAliveSMS = new KeepAliveSMS(parentConfiguration);

            byteMembers.Add("AlarmSMSRepeatingInterval", (byte)8);
            boolMembers.Add("SMSSendingLimitEnabled", false);
            boolMembers.Add("SMSSendingBattLimitEnabled", false);
            // The defaults 500 and 50 fall inside ValidateMaxPerDay's 0 to 1000 range, and the
            // default PIN "0000" passes both PIN checks.
            intMembers.Add("SMSSendingMaxPerDay", 500);
            intMembers.Add("SMSSendingMaxPerDayWithBattery", 50);
            boolMembers.Add("UseSIM", false);
            boolMembers.Add("SupportSMS", true);
            stringMembers.Add("SIMPin", "0000");
            stringMembers.Add("APN", "internet");
            stringMembers.Add("Login", "");
            stringMembers.Add("Password", "");
            Gprs = new Json(parentConfiguration);
            // Validate needs this object to exist before it can clear its error list.
            ValidationError = new ValidationError();
        }

        #endregion
    }
}
