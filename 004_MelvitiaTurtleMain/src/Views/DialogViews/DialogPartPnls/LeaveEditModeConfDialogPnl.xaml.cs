/*
 * Code-behind for the leave-edit-mode confirmation dialog panel; it only builds its XAML-defined
 * content and adds no logic of its own.
 */
using Melvitia.Turtle.Main.ViewModels.DialogViewModels;
using System.Windows;

namespace Melvitia.Turtle.Main.Views.DialogViews.DialogPartPnls
{
    /// <summary>
    /// Interaction logic for LeaveEditModeConfDialogPnl.xaml
    /// </summary>
    public partial class LeaveEditModeConfDialogPnl
    {
        public LeaveEditModeConfDialogPnl()
        {
            InitializeComponent();
        }
    }
}
