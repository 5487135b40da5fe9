/*
 * Code-behind for the timeout dialog panel; it only builds its XAML-defined content through
 * InitializeComponent and has no logic of its own.
 */
using Melvitia.Turtle.Main.ViewModels.DialogViewModels;
using System.Windows;

namespace Melvitia.Turtle.Main.Views.DialogViews.DialogPartPnls
{
    /// <summary>
    /// Interaction logic for TimeoutDialogPnl.xaml
    /// </summary>
    public partial class TimeoutDialogPnl
    {
        public TimeoutDialogPnl()
        {
            InitializeComponent();
        }
    }
}
