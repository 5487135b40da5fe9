using System;
using System.Collections.Generic;
using Melvitia.GUICompoment.MVVMCommon;

namespace Melvitia.Configuration.Types
{
    /// <summary>
    /// Base of the parts of a configuration. Values live in typed dictionaries keyed by property
    /// name, and Setter stores a change only when the parent configuration is in edit mode.
    /// </summary>
    public abstract class OnConfigurationModelBase : ModelBase
    {
        #region Variables
        /// <summary>
        /// The configuration this part belongs to; null for a part on its own.
        /// </summary>
        protected Configuration parentConfiguration;

        protected Dictionary<string, bool> boolMembers = new Dictionary<string, bool>();
        protected Dictionary<string, byte> byteMembers = new Dictionary<string, byte>();
        protected Dictionary<string, int> intMembers = new Dictionary<string, int>();
        protected Dictionary<string, uint> uintMembers = new Dictionary<string, uint>();
        protected Dictionary<string, float> floatMembers = new Dictionary<string, float>();
        protected Dictionary<string, string> stringMembers = new Dictionary<string, string>();
        protected Dictionary<string, TimeSpan> timeSpanMembers = new Dictionary<string, TimeSpan>();
        protected Dictionary<string, DateTime> dateTimeMembers = new Dictionary<string, DateTime>();
        #endregion

        #region Constructors
        protected OnConfigurationModelBase(Configuration aParentConfiguration)
        {
            parentConfiguration = aParentConfiguration;
        }
        #endregion

        #region Methods
        protected void Setter(string aName, bool aValue) { Setter(boolMembers, aName, aValue); }
        protected void Setter(string aName, byte aValue) { Setter(byteMembers, aName, aValue); }
        protected void Setter(string aName, int aValue) { Setter(intMembers, aName, aValue); }
        protected void Setter(string aName, uint aValue) { Setter(uintMembers, aName, aValue); }
        protected void Setter(string aName, float aValue) { Setter(floatMembers, aName, aValue); }
        protected void Setter(string aName, string aValue) { Setter(stringMembers, aName, aValue); }
        protected void Setter(string aName, TimeSpan aValue) { Setter(timeSpanMembers, aName, aValue); }
        protected void Setter(string aName, DateTime aValue) { Setter(dateTimeMembers, aName, aValue); }

        /// <summary>
        /// In edit mode (or without a parent) the value is stored and the change raised; with a
        /// parent it also stamps the parent's TimeOfLastPropertyChanged. In read-only mode nothing
        /// is stored, but the change is still raised so bound controls return to the kept value.
        /// </summary>
        private void Setter<T>(Dictionary<string, T> aMembers, string aName, T aValue)
        {
            if (parentConfiguration == null)
            {
                aMembers[aName] = aValue;
                OnPropertyChanged(aName);
                return;
            }

            parentConfiguration.FuncIsEditMode(
                () =>
                {
                    aMembers[aName] = aValue;
                    OnPropertyChanged(aName);
                    parentConfiguration.TimeOfLastPropertyChanged = DateTime.Now;
                },
                () => OnPropertyChanged(aName));
        }
        #endregion
    }
}
