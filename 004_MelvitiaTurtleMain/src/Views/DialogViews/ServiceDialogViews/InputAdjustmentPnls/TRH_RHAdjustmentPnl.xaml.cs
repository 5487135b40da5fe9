/*
 * WPF UserControl whose constructor does nothing but load the layout and bindings defined in its
 * XAML.
 */
using System.Windows.Controls;

namespace Melvitia.Turtle.Main.Views.DialogViews.ServiceDialogViews.InputAdjustmentPnls
{
    /// <summary>
    /// Interaction logic for TRH_RHAdjustmentPnl.xaml
    /// </summary>
    public partial class TRH_RHAdjustmentPnl : UserControl
    {
        public TRH_RHAdjustmentPnl()
        {
            InitializeComponent();
        }
    }
}
