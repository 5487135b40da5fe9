/*
 * Describes the alarm sound: its type, a SoundSource, the actions and a repetition setting, with
 * change notifications on every setter. SoundSource and Repetition are nested validation models.
 * Clone copies them too, while CopyFrom copies into the existing nested objects. Validation of
 * those two runs only for the Dialog validation type and moves their errors into this object's
 * ValidationError.
 */
using Melvitia.Configuration.Types;
using System;
using System.Xml.Serialization;

namespace Melvitia.Turtle.Main.Models
{
    [Serializable]
    public class DisplayAlarmSound : SerializedValidationModelBase
    {
        #region Properties

        private DisplayAlarmSoundTypeEnum displayAlarmSoundType;
        public DisplayAlarmSoundTypeEnum DisplayAlarmSoundType
        {
            get { return displayAlarmSoundType; }
            set { displayAlarmSoundType = value; OnPropertyChanged("DisplayAlarmSoundType"); }
        }

        private SoundSource soundSource;
        public SoundSource SoundSource
        {
            get { return soundSource; }
            set { soundSource = value; OnPropertyChanged("SoundSource"); }
        }

        private DisplayAlarmSoundActions actions;
        public DisplayAlarmSoundActions Actions
        {
            get { return actions; }
            set { actions = value; OnPropertyChanged("Actions"); }
        }

        private DisplayAlarmSoundRepetition repetition;
        public DisplayAlarmSoundRepetition Repetition
        {
            get { return repetition; }
            set { repetition = value; OnPropertyChanged("Repetition"); }
        }

        #endregion //Properties

        #region Fields

        /// <summary>
        /// Only the two nested models are checked; the type and the actions are not.
        /// </summary>
        private readonly string[] validatedProperties = new string[]{
            "SoundSource",
            "Repetition"
        };

        #endregion //Fields

        #region Constructors

        /// <summary>
        /// Creates the nested objects here, so Clone, CopyFrom and the validators find them
        /// non-null on a new instance.
        /// </summary>
        public DisplayAlarmSound()
        {
            displayAlarmSoundType = DisplayAlarmSoundTypeEnum.system;
            soundSource = new SoundSource();
            actions = DisplayAlarmSoundActions.none;
            repetition = new DisplayAlarmSoundRepetition();
        }

        #endregion //Constructors

        #region Implementation - ICloneable

        public override object Clone()
        {
            // MemberwiseClone alone would leave the clone pointing at the same SoundSource and
            // repetition objects, so both are replaced by their own copies.
            DisplayAlarmSound clone = (DisplayAlarmSound)MemberwiseClone();

            clone.soundSource = (SoundSource)this.soundSource.Clone();
            clone.repetition = (DisplayAlarmSoundRepetition)this.repetition.Clone();

            return clone;
        }

        #endregion //ICloneable

        #region Methods

        public void CopyFrom(DisplayAlarmSound aFrom)
        {
            // The nested objects keep their identity and only their values change, so bindings to
            // them stay attached.
            DisplayAlarmSoundType = aFrom.DisplayAlarmSoundType;
            Actions = aFrom.Actions;
            SoundSource.CopyFrom(aFrom.SoundSource);
            Repetition.CopyFrom(aFrom.Repetition);
        }

        public override string GetValidationError(string aPropertyName, ValidationType aValidationType)
        {
            string validationError = null;

            // Always returns null. Nested errors reach the caller only through ValidationError,
            // and property names outside the two cases are ignored.
            switch (aPropertyName)
            {
                case "SoundSource":
                    if (aValidationType == ValidationType.Dialog)
                        ValidateSoundSource();
                    break;
                case "Repetition":
                    if (aValidationType == ValidationType.Dialog)
                        ValidateRepetition();
                    break;
            }

            return validationError;
        }

        private void ValidateSoundSource()
        {
            // Copies the nested model's error list under the key SoundSource when its own Validate
            // fails.
            if (!SoundSource.Validate())
                ValidationError.AddError("SoundSource", SoundSource.ValidationError.ErrorList);
        }

        private void ValidateRepetition()
        {
            if (!Repetition.Validate())
                ValidationError.AddError("Repetition", Repetition.ValidationError.ErrorList);
        }

        public override bool Validate()
        {
            // ErrorList is not cleared here, so entries already present stay when IsValid runs.
            return ConfigurationValidation.IsValid(validatedProperties, GetValidationError, ValidationError);
        }

        #endregion //Methods
    }
}
