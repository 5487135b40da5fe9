using System.Windows.Input;
using Melvitia.Turtle.Main.Containers;
using Melvitia.Turtle.Main.Managers;
using Melvitia.Turtle.Main.Resources;
using Melvitia.Turtle.Main.ViewModels.DialogViewModels.SpecialBlockingDialogVM;
using Melvitia.Turtle.Main.Views.DialogViews.SpecialBlockingDialog;

namespace Melvitia.Turtle.Main.ViewModels.DesktopViewModels.ProgramSettingsViewModels
{
    /// <summary>
    /// The cloud's page of the program settings: the sign-in state with the account's e-mail, sign
    /// in (the sign-in view in the blocking dialog) and sign out, and whether the program depends
    /// on the cloud (then it sends nothing to the cloud without a sign-in).
    /// </summary>
    public class MelvitiaCloudViewModel : ViewModelBase
    {
        #region Properties

        /// <summary>
        /// Signed in to the cloud.
        /// </summary>
        public bool IsLogin
        {
            get { return MelvitiaCloudManager.IsLogin; }
        }

        /// <summary>
        /// The e-mail of the signed-in account.
        /// </summary>
        public string Email
        {
            get { return MelvitiaCloudManager.Email; }
        }

        /// <summary>
        /// The program depends on the cloud: it sends nothing to the cloud without a sign-in. Kept
        /// in the program settings at once, as the sign-in's own settings are.
        /// </summary>
        public bool MelvitiaCloudDepend
        {
            get { return ProgramSettingsContainer.ProgramSettings.MelvitiaCloudDepend; }
            set
            {
                ProgramSettingsContainer.ProgramSettings.MelvitiaCloudDepend = value;
                OnPropertyChanged(nameof(MelvitiaCloudDepend));
                MelvitiaCloudManager.MelvitiaCloudDepenedChange();
            }
        }

        /// <summary>
        /// Shows the sign-in in the blocking dialog.
        /// </summary>
        public ICommand SignInCommand { get; private set; }

        /// <summary>
        /// Signs out of the cloud.
        /// </summary>
        public ICommand SignOutCommand { get; private set; }

        #endregion

        #region Constructors

        /// <summary>
        /// The page follows the cloud manager's sign-in state.
        /// </summary>
        public MelvitiaCloudViewModel()
        {
            SignInCommand = new RelayCommand(o =>
            {
                LoginToCCVM loginVM = new LoginToCCVM();
                BlockingDialogViewModelContainer.Instance.ShowCustomContent(StrLocal.MelvitiaCloud, new LoginToCCView { DataContext = loginVM }, loginVM);
            });
            SignOutCommand = new RelayCommand(o => MelvitiaCloudManager.Logout());
            MelvitiaCloudManager.LoginChange += () =>
            {
                OnPropertyChanged(nameof(IsLogin));
                OnPropertyChanged(nameof(Email));
            };
        }

        #endregion
    }
}
