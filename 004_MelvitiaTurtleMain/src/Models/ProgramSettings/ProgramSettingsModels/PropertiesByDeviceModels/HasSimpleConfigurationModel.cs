using System;

namespace Melvitia.Turtle.Main.Models.ProgramSettings.ProgramSettingsModels.PropertiesByDeviceModels
{
    /// <summary>Model for devices which has simple/advanced configuration.</summary>
    [Serializable]
    public class HasSimpleConfigurationModel : SerializedValidationModelBase
    {
        private ConfModeEnum confModeSettings;
        private Boolean isAdvancedMode;

        /// <summary>Gets or sets selected simple/advanced setting.</summary>
        public ConfModeEnum ConfModeSettings
        {
            get => confModeSettings;
            set
            {
                confModeSettings = value;

                OnPropertyChanged(nameof(ConfModeSettings));
            }
        }

        /// <summary>Get which mode is active now.</summary>
        public Boolean IsAdvancedMode
        {
            get
            {
                switch (ConfModeSettings)
                {
                    case ConfModeEnum.Advanced:
                        return true;
                    case ConfModeEnum.Simple:
                        return false;
                    case ConfModeEnum.ByLastSession:
                        return isAdvancedMode;
                    default:
                        // Any value not listed is treated as advanced.
                        return true; // Advanced configuration mode will be default.
                }
            }
            set
            {
                // In fixed modes the assignment is ignored, because the mode itself decides the
                // result.
                if (ConfModeSettings == ConfModeEnum.ByLastSession)
                {
                    isAdvancedMode = value;
                }

            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="HasSimpleConfigurationModel"/>.
        /// </summary>
        public HasSimpleConfigurationModel()
        {
            confModeSettings = ConfModeEnum.Advanced;

            // The mode is already Advanced here, so this assignment is ignored and the stored flag
            // stays false. The getter still returns true.
            IsAdvancedMode = true; // Advanced configuration mode will be default.
        }

        /// <summary>Clones this instance.</summary>
        /// <returns>
        /// New copy of this instance.
        /// </returns>
        public override Object Clone()
        {
            return (HasSimpleConfigurationModel)MemberwiseClone();
        }

        /// <summary>Copy settings of advanced/simple mode.</summary>
        /// <param name="aFrom">The configuration will be copied from.</param>
        internal virtual void CopyFrom(HasSimpleConfigurationModel aFrom)
        {
            // The mode must be copied first so that the following flag copy is kept when the
            // source is ByLastSession.
            ConfModeSettings = aFrom.ConfModeSettings;
            IsAdvancedMode = aFrom.IsAdvancedMode;
        }
    }
}
