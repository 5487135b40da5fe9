using System.Windows;
using System.Windows.Threading;
using Melvitia.Configuration.Types;
using Melvitia.Configuration.Types.SgxSensor;

namespace Melvitia.Configuration.ConfigurationGUI
{
    /// <summary>
    /// An SGX sensor's configuration shown in its view (SgxSensorConfigurationView).
    /// </summary>
    public class SgxSensorConfigurationGUIController : ConfigurationGUIController
    {
        #region Constructors
        /// <summary>
        /// Shows configuration, editable when isEditable (a device's; a file's is only shown), its
        /// advanced settings only in advanced mode. The view has one page, whatever page asks;
        /// visionData and originalConfiguration (the one read before, to compare with) are not
        /// needed by it.
        /// </summary>
        public SgxSensorConfigurationGUIController(ConfigurationViewEnum viewType, ConfigurationSgxSensor configuration, Dispatcher dispatcher,
            int page, VisionDataModel.VisionDataModel visionData, bool isEditable, Types.Configuration originalConfiguration, bool isAdvancedMode)
            : base(viewType, configuration, dispatcher)
        {
            configuration.IsEditMode = isEditable;
            var view = new SgxSensorConfigurationView();
            view.Advanced.Visibility = isAdvancedMode ? Visibility.Visible : Visibility.Collapsed;
            MainView.Content = view;
        }
        #endregion
    }
}
