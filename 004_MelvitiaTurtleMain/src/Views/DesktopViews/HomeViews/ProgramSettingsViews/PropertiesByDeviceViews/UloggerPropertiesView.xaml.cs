/*
 * Code-behind for a WPF user control; its constructor loads the XAML layout, and the class adds no
 * further members.
 */
using System.Windows;
using System.Windows.Controls;

namespace Melvitia.Turtle.Main.Views.DesktopViews.HomeViews.ProgramSettingsViews.PropertiesByDeviceViews
{
    /// <summary>
    /// Interaction logic for UloggerPropertiesView.xaml
    /// </summary>
    public partial class UloggerPropertiesView : UserControl
    {
        public UloggerPropertiesView()
        {
            this.InitializeComponent();
        }
    }
}
