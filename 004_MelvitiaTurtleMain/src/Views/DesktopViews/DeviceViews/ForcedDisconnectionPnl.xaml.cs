/*
 * Loads the control's XAML-defined layout through InitializeComponent in its constructor and adds
 * no behaviour of its own.
 */
using System.Windows.Controls;

namespace Melvitia.Turtle.Main.Views.DesktopViews.DeviceViews
{
    /// <summary>
    /// Interaction logic for ForcedDisconnectionPnl.xaml
    /// </summary>
    public partial class ForcedDisconnectionPnl : UserControl
    {
        public ForcedDisconnectionPnl()
        {
            InitializeComponent();
        }
    }
}
