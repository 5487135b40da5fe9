using System;

namespace Melvitia.Configuration.ConfigurationGUI.ViewModels
{
    /// <summary>
    /// Tells that the shown configuration went to another state (viewed or edited).
    /// </summary>
    public class ConfigrationChangedMsgEventArgs : EventArgs
    {
        /// <summary>
        /// States of a shown configuration.
        /// </summary>
        public enum ConfigrationStateEnum
        {
            View,
            Edit
        }

        public ConfigrationStateEnum State { get; private set; }

        public ConfigrationChangedMsgEventArgs(ConfigrationStateEnum state)
        {
            State = state;
        }
    }
}
