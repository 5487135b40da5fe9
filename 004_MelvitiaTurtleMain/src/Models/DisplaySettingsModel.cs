/*
 * Holds display defaults, the refresh interval and the graph range, plus a nested
 * DisplayAlarmSound. Validation requires both numbers to be non-zero. For the Dialog type only, it
 * also validates the alarm and copies its errors into this object's ValidationError. Clone copies
 * the alarm as well, and CopyFrom writes into the existing alarm object.
 */
using Melvitia.Configuration.Types;
using Melvitia.Turtle.Main.Resources;
using System;

namespace Melvitia.Turtle.Main.Models
{
    [Serializable]
    public class DisplaySettingsModel : SerializedValidationModelBase
    {
        #region Properties

        private ushort defaultRefreshInterval;
        public ushort DefaultRefreshInterval
        {
            get { return defaultRefreshInterval; }
            set { defaultRefreshInterval = value; OnPropertyChanged("DefaultRefreshInterval"); }
        }

        private uint defaultGraphRange;
        public uint DefaultGraphRange
        {
            get { return defaultGraphRange; }
            // Only this setter skips equal values, so assigning the same range raises no
            // PropertyChanged.
            set
            {
                if (defaultGraphRange == value) { return; } // No real change
                defaultGraphRange = value; OnPropertyChanged("DefaultGraphRange");
            }
        }

        private DisplayAlarmSound alarm;
        public DisplayAlarmSound Alarm
        {
            get { return alarm; }
            set { alarm = value; OnPropertyChanged("Alarm"); }
        }

        #endregion //Properties

        #region Fields

        /// <summary>
        /// Each name is routed to the matching case in GetValidationError.
        /// </summary>
        private readonly string[] validatedProperties = new string[]{
            "DefaultRefreshInterval",
            "DefaultGraphRange",
            "Alarm"
        };

        #endregion //Fields

        #region Constructors

        public DisplaySettingsModel()
        {
            defaultRefreshInterval = 5;
            defaultGraphRange = 3600;

            alarm = new DisplayAlarmSound();
        }

        #endregion //Constructors

        #region ICloneable

        public override object Clone()
        {
            DisplaySettingsModel clone = (DisplaySettingsModel)MemberwiseClone();
            // Replaces the alarm shared by MemberwiseClone. Going through the setter raises
            // PropertyChanged on the clone, which still has the handlers copied from the original.
            clone.Alarm = (DisplayAlarmSound)this.alarm.Clone();

            return clone;
        }

        #endregion //ICloneable

        #region Methods

        /// <summary>
        /// Copies the display defaults and the alarm settings into this instance.
        /// </summary>
        public void CopyFrom(DisplaySettingsModel aFrom)
        {
            DefaultRefreshInterval = aFrom.DefaultRefreshInterval;
            DefaultGraphRange = aFrom.DefaultGraphRange;
            // Copies into the current alarm, so the Alarm reference itself does not change.
            Alarm.CopyFrom(aFrom.Alarm);
        }

        public override string GetValidationError(string aPropertyName, ValidationType aValidationType)
        {
            string validationError = null;

            switch (aPropertyName)
            {
                // Both numbers are unsigned, so zero is the only failing value: 0 gives the
                // message and 1 passes.
                case "DefaultRefreshInterval":
                    if (defaultRefreshInterval == 0) { validationError = StrLocal.FixMainRefreshIntervalMustBePositive; }
                    break;

                case "DefaultGraphRange":
                    if (defaultGraphRange == 0)
                        validationError = StrLocal.FixMainGraphRangeMustBePositive;
                    break;

                case "Alarm":
                    // Alarm errors are collected only for the Dialog type and never come back as
                    // the return value.
                    if (aValidationType == ValidationType.Dialog)
                        ValidateDisplayAlarm();
                    break;
            }

            return validationError;
        }

        public override bool Validate()
        {
            ValidationError.ErrorList.Clear();

            return ConfigurationValidation.IsValid(validatedProperties, GetValidationError, ValidationError);
        }

        private void ValidateDisplayAlarm()
        {
            // On failure, copies the alarm's error list under the key Alarm.
            if (!Alarm.Validate())
                ValidationError.AddError("Alarm", Alarm.ValidationError.ErrorList);
        }

        #endregion //Methods
    }
}
