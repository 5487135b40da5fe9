/*
 * Code-behind for a WPF UserControl whose content and bindings come entirely from its XAML markup.
 */
using System.Windows.Controls;

namespace Melvitia.Turtle.Main.Views.DialogViews.DialogPartPnls
{
    /// <summary>
    /// Interaction logic for BatteryExchangeInfoDialogPnl.xaml
    /// </summary>
    public partial class BatteryExchangeInfoDialogPnl : UserControl
    {
        public BatteryExchangeInfoDialogPnl()
        {
            InitializeComponent();
        }
    }
}
