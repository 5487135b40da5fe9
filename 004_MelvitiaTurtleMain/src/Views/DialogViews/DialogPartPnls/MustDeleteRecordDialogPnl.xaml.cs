/*
 * Code-behind for the must-delete-record dialog panel; it only builds its XAML-defined content
 * through InitializeComponent and adds no logic of its own.
 */
using Melvitia.Turtle.Main.ViewModels.DialogViewModels;
using System.Windows;

namespace Melvitia.Turtle.Main.Views.DialogViews.DialogPartPnls
{
    /// <summary>
    /// Interaction logic for MustDeleteRecordDialogPnl.xaml
    /// </summary>
    public partial class MustDeleteRecordDialogPnl
    {
        public MustDeleteRecordDialogPnl()
        {
            InitializeComponent();
        }
    }
}
