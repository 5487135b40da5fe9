/*
 * Builds the control's visual content from XAML through InitializeComponent; the code-behind
 * contains no state, handlers or other logic.
 */
using System.Windows.Controls;

namespace Melvitia.Turtle.Main.Views.DesktopViews.DisplayViews.DisplayDetails {
    /// <summary>
    /// Interaction logic for CustomDisplaySettingsPnl.xaml
    /// </summary>
    public partial class CustomDisplaySettingsPnl : UserControl {
        public CustomDisplaySettingsPnl() {
            InitializeComponent();
        }
    }
}
