/*
 * Names an alarm sound by a section and a sound, both starting as unknown, and exposes them joined
 * as Description. It has no validated properties, so validation only clears the error list and
 * consults ConfigurationValidation with an empty name list.
 */
using Melvitia.Configuration.Types;
using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Melvitia.Turtle.Main.Models
{
    [Serializable]
    public class SoundSource : SerializedValidationModelBase
    {
        #region Properties

        private string section;
        public string Section
        {
            get { return section; }
            set { section = value; OnPropertyChanged("Section"); }
        }

        private string sound;
        public string Sound
        {
            get { return sound; }
            set { sound = value; OnPropertyChanged("Sound"); }
        }

        [XmlIgnore]
        public string Description
        {
            // Computed on each read and not serialized; with the defaults it yields unknown :
            // unknown.
            get { return (section + " : " + sound); }
        }

        #endregion //Properties

        #region Fields

        /// <summary>
        /// Empty, so IsValid is given no property names to check.
        /// </summary>
        private readonly string[] validatedProperties = new string[]{
        };

        #endregion //Fields

        #region Constructors

        public SoundSource()
        {
            section = "unknown";
            sound = "unknown";
        }

        #endregion //Constructors

        #region Implementation - ICloneable

        public override object Clone()
        {
            // Both fields are strings, so a shallow copy suffices for them.
            return MemberwiseClone();
        }

        #endregion //ICloneable

        #region Methods

        public void CopyFrom(SoundSource aFrom)
        {
            // Uses the setters, so both changes are announced.
            Section = aFrom.Section;
            Sound = aFrom.Sound;
        }

        public override string GetValidationError(string aPropertyName, ValidationType aType)
        {
            return null;
        }

        public override bool Validate()
        {
            ValidationError.ErrorList.Clear();

            return ConfigurationValidation.IsValid(validatedProperties, GetValidationError, ValidationError);
        }

        #endregion //Methods
    }
}
