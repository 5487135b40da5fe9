using System.Windows;
using System.Windows.Controls;
using Melvitia.Configuration.ConfigurationGUI.ViewModels;
using static Melvitia.Configuration.ConfigurationGUI.ViewModels.ConfigrationChangedMsgEventArgs;

namespace Melvitia.Configuration.ConfigurationGUI.Views
{
    /// <summary>
    /// Shows a ULogger's configuration (its DataContext is the ConfigurationMainViewModel).
    /// </summary>
    public partial class ULoggerConfigurationView : UserControl
    {
        public ULoggerConfigurationView(bool isEditable, bool isAdvancedMode, int selectedPart)
        {
            InitializeComponent();
            editBox.Visibility = isEditable ? Visibility.Visible : Visibility.Collapsed;
            if (!isAdvancedMode)
                modemPart.Visibility = terminalPart.Visibility = alarmTimesPart.Visibility = Visibility.Collapsed;
            parts.SelectedIndex = selectedPart;
        }

        /// <summary>Edit ticked or not: the view model goes to Edit or View and raises its change event.</summary>
        private void EditBox_Click(object sender, RoutedEventArgs e)
        {
            ((ConfigurationMainViewModel)DataContext).State = editBox.IsChecked == true ? ConfigrationStateEnum.Edit : ConfigrationStateEnum.View;
        }
    }
}
