/*
 * Holds a configuration together with its view or edit state, and tells bindings and subscribers
 * when that state changes. Only the State setter raises notifications; the constructor sets the
 * field directly.
 */
using System;
using Melvitia.GUICompoment.MVVMCommon;
using static Melvitia.Configuration.ConfigurationGUI.ViewModels.ConfigrationChangedMsgEventArgs;

namespace Melvitia.Configuration.ConfigurationGUI.ViewModels
{
    /// <summary>
    /// The shown configuration and whether it is being edited.
    /// </summary>
    public class ConfigurationMainViewModel : ViewModelBase
    {
        #region Variables
        private ConfigrationStateEnum state;
        #endregion

        #region Properties
        public Melvitia.Configuration.Types.Configuration Configuration { get; private set; }

        /// <summary>Viewed or edited; a change raises ConfigrationChangedMsgEvent.</summary>
        public ConfigrationStateEnum State
        {
            get { return state; }
            set
            {
                // Setting the same state again raises nothing, so subscribers see only real
                // changes.
                if (state == value)
                    return;
                state = value;
                OnPropertyChanged("State");
                // IsEditMode is computed from State and has no setter, so its change is announced
                // here.
                OnPropertyChanged("IsEditMode");
                ConfigrationChangedMsgEvent?.Invoke(this, new ConfigrationChangedMsgEventArgs(value));
            }
        }

        public bool IsEditMode
        {
            get { return State == ConfigrationStateEnum.Edit; }
        }
        #endregion

        #region Constructors
        public ConfigurationMainViewModel(Melvitia.Configuration.Types.Configuration configuration)
        {
            Configuration = configuration;
            // Set through the field, not the property, so construction raises no event.
            state = ConfigrationStateEnum.View;
        }
        #endregion

        #region Events
        public event EventHandler<ConfigrationChangedMsgEventArgs> ConfigrationChangedMsgEvent;
        #endregion
    }
}
