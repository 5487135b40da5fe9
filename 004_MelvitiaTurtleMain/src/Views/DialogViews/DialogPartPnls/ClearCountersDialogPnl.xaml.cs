/*
 * WPF UserControl whose constructor only loads the layout defined in its XAML.
 */
using System.Windows.Controls;

namespace Melvitia.Turtle.Main.Views.DialogViews.DialogPartPnls
{
    public partial class ClearCountersDialogPnl : UserControl
    {
        public ClearCountersDialogPnl()
        {
            InitializeComponent();
        }
    }
}
