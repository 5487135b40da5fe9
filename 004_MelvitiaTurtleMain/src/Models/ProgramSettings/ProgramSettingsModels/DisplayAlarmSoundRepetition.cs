/*
 * Holds the repetition settings of an alarm sound: an on/off flag, an integer interval and a
 * stop-on-end flag, each raising a change notification when set. Only Interval is validated, and a
 * zero interval yields a localized error. Validate empties the error list before checking. Calling
 * it repeatedly, as DisplayAlarmSound does on each save validation, therefore reports only the
 * current problems.
 */
using System;
using System.Xml.Serialization;
using Melvitia.Configuration.Types;

namespace Melvitia.Turtle.Main.Models.ProgramSettings.ProgramSettingsModels
{
    [Serializable]
    public class DisplayAlarmSoundRepetition : SerializedValidationModelBase
    {
        private bool enabled;
        private int interval;
        private bool stopOnEnd;

        public bool Enabled
        {
            get { return enabled; }
            set
            {
                enabled = value;
                OnPropertyChanged("Enabled");
            }
        }

        public int Interval
        {
            get { return interval; }
            set
            {
                interval = value;
                OnPropertyChanged("Interval");
            }
        }

        public bool StopOnEnd
        {
            get { return stopOnEnd; }
            set
            {
                stopOnEnd = value;
                OnPropertyChanged("StopOnEnd");
            }
        }

        /// <summary>
        /// Interval is the only checked property; Enabled and StopOnEnd are accepted as they are.
        /// </summary>
        private readonly string[] validatedProperties = new string[] { "Interval" };

        public DisplayAlarmSoundRepetition()
        {
            this.enabled = false;
            this.interval = 30;
            this.stopOnEnd = false;
        }

        public override object Clone()
        {
            return MemberwiseClone();
        }

        public void CopyFrom(DisplayAlarmSoundRepetition aFrom)
        {
            this.Enabled = aFrom.Enabled;
            this.Interval = aFrom.Interval;
            this.StopOnEnd = aFrom.StopOnEnd;
        }

        public override string GetValidationError(string aPropertyName, ValidationType aValidationType)
        {
            string error = null;

            switch (aPropertyName)
            {
                case "Interval":
                    error = ValidateInterval();
                    break;

            }

            return error;
        }

        /// <summary>
        /// Only zero is rejected; with the default of 30 this returns null.
        /// </summary>
        private string ValidateInterval()
        {
            if (Interval == 0)
            {
                return Main.Resources.StrLocal.FixMainAlarmIntervalCantBeZero;
            }

            return null;
        }

        public override bool Validate()
        {
            // Clearing first keeps errors from an earlier call from being reported again.
            ValidationError.ErrorList.Clear();
            return ConfigurationValidation.IsValid(validatedProperties, new ValidationProcedure(GetValidationError), ValidationError);
        }
    }
}
