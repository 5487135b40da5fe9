/*
 * Names a sound by a section string and a sound string, with a read-only Description that joins
 * them for display. It uses the same validation scheme as the other settings models but lists no
 * properties to validate. GetValidationError therefore has nothing to check and always returns
 * null.
 */
using System;
using System.Xml.Serialization;
using System.ComponentModel;
using Melvitia.Configuration.Types;

namespace Melvitia.Turtle.Main.Models.ProgramSettings.ProgramSettingsModels
{
    [Serializable]
    public class SoundSource : SerializedValidationModelBase
    {
        private string section;
        private string sound;

        public string Section
        {
            get { return section; }
            set
            {
                section = value;
                OnPropertyChanged("Section");
            }
        }

        public string Sound
        {
            get { return sound; }
            set
            {
                sound = value;
                OnPropertyChanged("Sound");
            }
        }

        /// <summary>
        /// Computed from both fields, so section "a" and sound "b" give "a : b"; it is left out of
        /// XML and raises no notification of its own.
        /// </summary>
        [XmlIgnore]
        public string Description
        {
            get { return $"{section} : {sound}"; }
        }

        private readonly string[] validatedProperties = new string[] { };

        public SoundSource()
        {

            this.section = "unknown";
            this.sound = "unknown";
        }

        public override object Clone()
        {
            return MemberwiseClone();
        }

        public void CopyFrom(SoundSource aFrom)
        {
            this.Section = aFrom.Section;
            this.Sound = aFrom.Sound;
        }

        public override string GetValidationError(string aPropertyName, ValidationType aType)
        {
            string error = null;

            return error;
        }

        public override bool Validate()
        {
            // The list is cleared first so a parent that calls this on each save sees no stale
            // entries.
            ValidationError.ErrorList.Clear();
            return ConfigurationValidation.IsValid(validatedProperties, new ValidationProcedure(GetValidationError), ValidationError);
        }
    }
}
