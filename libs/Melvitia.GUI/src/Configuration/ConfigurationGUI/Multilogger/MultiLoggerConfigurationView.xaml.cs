/*
 * The view of a multilogger's configuration, whose edit button switches the
 * ConfigurationMainViewModel held as its DataContext between the View and Edit states.
 */
using System.Windows;
using System.Windows.Controls;
using Melvitia.Configuration.ConfigurationGUI.ViewModels;
using static Melvitia.Configuration.ConfigurationGUI.ViewModels.ConfigrationChangedMsgEventArgs;

namespace Melvitia.Configuration.ConfigurationGUI
{
    /// <summary>
    /// A multilogger's configuration (DataContext: ConfigurationMainViewModel).
    /// </summary>
    public partial class MultiLoggerConfigurationView : UserControl
    {
        public MultiLoggerConfigurationView()
        {
            InitializeComponent();
        }

        /// <summary>Switches the configuration between viewed and edited.</summary>
        private void Edit_Click(object sender, RoutedEventArgs e)
        {
            // The cast throws if DataContext is of any other type.
            var mainViewModel = (ConfigurationMainViewModel)DataContext;
            mainViewModel.State = mainViewModel.IsEditMode ? ConfigrationStateEnum.View : ConfigrationStateEnum.Edit;
        }
    }
}
