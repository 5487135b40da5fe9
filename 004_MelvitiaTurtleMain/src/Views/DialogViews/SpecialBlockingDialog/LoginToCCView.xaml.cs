/*
 * Login dialog control that steers keyboard focus and copies the typed password into its
 * LoginToCCVM data context. When the control loads, it focuses the password box if remember-me is
 * set and the email box otherwise. Whenever the processing panel is shown or hidden, focus returns
 * to the password box.
 */
using System.Windows;
using System.Windows.Controls;

namespace Melvitia.Turtle.Main.Views.DialogViews.SpecialBlockingDialog
{
    /// <summary>
    /// Interaction logic for LoginToCCView.xaml
    /// </summary>
    public partial class LoginToCCView : UserControl
    {
        public LoginToCCView()
        {
            InitializeComponent();
            Loaded += LoginToCCView_Loaded;
            // The handler runs on both show and hide, so focus comes back to the password box once
            // processing ends as well.
            proccessingPnl.IsVisibleChanged += ProccessingPnl_IsVisibleChanged;
        }

        private void ProccessingPnl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            passwordBox.Focus();
        }

        /// <summary>
        /// A password box can't be bound: each change of the password is handed to the view model.
        /// </summary>
        private void PasswordBox_PasswordChanged(object sender, RoutedEventArgs e)
        {
            ((ViewModels.DialogViewModels.SpecialBlockingDialogVM.LoginToCCVM)DataContext).Password = passwordBox.Password;
        }

        private void LoginToCCView_Loaded(object sender, RoutedEventArgs e)
        {
            // DataContext must already be a LoginToCCVM when the control loads; otherwise this
            // cast throws.
            var dataContext = ((ViewModels.DialogViewModels.SpecialBlockingDialogVM.LoginToCCVM)DataContext);

            // With remember-me on, the email is presumably filled in already, so the cursor goes
            // straight to the password.
            if (dataContext.IsRememberMe)
            {
                passwordBox.Focus();
            }
            else
            {
                emailTbx.Focus();
            }
        }
    }
}
