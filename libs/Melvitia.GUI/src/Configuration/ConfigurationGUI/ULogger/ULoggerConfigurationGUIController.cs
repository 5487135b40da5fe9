using System.Windows.Threading;
using Melvitia.Configuration.ConfigurationGUI.ViewModels;
using Melvitia.Configuration.ConfigurationGUI.Views;
using Melvitia.Configuration.Types.ULogger;
using Melvitia.ServiceUtils.EventHandlers;

namespace Melvitia.Configuration.ConfigurationGUI
{
    /// <summary>
    /// A ULogger's configuration shown a field per value, a tab per part. The view's Edit box puts
    /// the view model in its Edit state (its change event holds the device's edit session) and only
    /// then do the configuration's parts take values.
    /// </summary>
    public class ULoggerConfigurationGUIController : ConfigurationGUIController
    {
        #region Constructors
        /// <param name="selectedPart">the tab shown first</param>
        /// <param name="visionData">the program's data; the plain view needs none of it</param>
        /// <param name="isEditable">a device's configuration, which may be edited (a file's may not)</param>
        /// <param name="logMessageEventHandler">takes LogMessageEvent, or null</param>
        /// <param name="isAdvancedMode">the modem, terminal and alarm time parts are shown too</param>
        public ULoggerConfigurationGUIController(ConfigurationViewEnum viewType, ConfigurationULogger configuration, Dispatcher dispatcher, int selectedPart,
            VisionDataModel.VisionDataModel visionData, bool isEditable, LogMessageEventHandler logMessageEventHandler, bool isAdvancedMode)
            : base(viewType, configuration, dispatcher)
        {
            configuration.IsEditMode = false;
            MainViewModel.ConfigrationChangedMsgEvent += (s, e) => configuration.IsEditMode = e.State == ConfigrationChangedMsgEventArgs.ConfigrationStateEnum.Edit;
            if (logMessageEventHandler != null)
                LogMessageEvent += logMessageEventHandler;
            MainView.Content = new ULoggerConfigurationView(isEditable, isAdvancedMode, selectedPart);
        }
        #endregion
    }
}
