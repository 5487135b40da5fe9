using System.ComponentModel;

namespace Melvitia.GUICompoment.MVVMCommon
{
    /// <summary>
    /// Base of the models that tell bound views about a changed property.
    /// </summary>
    public abstract class ModelBase : INotifyPropertyChanged
    {
        #region Events
        /// <summary>
        /// Raised with the name of a property that has changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        #region Methods
        /// <summary>
        /// Raises PropertyChanged for the named property.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
