/*
 * Holds the edit-mode options, whose setters raise PropertyChanged for data binding. Defaults come
 * from the constructor, Clone gives a shallow copy, and CopyFrom overwrites the values of an
 * existing instance through the setters.
 */
using Melvitia.Configuration.Types;
using Melvitia.Turtle.Main.Resources;
using System;

namespace Melvitia.Turtle.Main.Models
{
    [Serializable]
    public class ConfigurationSettingsModel : SerializedValidationModelBase
    {
        #region Properties

        private bool editModeDialogEnabled;
        public bool EditModeDialogEnabled
        {
            get { return editModeDialogEnabled; }
            set { editModeDialogEnabled = value; OnPropertyChanged("EditModeDialogEnabled"); }
        }

        private byte editModeTimeout;
        /// <summary>
        /// A byte, so the range is 0 to 255; the constructor default is 10.
        /// </summary>
        public byte EditModeTimeout
        {
            get { return editModeTimeout; }
            // The notification uses the property name, so a binding to EditModeTimeout is
            // refreshed.
            set { editModeTimeout = value; OnPropertyChanged("EditModeTimeout"); }
        }

        private byte editModeExitDialogTimeout;
        public byte EditModeExitDialogTimeout
        {
            get { return editModeExitDialogTimeout; }
            set { editModeExitDialogTimeout = value; OnPropertyChanged("EditModeExitDialogTimeout"); }
        }

        #endregion //Properties

        #region Constructors

        /// <summary>
        /// Assigns the fields directly, so construction raises no change notifications.
        /// </summary>
        public ConfigurationSettingsModel()
        {
            editModeDialogEnabled = false;
            editModeTimeout = 10;
            editModeExitDialogTimeout = 60;
        }

        #endregion //Constructors

        #region Methods

        public override object Clone()
        {
            // Enough for the bool and byte values, but the copy shares reference fields inherited
            // from the base, such as ValidationError.
            return MemberwiseClone();
        }

        /// <summary>
        /// Copy the "from" object data into this object data.
        /// </summary>
        public void CopyFrom(ConfigurationSettingsModel aFrom)
        {
            // Goes through the setters, so each of the three properties raises PropertyChanged
            // even when the value is unchanged.
            EditModeDialogEnabled = aFrom.EditModeDialogEnabled;
            EditModeTimeout = aFrom.EditModeTimeout;
            EditModeExitDialogTimeout = aFrom.EditModeExitDialogTimeout;
        }

        #endregion //Methods
    }
}
