using System.Windows;
using System.Windows.Threading;
using Melvitia.Configuration.Types.Multilogger;

namespace Melvitia.Configuration.ConfigurationGUI
{
    /// <summary>
    /// Shows a multilogger's configuration, a field per value by its parts; its values change in
    /// edit mode.
    /// </summary>
    public class MultiLoggerConfigurationGUIController : ConfigurationGUIController
    {
        #region Constructors
        /// <param name="selectedPart">the part (tab) shown first</param>
        /// <param name="visionData">the program's data, as the other families' controllers take it</param>
        /// <param name="canEdit">the configuration may be edited (a device's), not only viewed (a file's)</param>
        public MultiLoggerConfigurationGUIController(ConfigurationViewEnum viewType, ConfigurationMultiLogger configuration, Dispatcher dispatcher,
            int selectedPart, VisionDataModel.VisionDataModel visionData, bool canEdit)
            : base(viewType, configuration, dispatcher)
        {
            // The configuration keeps changes only in edit mode.
            Configuration.IsEditMode = false;
            MainViewModel.ConfigrationChangedMsgEvent += (sender, e) => Configuration.IsEditMode = MainViewModel.IsEditMode;
            var view = new MultiLoggerConfigurationView();
            view.parts.SelectedIndex = selectedPart;
            view.edit.Visibility = canEdit ? Visibility.Visible : Visibility.Collapsed;
            MainView.Content = view;
        }
        #endregion
    }
}
