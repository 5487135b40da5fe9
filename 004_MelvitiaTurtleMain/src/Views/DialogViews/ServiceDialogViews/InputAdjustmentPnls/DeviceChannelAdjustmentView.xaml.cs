/*
 * Plain WPF UserControl; everything it shows and binds is declared in XAML, which the constructor
 * loads through InitializeComponent.
 */
using System.Windows.Controls;

namespace Melvitia.Turtle.Main.Views.DialogViews.ServiceDialogViews.InputAdjustmentPnls
{
    /// <summary>
    /// Interaction logic for DeviceChannelAdjustmentView.xaml
    /// </summary>
    public partial class DeviceChannelAdjustmentView : UserControl
    {
        public DeviceChannelAdjustmentView()
        {
            InitializeComponent();
        }
    }
}
