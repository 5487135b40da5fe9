/*
 * Code-behind of a WPF user control whose content is defined in its XAML file.
 */
using System.Windows.Controls;

namespace Melvitia.Turtle.Main.Views.DesktopViews.HomeViews.ProgramSettingsViews
{
    /// <summary>
    /// Interaction logic for DeviceConnectionSettingsView.xaml
    /// </summary>
    public partial class DeviceConnectionSettingsView : UserControl
    {
        /// <summary>
        /// InitializeComponent loads and connects that XAML markup.
        /// </summary>
        public DeviceConnectionSettingsView()
        {
            InitializeComponent();
        }
    }
}
