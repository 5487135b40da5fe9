using System;

namespace Melvitia.Turtle.Main.Models.ProgramSettings.ProgramSettingsModels.PropertiesByDeviceModels
{
    /// <summary>Model for device configuration settings</summary>
    [Serializable]
    public class DeviceConfigurationSettingsModel : SerializedValidationModelBase
    {
        private Boolean editModeDialogEnabled;

        private Byte editModeTimeout;

        private Byte editModeExitDialogTimeout;

        /// <summary>
        /// Is edit mode dialog enabled.
        /// </summary>
        public Boolean EditModeDialogEnabled
        {
            // The getter returns a constant, so the value stored by the setter is never read back
            // through this property.
            get => false;
            set
            {
                editModeDialogEnabled = value;
                OnPropertyChanged(nameof(EditModeDialogEnabled));
            }
        }

        /// <summary>
        /// Timeout to exit edit mode.
        /// </summary>
        public Byte EditModeTimeout
        {
            get => editModeTimeout;
            set
            {
                editModeTimeout = value;
                OnPropertyChanged(nameof(EditModeTimeout));
            }
        }

        /// <summary>
        /// Timeout to exit edit mode when edit mode dialog is opened.
        /// </summary>
        public Byte EditModeExitDialogTimeout
        {
            get => editModeExitDialogTimeout;
            set
            {
                editModeExitDialogTimeout = value;
                OnPropertyChanged(nameof(EditModeExitDialogTimeout));
            }
        }

        /// <summary>Initializes a new instance of the <see cref="DeviceConfigurationSettingsModel"/>.</summary>
        public DeviceConfigurationSettingsModel()
        {
            editModeDialogEnabled = false;
            // The edit mode timeout defaults to 10 seconds and the exit dialog timeout to 60
            // seconds.
            editModeTimeout = 10; // Seconds
            editModeExitDialogTimeout = 60; // Seconds
        }

        /// <summary>Clone this object to the new object.</summary>
        /// <returns>Returns a deep copy of this object.</returns>
        public override Object Clone()
        {
            return MemberwiseClone();
        }

        /// <summary>Copy data from another object.</summary>
        /// <param name="aFrom">Source object.</param>
        public void CopyFrom(DeviceConfigurationSettingsModel aFrom)
        {
            // Copying reads the source getter, so EditModeDialogEnabled always copies as false
            // whatever the source stored.
            EditModeDialogEnabled = aFrom.EditModeDialogEnabled;
            EditModeTimeout = aFrom.EditModeTimeout;
            EditModeExitDialogTimeout = aFrom.EditModeExitDialogTimeout;
        }
    }
}
