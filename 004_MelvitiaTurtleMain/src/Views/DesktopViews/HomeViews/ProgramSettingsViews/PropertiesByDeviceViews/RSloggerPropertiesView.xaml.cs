/*
 * Code-behind for a WPF user control whose constructor loads the XAML layout; the class defines no
 * other members.
 */
using System.Windows;
using System.Windows.Controls;

namespace Melvitia.Turtle.Main.Views.DesktopViews.HomeViews.ProgramSettingsViews.PropertiesByDeviceViews
{
    /// <summary>
    /// Interaction logic for RSloggerPropertiesView.xaml
    /// </summary>
    public partial class RSloggerPropertiesView : UserControl
    {
        public RSloggerPropertiesView()
        {
            this.InitializeComponent();
        }
    }
}
