/*
 * Code-behind for a WPF user control that holds no data or handlers; the constructor's single call
 * loads its layout from the paired XAML file.
 */
using System.Windows.Controls;

namespace Melvitia.Turtle.Main.Views.DesktopViews.HomeViews.ProgramSettingsViews.PropertiesByDeviceViews.SharedPanels
{
    /// <summary>
    /// Interaction logic for DeviceTempUnitAndCompQuantitySettModelView.xaml
    /// </summary>
    public partial class DeviceTempUnitAndCompQuantitySettModelView : UserControl
    {
        public DeviceTempUnitAndCompQuantitySettModelView()
        {
            this.InitializeComponent();
        }
    }
}
