/*
 * UserControl code-behind with no state or handlers; InitializeComponent in the constructor loads
 * the panel's XAML layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace Melvitia.Turtle.Main.Views.DialogViews.ServiceDialogViews.InputAdjustmentPnls
{
    /// <summary>
    /// Interaction logic for InputIsNotSetPnl.xaml
    /// </summary>
    public partial class InputIsNotSetPnl : UserControl
    {
        public InputIsNotSetPnl()
        {
            InitializeComponent();
        }
    }
}
