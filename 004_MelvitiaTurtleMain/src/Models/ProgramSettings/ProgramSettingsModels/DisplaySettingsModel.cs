/*
 * Groups the display settings: one alarm sound model plus one device display settings model for
 * each of two logger kinds. Clone deep-copies all three children so the copy shares none of them.
 * Validation checks only the alarm, and only when the validation type is Save. The alarm's own
 * error list is then merged into this model's ValidationError under "Alarm". The two device
 * display models take no part in this model's validation.
 */
using Melvitia.Configuration.Types;
using Melvitia.Turtle.Main.Models.ProgramSettings.ProgramSettingsModels.PropertiesByDeviceModels;
using System;
using System.Xml.Serialization;

namespace Melvitia.Turtle.Main.Models.ProgramSettings.ProgramSettingsModels
{
    [Serializable]
    public class DisplaySettingsModel : SerializedValidationModelBase
    {
        private DisplayAlarmSound alarm;
        /// <summary>
        /// These are plain auto-properties: unlike Alarm, replacing them raises no change
        /// notification.
        /// </summary>
        public DeviceDisplaySettingsModel MultiloggerDisplaySettings { get; set; }
        public DeviceDisplaySettingsModel RSLoggerDisplaySettings { get; set; }
        
        public DisplayAlarmSound Alarm
        {
            get { return alarm; }
            set
            {
                alarm = value;
                OnPropertyChanged("Alarm");
            }
        }

        private readonly string[] validatedProperties = new string[] { "Alarm" };

        public DisplaySettingsModel()
        {
            this.alarm = new DisplayAlarmSound();
            this.RSLoggerDisplaySettings = new DeviceDisplaySettingsModel();
            this.MultiloggerDisplaySettings = new DeviceDisplaySettingsModel();
        }

        /// <summary>
        /// Assigning through the Alarm setter on the clone raises a change notification on the new
        /// object, not on this one.
        /// </summary>
        public override object Clone()
        {
            DisplaySettingsModel result = (DisplaySettingsModel)this.MemberwiseClone();
            result.RSLoggerDisplaySettings = (DeviceDisplaySettingsModel)this.RSLoggerDisplaySettings.Clone();
            result.MultiloggerDisplaySettings = (DeviceDisplaySettingsModel)this.MultiloggerDisplaySettings.Clone();
            result.Alarm = (DisplayAlarmSound)this.alarm.Clone();
            return result;
        }

        /// <summary>
        /// Alarm is updated in place through its own CopyFrom; aFrom must be non-null.
        /// </summary>
        public void CopyFrom(DisplaySettingsModel aFrom)
        {
            this.Alarm.CopyFrom(aFrom.Alarm);
            this.RSLoggerDisplaySettings = aFrom.RSLoggerDisplaySettings;
            this.MultiloggerDisplaySettings = aFrom.MultiloggerDisplaySettings;
        }

        /// <summary>
        /// Always returns null; any alarm errors reach the caller through ValidationError instead.
        /// </summary>
        public override string GetValidationError(string aPropertyName, ValidationType aValidationType)
        {
            string error = null;

            switch (aPropertyName)
            {
                case "Alarm":

                    if (aValidationType == ValidationType.Save)
                    {
                        ValidateDisplayAlarm();
                    }

                    break;
            }

            return error;
        }

        public override bool Validate()
        {
            return ConfigurationValidation.IsValid(validatedProperties, new ValidationProcedure(GetValidationError), ValidationError);
        }

        private void ValidateDisplayAlarm()
        {
            if (!this.Alarm.Validate())
            {
                ValidationError.AddError("Alarm", this.Alarm.ValidationError.ErrorList);
            }
        }
    }
}
