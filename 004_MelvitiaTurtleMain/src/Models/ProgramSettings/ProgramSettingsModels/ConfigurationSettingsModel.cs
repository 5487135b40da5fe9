/*
 * Holds three edit-mode settings, a flag and two byte timeouts, as a serializable model whose
 * setters each raise a property-changed notification for bound views. The constructor sets the
 * defaults, Clone makes a shallow copy, and CopyFrom writes another instance's values into this
 * one through the public setters.
 */
using System;
using System.Xml.Serialization;

namespace Melvitia.Turtle.Main.Models.ProgramSettings.ProgramSettingsModels
{
    [Serializable]
    public class ConfigurationSettingsModel : SerializedValidationModelBase
    {
        private bool editModeDialogEnabled;
        /// <summary>
        /// Both timeouts are bytes, so they are limited to 0–255.
        /// </summary>
        private byte editModeTimeout;
        private byte editModeExitDialogTimeout;

        public bool EditModeDialogEnabled
        {
            get { return editModeDialogEnabled; }
            set
            {
                editModeDialogEnabled = value;
                OnPropertyChanged("EditModeDialogEnabled");
            }
        }

        public byte EditModeTimeout
        {
            get { return editModeTimeout; }
            set
            {
                editModeTimeout = value;
                OnPropertyChanged("EditModeTimeout");
            }
        }

        public byte EditModeExitDialogTimeout
        {
            get { return editModeExitDialogTimeout; }
            set
            {
                editModeExitDialogTimeout = value;
                OnPropertyChanged("EditModeExitDialogTimeout");
            }
        }

        public ConfigurationSettingsModel()
        {
            editModeDialogEnabled = false;
            editModeTimeout = 10;
            editModeExitDialogTimeout = 60;
        }

        /// <summary>
        /// A shallow copy is enough here because every field declared in this class is a value
        /// type.
        /// </summary>
        public override object Clone()
        {
            return MemberwiseClone();
        }

        /// <summary>
        /// Copies through the setters so each value raises its change notification; aFrom must not
        /// be null.
        /// </summary>
        public void CopyFrom(ConfigurationSettingsModel aFrom)
        {
            EditModeDialogEnabled = aFrom.EditModeDialogEnabled;
            EditModeTimeout = aFrom.EditModeTimeout;
            EditModeExitDialogTimeout = aFrom.EditModeExitDialogTimeout;
        }
    }
}
