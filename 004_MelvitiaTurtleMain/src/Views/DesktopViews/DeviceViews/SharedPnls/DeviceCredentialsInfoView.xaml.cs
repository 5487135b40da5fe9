/*
 * Loads the XAML-defined layout through InitializeComponent when constructed; the code-behind adds
 * no state, handlers or other logic.
 */
using System.Windows.Controls;

namespace Melvitia.Turtle.Main.Views.DesktopViews.DeviceViews.SharedPnls
{
    /// <summary>
    /// Interaction logic for DeviceCredentialsInfoView.xaml
    /// </summary>
    public partial class DeviceCredentialsInfoView : UserControl
    {
        public DeviceCredentialsInfoView()
        {
            InitializeComponent();
        }
    }
}
