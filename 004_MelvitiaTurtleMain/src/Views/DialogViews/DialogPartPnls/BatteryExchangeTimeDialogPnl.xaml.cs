/*
 * Code-behind for a WPF UserControl panel that adds no behavior beyond loading its XAML-declared
 * layout.
 */
using System.Windows.Controls;

namespace Melvitia.Turtle.Main.Views.DialogViews.DialogPartPnls
{
    /// <summary>
    /// Interaction logic for BatteryExchangeTimeDialogPnl.xaml
    /// </summary>
    public partial class BatteryExchangeTimeDialogPnl : UserControl
    {
        public BatteryExchangeTimeDialogPnl()
        {
            InitializeComponent();
        }
    }
}
