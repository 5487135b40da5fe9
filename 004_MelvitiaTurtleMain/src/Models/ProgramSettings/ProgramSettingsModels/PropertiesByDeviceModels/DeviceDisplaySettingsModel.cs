using System;
using Melvitia.Configuration.Types;
using Melvitia.Turtle.Main.Resources;

namespace Melvitia.Turtle.Main.Models.ProgramSettings.ProgramSettingsModels.PropertiesByDeviceModels
{
    /// <summary>
    /// Model with the necessary display settings.
    /// </summary>
    [Serializable]
    public class DeviceDisplaySettingsModel : SerializedValidationModelBase
    {
        private UInt16 defaultRefreshInterval;
        private Int32 defaultGraphRange;

        /// <summary>
        /// The default display refresh interval.
        /// </summary>
        public UInt16 DefaultRefreshInterval
        {
            get => defaultRefreshInterval;
            set
            {
                defaultRefreshInterval = value;
                OnPropertyChanged(nameof(DefaultRefreshInterval));
            }
        }

        /// <summary>
        /// The default graph range.
        /// </summary>
        public Int32 DefaultGraphRange
        {
            get => defaultGraphRange;
            set
            {
                // Assigning an equal value raises no PropertyChanged.
                if (defaultGraphRange == value) return;

                defaultGraphRange = value;
                OnPropertyChanged(nameof(DefaultGraphRange));
            }
        }

        private readonly String[] validatedProperties =
            { nameof(DefaultRefreshInterval), nameof(DefaultGraphRange) };

        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceDisplaySettingsModel"/>.
        /// </summary>
        public DeviceDisplaySettingsModel()
        {
            defaultRefreshInterval = 10;
            // The default graph range is 3600.
            defaultGraphRange = 3600;
        }

        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns>
        /// New copy of this instance.
        /// </returns>
        public override Object Clone()
        {
            // Both fields are value types, so the clone is independent.
            return (DeviceDisplaySettingsModel) MemberwiseClone();
        }

        /// <summary>
        /// Copies from the specified device display settings model from.
        /// </summary>
        /// <param name="aFrom">
        /// From what to copy.
        /// </param>
        public void CopyFrom(DeviceDisplaySettingsModel aFrom)
        {
            DefaultRefreshInterval = aFrom.DefaultRefreshInterval;
            DefaultGraphRange = aFrom.DefaultGraphRange;
        }

        /// <summary>
        /// Gets the validation error for the specified property.
        /// </summary>
        /// <param name="aPropertyName">
        /// Name of the property.
        /// </param>
        /// <param name="aValidationType">
        /// Type of the validation.
        /// </param>
        /// <returns>
        /// Null if property is valid, otherwise error text.
        /// </returns>
        public override String GetValidationError(String aPropertyName,
            ValidationType aValidationType)
        {
            String errorText = null;

            // Properties not listed in the switch always come back as null, which means valid.
            switch (aPropertyName)
            {
                case nameof(DefaultRefreshInterval):
                    if (DefaultRefreshInterval == 0)
                    {
                        errorText = StrLocal.FixMainRefreshIntervalMustBePositive;
                    }

                    break;
                case nameof(DefaultGraphRange):
                    if (DefaultGraphRange == 0)
                    {
                        errorText = StrLocal.FixMainGraphRangeMustBePositive;
                    }

                    break;
            }

            return errorText;
        }

        /// <summary>
        /// Validates this instance.
        /// </summary>
        /// <returns>
        /// True if valid.
        /// </returns>
        public override Boolean Validate()
        {
            // The error list is not cleared here before validating.
            return Configuration.Types.ConfigurationValidation.IsValid(validatedProperties, GetValidationError,
                ValidationError);
        }
    }
}
