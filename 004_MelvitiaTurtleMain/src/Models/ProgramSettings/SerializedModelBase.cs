/*
 * Base types for serializable settings models. SerializedModelBase supplies change notification
 * and a shallow Clone. SerializedValidationModelBase adds IDataErrorInfo, routing each column
 * lookup to GetValidationError with ValidationType.StandAlone, and holds a ValidationError.
 * Derived classes override GetValidationError and Validate; the base versions report no error, and
 * Validate only clears the list. XmlInclude lets the XML serializer handle the validation base
 * type, and XmlIgnore keeps the validation members out of the serialized output.
 */
using Melvitia.Configuration.Types;
using System;

using System.ComponentModel;
using System.Linq;

namespace Melvitia.Turtle.Main.Models.ProgramSettings
{
    [Serializable]
    [System.Xml.Serialization.XmlInclude(typeof(SerializedValidationModelBase))]
    public abstract class SerializedModelBase : INotifyPropertyChanged, ICloneable
    {
        #region Ereignishandler
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        #region Methode - But 1
        /// <summary>
        /// Incoming request for update model from view
        /// </summary>
        /// <param name="propertyName"></param>
        public void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        #region ICloneable
        public virtual object Clone()
        {
            // MemberwiseClone copies fields shallowly, so reference fields such as the
            // PropertyChanged delegate or ValidationError are shared between the original and the
            // clone.
            return this.MemberwiseClone();
        }
        #endregion
    }

    [Serializable]
    public class SerializedValidationModelBase : SerializedModelBase, IDataErrorInfo, IConfigurationValidation
    {
        [System.Xml.Serialization.XmlIgnore]
        public virtual string Error
        {
            get
            {
                return null;
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public string this[string columnName]
        {
            get
            {
                return GetValidationError(columnName, ValidationType.StandAlone);
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public ValidationError ValidationError
        {
            get; set;
        }

        public virtual string GetValidationError(string aPropertyName, ValidationType aValidationType)
        {
            return null;
        }

        public virtual bool Validate()
        {
            // Relies on the ValidationError instance created in the constructor.
            ValidationError.ErrorList.Clear();
            return true;
        }

        public SerializedValidationModelBase()
        {
            // Created here so that Validate and derived overrides can use ErrorList immediately.
            ValidationError = new ValidationError();
        }
    }

}
