using Melvitia.Configuration.Types;
using Melvitia.Turtle.Main.Resources;
using System;
using System.Xml.Serialization;

namespace Melvitia.Turtle.Main.Models
{
    /// <summary>
    /// Base for models that will be serialized to store
    /// their properties in a persistent source.
    /// </summary>    
    [Serializable]
    public class SerializedValidationModelBase : SerializedModelBase, System.ComponentModel.IDataErrorInfo, IConfigurationValidation
    {
        #region Properties

        /// <summary>
        /// Validation error container covering all properties of the class.
        /// </summary>
        [XmlIgnore]
        public virtual string Error { get { return null; } }

        /// <summary>
        /// Holds the errors gathered by Validate(). It is excluded from XML, and it is created in
        /// the constructor so that Validate() can clear it without a null check.
        /// </summary>
        [XmlIgnore]
        public ValidationError ValidationError { get; set; }

        /// <summary>
        /// Validation error covering specific property of the class.
        /// </summary>
        /// <param name="columnName">Property name</param>
        /// <returns>Validation result. Null if no error.</returns>
        [XmlIgnore]
        public string this[string columnName] { get { return GetValidationError(columnName, default(ValidationType)); } }

        #endregion //Properties

        #region Methods

        public virtual string GetValidationError(string aPropertyName, ValidationType aValidationType) { return null; }

        /// <summary>
        /// In this base class, validation only clears the error list and always succeeds.
        /// </summary>
        public virtual bool Validate()
        {
            ValidationError.ErrorList.Clear();

            return true;
        }

        #endregion //Methods

        #region Constructors

        public SerializedValidationModelBase()
        {
            ValidationError = new ValidationError();
        }

        #endregion //Constructors
    }
}
