/*
 * Code-behind for the CommeterPropertiesView; it only builds its XAML-defined content through
 * InitializeComponent and adds no logic of its own.
 */
using System.Windows.Controls;

namespace Melvitia.Turtle.Main.Views.DesktopViews.HomeViews.ProgramSettingsViews.PropertiesByDeviceViews
{
    /// <summary>
    /// Interaction logic for CommeterPropertiesView.xaml
    /// </summary>
    public partial class CommeterPropertiesView
    {
        public CommeterPropertiesView()
        {
            InitializeComponent();
        }
    }
}
