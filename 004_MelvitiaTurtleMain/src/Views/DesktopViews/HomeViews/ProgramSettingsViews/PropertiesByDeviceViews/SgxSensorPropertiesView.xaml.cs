/*
 * Code-behind for a WPF user control with an empty body beyond InitializeComponent, which turns
 * the paired XAML into its element tree.
 */
using System.Windows;
using System.Windows.Controls;

namespace Melvitia.Turtle.Main.Views.DesktopViews.HomeViews.ProgramSettingsViews.PropertiesByDeviceViews
{
    /// <summary>
    /// Interaction logic for SgxSensorPropertiesView.xaml
    /// </summary>
    public partial class SgxSensorPropertiesView : UserControl
    {
        public SgxSensorPropertiesView()
        {
            this.InitializeComponent();
        }
    }
}
