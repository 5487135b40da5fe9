/*
 * Code-behind for a WPF user control; with no handlers here, its controls and their bindings are
 * declared in the XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace Melvitia.Turtle.Main.Views.DesktopViews.HomeViews.ProgramSettingsViews.PropertiesByDeviceViews
{
    /// <summary>
    /// Interaction logic for MultiloggerPropertiesView.xaml
    /// </summary>
    public partial class MultiloggerPropertiesView : UserControl
    {
        public MultiloggerPropertiesView()
        {
            this.InitializeComponent();
        }
    }
}
