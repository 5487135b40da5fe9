/*
 * WPF UserControl; the constructor only loads its XAML-declared visual tree, with no other code.
 */
using System.Windows.Controls;

namespace Melvitia.Turtle.Main.Views.DialogViews.ServiceDialogViews
{
    /// <summary>
    /// Interaction logic for ProbeAdjustmentPnl.xaml
    /// </summary>
    public partial class ProbeAdjustmentPnl : UserControl
    {
        public ProbeAdjustmentPnl()
        {
            InitializeComponent();
        }
    }
}
