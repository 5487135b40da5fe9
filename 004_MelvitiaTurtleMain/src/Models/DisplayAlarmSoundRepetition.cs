/*
 * Holds the alarm repeat settings: whether repetition is on, the interval, and whether to stop at
 * the end. Validation checks only Interval, which must not be zero; the defaults are off, 30 and
 * false.
 */
using Melvitia.Configuration.Types;
using Melvitia.Turtle.Main.Resources;
using System;
using System.Xml.Serialization;

namespace Melvitia.Turtle.Main.Models
{
    [Serializable]
    public class DisplayAlarmSoundRepetition : SerializedValidationModelBase
    {
        #region Properties

        private bool enabled;
        public bool Enabled
        {
            get { return enabled; }
            set { enabled = value; OnPropertyChanged("Enabled"); }
        }

        /// <summary>
        /// Signed, so a negative value passes the zero check in ValidateInterval.
        /// </summary>
        private int interval;
        public int Interval
        {
            get { return interval; }
            set { interval = value; OnPropertyChanged("Interval"); }
        }

        private bool stopOnEnd;
        public bool StopOnEnd
        {
            get { return stopOnEnd; }
            set { stopOnEnd = value; OnPropertyChanged("StopOnEnd"); }
        }

        #endregion //Properties

        #region Fields

        /// <summary>
        /// Interval is the only name passed to IsValid.
        /// </summary>
        private readonly string[] validatedProperties = new string[]{
            "Interval",
        };

        #endregion //Fields

        #region Constructors

        public DisplayAlarmSoundRepetition()
        {
            enabled = false;
            interval = 30;
            stopOnEnd = false;
        }

        #endregion //Constructors

        #region Implementation - ICloneable

        public override object Clone()
        {
            // All of the class's own fields are value types, so a shallow copy suffices for them.
            return MemberwiseClone();
        }

        #endregion //ICloneable

        #region Methods

        public void CopyFrom(DisplayAlarmSoundRepetition aFrom)
        {
            Enabled = aFrom.Enabled;
            Interval = aFrom.Interval;
            StopOnEnd = aFrom.StopOnEnd;
        }

        public override string GetValidationError(string aPropertyName, ValidationType aValidationType)
        {
            string validationError = null;

            switch (aPropertyName)
            {
                case "Interval":
                    // Checked for every validation type, unlike the nested checks in the models
                    // that contain this one.
                    validationError = ValidateInterval();
                    break;
            }

            return validationError;
        }

        private string ValidateInterval()
        {
            // For example, an interval of 0 returns the localized message, while 30 returns null
            // and counts as valid.
            if (Interval == 0)
                return StrLocal.FixMainAlarmIntervalCantBeZero;
            else
                return null;
        }

        public override bool Validate()
        {
            // Clears earlier errors before the run so stale messages are not reported again.
            ValidationError.ErrorList.Clear();

            return ConfigurationValidation.IsValid(validatedProperties, GetValidationError, ValidationError);
        }

        #endregion //Methods
    }
}
