using System.Text.RegularExpressions;
using Melvitia.Types;

namespace Melvitia.Configuration.Types
{
    /// <summary>
    /// Gives the error of one property, or null when it is valid.
    /// </summary>
    public delegate string ValidationProcedure(string aProperty, ValidationType aType);

    /// <summary>
    /// The checks the configuration parts share.
    /// </summary>
    public static class ConfigurationValidation
    {
        #region Constants
        private const string EMAIL_PATTERN = @"^[^@\s]+@[^@\s]+\.[^@\s]+$";
        private const string IP_ADDRESS_PATTERN = @"^((25[0-5]|2[0-4]\d|1\d\d|[1-9]?\d)\.){3}(25[0-5]|2[0-4]\d|1\d\d|[1-9]?\d)$";
        #endregion

        #region Methods
        /// <summary>
        /// Asks aProcedure about each property for the whole object and adds each error to
        /// aValidationError. True when aValidationError holds no error afterwards, so errors that
        /// a procedure adds itself (from nested parts) count too, and errors left from an earlier
        /// run count unless the caller cleared them.
        /// </summary>
        public static bool IsValid(string[] aProperties, ValidationProcedure aProcedure, ValidationError aValidationError)
        {
            foreach (string property in aProperties)
            {
                string error = aProcedure(property, ValidationType.globalClassValidation);
                if (!string.IsNullOrEmpty(error))
                    aValidationError.AddError(property, error);
            }
            return aValidationError.ErrorList.Count == 0;
        }

        /// <summary>
        /// The error of a text longer than aMaxLength characters the device aDevType holds; null
        /// (no text) is valid.
        /// </summary>
        public static string ValidateString(string aValue, int aMaxLength, DevType aDevType)
        {
            if (aValue != null && aValue.Length > aMaxLength)
                return string.Format("The text is longer than {0} characters.", aMaxLength);
            return null;
        }

        /// <summary>
        /// The error of an e-mail address that is too long or not of the form name@domain.tld;
        /// an empty address is valid when aEmptyAllowed.
        /// </summary>
        public static string ValidateEmailSyntax(string aValue, int aMaxLength, bool aEmptyAllowed)
        {
            if (string.IsNullOrEmpty(aValue))
                return aEmptyAllowed ? null : "The e-mail address is missing.";
            return ValidateString(aValue, aMaxLength, DevType.Assets)
                ?? (Regex.IsMatch(aValue, EMAIL_PATTERN) ? null : "Invalid e-mail address.");
        }

        /// <summary>
        /// aError unless aValue is an IPv4 address of four dotted numbers 0 to 255.
        /// </summary>
        public static string ValidateIPAddress(string aValue, string aError)
        {
            return aValue != null && Regex.IsMatch(aValue, IP_ADDRESS_PATTERN) ? null : aError;
        }
        #endregion
    }
}
