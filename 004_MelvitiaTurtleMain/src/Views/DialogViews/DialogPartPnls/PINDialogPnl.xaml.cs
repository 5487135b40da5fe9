/*
 * Code-behind for the PIN dialog panel that puts keyboard focus on its pass input each time the
 * panel becomes visible, so the user can type at once.
 */
using Melvitia.Turtle.Main.ViewModels.DialogViewModels;
using System.Windows;

namespace Melvitia.Turtle.Main.Views.DialogViews.DialogPartPnls
{
    /// <summary>
    /// Interaction logic for PINDialogPnl.xaml
    /// </summary>
    public partial class PINDialogPnl
    {
        public PINDialogPnl()
        {
            InitializeComponent();
            IsVisibleChanged += PINDialogPnl_IsVisibleChanged;
        }

        private void PINDialogPnl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Only the change to visible is handled; hiding the panel does nothing.
            if ((bool)e.NewValue)
            {
                // if visible
                Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ContextIdle, new System.Action(delegate
                {
                    pass.Focus();
                }));
            }
        }
    }
}
