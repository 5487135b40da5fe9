using System.Windows.Threading;
using Melvitia.Configuration.Types.LoraSensor;

namespace Melvitia.Configuration.ConfigurationGUI
{
    /// <summary>
    /// A LoRa sensor's configuration shown in its view (LoraSensorConfigurationView).
    /// </summary>
    public class LoraSensorConfigurationGUIController : ConfigurationGUIController
    {
        #region Constructors
        /// <summary>
        /// Shows configuration, editable when isEditable. The view has one page, whatever page
        /// asks, and no advanced settings; visionData and originalConfiguration (the one read
        /// before, to compare with) are not needed by it.
        /// </summary>
        public LoraSensorConfigurationGUIController(ConfigurationViewEnum viewType, ConfigurationLoraSensor configuration, Dispatcher dispatcher,
            int page, VisionDataModel.VisionDataModel visionData, bool isEditable, Types.Configuration originalConfiguration, bool isAdvancedMode)
            : base(viewType, configuration, dispatcher)
        {
            configuration.IsEditMode = isEditable;
            MainView.Content = new LoraSensorConfigurationView();
        }
        #endregion
    }
}
