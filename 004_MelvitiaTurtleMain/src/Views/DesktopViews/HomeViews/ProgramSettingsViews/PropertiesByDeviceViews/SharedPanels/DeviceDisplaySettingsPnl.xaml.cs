/*
 * Code-behind for a WPF user control with nothing beyond the InitializeComponent call, which must
 * run before any XAML-named element is touched.
 */
using System.Windows;
using System.Windows.Controls;

namespace Melvitia.Turtle.Main.Views.DesktopViews.HomeViews.ProgramSettingsViews.PropertiesByDeviceViews.SharedPanels
{
    /// <summary>
    /// Interaction logic for DeviceDisplaySettingsPnl.xaml
    /// </summary>
    public partial class DeviceDisplaySettingsPnl : UserControl
    {
        public DeviceDisplaySettingsPnl()
        {
            InitializeComponent();
        }
    }
}
