using System.Windows.Threading;
using Melvitia.Configuration.Types.Commeter;

namespace Melvitia.Configuration.ConfigurationGUI
{
    /// <summary>
    /// A Commeter's configuration shown in its view (CommeterConfigurationView).
    /// </summary>
    public class CommeterConfigurationGUIController : ConfigurationGUIController
    {
        #region Constructors
        /// <summary>
        /// Shows configuration, editable when isEditable (a device's; a file's is only shown).
        /// The view has one page, whatever page asks; visionData is not needed by it.
        /// </summary>
        public CommeterConfigurationGUIController(ConfigurationViewEnum viewType, ConfigurationCommeter configuration, Dispatcher dispatcher,
            int page, VisionDataModel.VisionDataModel visionData, bool isEditable)
            : base(viewType, configuration, dispatcher)
        {
            configuration.IsEditMode = isEditable;
            MainView.Content = new CommeterConfigurationView();
        }
        #endregion
    }
}
