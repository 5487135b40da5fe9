/*
 * Code-behind for the password dialog panel that puts keyboard focus on its pass input each time
 * the panel becomes visible, so typing can start at once.
 */
using Melvitia.Turtle.Main.ViewModels.DialogViewModels;
using System.Windows;

namespace Melvitia.Turtle.Main.Views.DialogViews.DialogPartPnls
{
    /// <summary>
    /// Interaction logic for PasswordDialogPnl.xaml
    /// </summary>
    public partial class PasswordDialogPnl
    {
        public PasswordDialogPnl()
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
