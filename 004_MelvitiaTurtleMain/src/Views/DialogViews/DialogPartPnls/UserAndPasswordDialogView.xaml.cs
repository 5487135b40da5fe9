/*
 * Code-behind for the user-and-password dialog view that puts keyboard focus on its pass field
 * when the view is loaded.
 */
using System.Windows;

namespace Melvitia.Turtle.Main.Views.DialogViews.DialogPartPnls
{
    /// <summary>
    /// Interaction logic for UserAndPasswordDialogView.xaml
    /// </summary>
    public partial class UserAndPasswordDialogView
    {
        public UserAndPasswordDialogView()
        {
            InitializeComponent();
            Loaded += UserAndPasswordDialogView_Loaded;
        }

        private void UserAndPasswordDialogView_Loaded(object sender, RoutedEventArgs e)
        {
            // This runs on Loaded, not on visibility changes as the other dialog panels do.
            pass.Focus();
        }
    }
}
