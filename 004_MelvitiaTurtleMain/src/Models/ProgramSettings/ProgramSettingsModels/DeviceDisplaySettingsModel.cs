/*
 * Keeps a per-device default refresh interval and graph range, with change notification and
 * validation. Validate hands the names in validatedProperties and GetValidationError to
 * ConfigurationValidation.IsValid, together with this model's ValidationError. GetValidationError
 * flags a zero value in either property with a localized message. Clone is shallow, and CopyFrom
 * copies through the setters.
 */
using Melvitia.Configuration.Types;
using System;

namespace Melvitia.Turtle.Main.Models.ProgramSettings.ProgramSettingsModels
{
    [Serializable]
    public class DeviceDisplaySettingsModel : SerializedValidationModelBase
    {
        private ushort defaultRefreshInterval;
        private Int32 defaultGraphRange;

        public ushort DefaultRefreshInterval
        {
            get { return defaultRefreshInterval; }
            set
            {
                defaultRefreshInterval = value;
                OnPropertyChanged("DefaultRefreshInterval");
            }
        }

        public Int32 DefaultGraphRange 
        {
            get { return defaultGraphRange; }
            set
            {
                // Skips both the assignment and the notification when the value is unchanged;
                // DefaultRefreshInterval has no such check and notifies on every set.
                if (defaultGraphRange == value)
                    return;

                defaultGraphRange = value;
                OnPropertyChanged("DefaultGraphRange");
            }
        }

        /// <summary>
        /// These names must match the case labels in GetValidationError; a name with no matching
        /// case yields no error.
        /// </summary>
        private readonly string[] validatedProperties = new string[] { "DefaultRefreshInterval", "DefaultGraphRange" };

        public DeviceDisplaySettingsModel()
        {
            this.defaultRefreshInterval = 10;
            this.defaultGraphRange = 3600;
        }

        public override object Clone()
        {
            var result = (DeviceDisplaySettingsModel)this.MemberwiseClone();
            return result;
        }

        public void CopyFrom(DeviceDisplaySettingsModel aFrom)
        {
            this.DefaultRefreshInterval = aFrom.DefaultRefreshInterval;
            this.DefaultGraphRange = aFrom.DefaultGraphRange;
        }

        /// <summary>
        /// aValidationType is not consulted, so each check depends only on the current field value.
        /// Returns null when the property is valid or is not one of the two handled names.
        /// </summary>
        public override string GetValidationError(string aPropertyName, ValidationType aValidationType)
        {
            string error = null;

            switch (aPropertyName)
            {
                case "DefaultRefreshInterval":

                    if (this.defaultRefreshInterval == 0)
                    {
                        error = Melvitia.Turtle.Main.Resources.StrLocal.FixMainRefreshIntervalMustBePositive;
                    }

                    break;

                case "DefaultGraphRange":

                    if (this.defaultGraphRange == 0)
                    {
                        error = Melvitia.Turtle.Main.Resources.StrLocal.FixMainGraphRangeMustBePositive;
                    }

                    break;

            }

            return error;
        }

        public override bool Validate()
        {
            return ConfigurationValidation.IsValid(validatedProperties, new ValidationProcedure(GetValidationError), ValidationError);
        }
    }
}
