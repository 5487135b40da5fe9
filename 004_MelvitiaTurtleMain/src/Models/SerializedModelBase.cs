/*
 * Base for the persisted setting models, giving them PropertyChanged notification and a shallow
 * Clone that derived models override to copy nested models.
 */
using Melvitia.Turtle.Main.Resources;
using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Melvitia.Turtle.Main.Models
{
    /// <summary>
    /// Base for models that will be serialized to store
    /// their properties in a persistent source.
    /// </summary>
    [XmlInclude(typeof(SerializedValidationModelBase))]
    [Serializable]
    public abstract class SerializedModelBase : INotifyPropertyChanged, ICloneable
    {
        #region Events

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion //Events

        #region Methods

        public void OnPropertyChanged(string propertyName)
        {
            // Skips raising when no handler is subscribed.
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion //Methods

        #region ICloneable members

        public virtual object Clone()
        {
            // Shallow: reference fields, including the PropertyChanged handler list, are shared
            // with the copy.
            return MemberwiseClone();
        }

        #endregion //ICloneable members
    }
}
