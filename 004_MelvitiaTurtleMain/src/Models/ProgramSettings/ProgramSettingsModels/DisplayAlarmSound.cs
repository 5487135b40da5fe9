/*
 * Describes how an alarm sound is played: its type, the sound to use, the actions it applies to
 * and its repetition. SoundSource and Repetition are nested validation models. Clone therefore
 * copies them deeply, and CopyFrom writes into the existing child instances rather than replacing
 * them. Validation calls the nested models' Validate only for ValidationType.Save and merges their
 * error lists into this model's ValidationError under the child's property name;
 * GetValidationError itself never produces a message.
 */
using System;
using System.Xml.Serialization;
using Melvitia.Configuration.Types;

namespace Melvitia.Turtle.Main.Models.ProgramSettings.ProgramSettingsModels
{
    [Serializable]
    public class DisplayAlarmSound : SerializedValidationModelBase
    {
        private DisplayAlarmSoundTypeEnum displayAlarmSoundType;
        private SoundSource soundSource;
        private DisplayAlarmSoundActions actions;
        private DisplayAlarmSoundRepetition repetition;

        public DisplayAlarmSoundTypeEnum DisplayAlarmSoundType
        {
            get { return displayAlarmSoundType; }
            set
            {
                displayAlarmSoundType = value;
                OnPropertyChanged("DisplayAlarmSoundType");
            }
        }

        public SoundSource SoundSource
        {
            get { return soundSource; }
            set
            {
                soundSource = value;
                OnPropertyChanged("SoundSource");
            }
        }

        public DisplayAlarmSoundActions Actions
        {
            get { return actions; }
            set
            {
                actions = value;
                OnPropertyChanged("Actions");
            }
        }

        public DisplayAlarmSoundRepetition Repetition
        {
            get { return repetition; }
            set
            {
                repetition = value;
                OnPropertyChanged("Repetition");
            }
        }

        /// <summary>
        /// DisplayAlarmSoundType and Actions are not listed, so validation never checks them.
        /// </summary>
        private readonly string[] validatedProperties = new string[] 
        { 
            "SoundSource", "Repetition"
        };

        /// <summary>
        /// The child objects are created here so SoundSource and Repetition are non-null after
        /// construction, which Clone, CopyFrom and validation all depend on.
        /// </summary>
        public DisplayAlarmSound()
        {
            this.displayAlarmSoundType = DisplayAlarmSoundTypeEnum.system;
            this.soundSource = new SoundSource();
            this.actions = DisplayAlarmSoundActions.none;
            this.repetition = new DisplayAlarmSoundRepetition();
        }

        /// <summary>
        /// Without cloning the two children, the copy would share them with this instance, and
        /// edits to one would show in the other.
        /// </summary>
        public override object Clone()
        {
            var result = (DisplayAlarmSound)this.MemberwiseClone();
            result.soundSource = (SoundSource)soundSource.Clone();
            result.repetition = (DisplayAlarmSoundRepetition)repetition.Clone();
            return result;
        }

        /// <summary>
        /// Copying into the existing children keeps any references already held to them valid;
        /// aFrom and both of its children must be non-null.
        /// </summary>
        public void CopyFrom(DisplayAlarmSound aFrom)
        {
            this.DisplayAlarmSoundType = aFrom.DisplayAlarmSoundType;
            this.Actions = aFrom.Actions;
            this.SoundSource.CopyFrom(aFrom.SoundSource);
            this.Repetition.CopyFrom(aFrom.Repetition);
        }

        /// <summary>
        /// Always returns null: errors found in the nested models are recorded through
        /// ValidationError.AddError as a side effect, and for any type other than Save nothing is
        /// checked.
        /// </summary>
        public override string GetValidationError(string aPropertyName, ValidationType aValidationType)
        {
            string error = null;

            switch (aPropertyName)
            {
                case "SoundSource":

                    if (aValidationType == ValidationType.Save)
                    {
                        ValidateSoundSource();
                    }

                    break;

                case "Repetition":

                    if (aValidationType == ValidationType.Save)
                    {
                        this.ValidateRepetition();
                    }
                    break;
            }

            return error;
        }

        /// <summary>
        /// SoundSource.Validate clears its own error list first, so only errors from this run are
        /// added under "SoundSource".
        /// </summary>
        private void ValidateSoundSource()
        {
            if (!this.SoundSource.Validate())
            {
                ValidationError.AddError("SoundSource", this.SoundSource.ValidationError.ErrorList);
            }
        }

        /// <summary>
        /// Repetition.Validate also clears its list before checking, so a repeated save validation
        /// adds only the current interval error.
        /// </summary>
        private void ValidateRepetition()
        {
            if (!this.Repetition.Validate())
            {
                ValidationError.AddError("Repetition", this.Repetition.ValidationError.ErrorList);
            }
        }

        public override bool Validate()
        {
            return ConfigurationValidation.IsValid(validatedProperties, new ValidationProcedure(GetValidationError), ValidationError);
        }
    }
}
