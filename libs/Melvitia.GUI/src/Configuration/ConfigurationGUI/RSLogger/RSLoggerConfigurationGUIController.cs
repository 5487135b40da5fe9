using System.Windows.Threading;
using Melvitia.Configuration.Types.RSLogger;

namespace Melvitia.Configuration.ConfigurationGUI
{
    /// <summary>
    /// An RS logger's configuration shown in its view (RSLoggerConfigurationView).
    /// </summary>
    public class RSLoggerConfigurationGUIController : ConfigurationGUIController
    {
        #region Constructors
        /// <summary>
        /// Shows configuration, editable when isEditable (a device's; a file's is only shown).
        /// The view has one page, whatever page asks; visionData is not needed by it.
        /// </summary>
        public RSLoggerConfigurationGUIController(ConfigurationViewEnum viewType, ConfigurationRSLogger configuration, Dispatcher dispatcher,
            int page, VisionDataModel.VisionDataModel visionData, bool isEditable)
            : base(viewType, configuration, dispatcher)
        {
            configuration.IsEditMode = isEditable;
            MainView.Content = new RSLoggerConfigurationView();
        }
        #endregion
    }
}
