/*
 * Builds the control's visual content from its XAML through InitializeComponent, with no extra
 * logic in code-behind.
 */
using System.Windows.Controls;

namespace Melvitia.Turtle.Main.Views.DesktopViews.DeviceViews.SharedPnls
{
    /// <summary>
    /// Interaction logic for AlarmInfoPnl.xaml
    /// </summary>
    public partial class AlarmInfoPnl : UserControl
    {
        public AlarmInfoPnl()
        {
            InitializeComponent();
        }
    }
}
