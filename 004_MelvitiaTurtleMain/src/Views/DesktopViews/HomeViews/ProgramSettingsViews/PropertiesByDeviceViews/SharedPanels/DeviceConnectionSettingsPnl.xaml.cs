/*
 * Code-behind for a WPF user control that adds no behavior; the constructor builds the elements
 * declared in its XAML file.
 */
using System.Windows.Controls;

namespace Melvitia.Turtle.Main.Views.DesktopViews.HomeViews.ProgramSettingsViews.PropertiesByDeviceViews.SharedPanels
{
    /// <summary>
    /// Interaction logic for DeviceConnectionSettingsPnl.xaml
    /// </summary>
    public partial class DeviceConnectionSettingsPnl : UserControl
    {
        public DeviceConnectionSettingsPnl()
        {
            this.InitializeComponent();
        }
    }
}
