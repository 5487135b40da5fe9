using Melvitia.Turtle.Main.Containers;

using System;

namespace Melvitia.Turtle.Main.ViewModels.DialogViewModels.SpecialBlockingDialogVM
{
    /// <summary>
    /// <see cref="ViewModelBase"/> for LoginToCCDialog
    /// </summary>
    public class LoginToCCVM : ViewModelBase, IShowCustomContentVM
    {
        #region Fields

        /// <summary>
        /// The field of the <see cref="Email"/></summary>
        private string email;

        /// <summary>
        /// The field of the <see cref="Password"/></summary>
        private string password;

        /// <summary>
        /// The field of the <see cref="SingInFailText"/></summary>
        private string singInFailText;

        /// <summary>
        /// The field of the <see cref="IsSingInFail"/></summary>
        private bool isSingInFail;

        /// <summary>
        /// The field of the <see cref="IsSingingInProcces"/></summary>
        private bool isSingingInProcces;

        /// <summary>
        /// The field of the <see cref="IsProccesing"/></summary>
        private bool isProccesing;
        #endregion


        #region Properties

        /// <summary>
        /// Login of the user
        /// </summary>
        public string Email
        {
            get => email;
            set
            {
                email = value;
                OnPropertyChanged(nameof(Email));
            }
        }

        /// <summary>
        /// Password of the user
        /// </summary>
        public string Password
        {
            get => password;
            set
            {
                password = value;
                OnPropertyChanged(nameof(Password));
            }
        }

        /// <summary>
        /// Message for the user about the problem with the login to <see cref="MelvitiaCloudManager"/>
        /// </summary>
        public string SingInFailText
        {
            get => singInFailText;
            set
            {
                singInFailText = value;
                OnPropertyChanged(nameof(SingInFailText));
            }
        }

        /// <summary>
        /// Message if login to <see cref="MelvitiaCloudManager"/> is fail 
        /// </summary>
        public bool IsSingInFail
        {
            get => isSingInFail;
            set
            {
                isSingInFail = value;
                OnPropertyChanged(nameof(IsSingInFail));
            }
        }

        /// <summary>
        /// Show Progress bar for login to <see cref="MelvitiaCloudManager"/>
        /// </summary>
        public bool IsSingingInProcces
        {
            get => isSingingInProcces;
            set
            {
                isSingingInProcces = value;
                OnPropertyChanged(nameof(IsSingingInProcces));
            }
        }

        /// <summary>
        /// Block UI controll while data proccesing
        /// </summary>
        public bool IsProccesing
        {
            get => isProccesing;
            set
            {
                isProccesing = value;
                OnPropertyChanged(nameof(IsProccesing));
            }
        }

        /// <summary>
        /// Remember me if this is on saving e-mail address
        /// </summary>
        public bool IsRememberMe
        {
            get
            {
                // The value is read from and written to the shared program settings rather than a
                // field, so a change here affects every other user of ProgramSettings.
                return ProgramSettingsContainer.ProgramSettings.IsRememberMe;
            }
            set
            {
                ProgramSettingsContainer.ProgramSettings.IsRememberMe = value;
                OnPropertyChanged(nameof(IsRememberMe));
            }
        }


        /// <summary>
        /// Close dialog Action
        /// </summary>
        public Action CloseDialogAction { get; set; }

        /// <summary>
        /// Execute some code after user loged
        /// </summary>
        public Action OnLoggedAction { get; set; }
        #endregion


        #region constractor

        /// <summary>
        /// Initializes a new <see cref="LoginToCCVM"/>. 
        /// set all value to standart.
        /// </summary>
        public LoginToCCVM()
        {
            // These go through the setters, so change notifications are raised before any view is
            // bound.
            IsSingInFail = false;
            IsSingingInProcces = false;
            SingInFailText = "";

            // Cancel only invokes CloseDialogAction and is a no-op when no close action has been
            // assigned.
            CancelCommand = new RelayCommand(
                o =>
                {
                    CloseDialogAction?.Invoke();
                });

            SingInCommand = new RelayCommand(SingInToCC);

            // The remembered e-mail is prefilled only when the persisted IsRememberMe setting is
            // on. Otherwise Email stays null.
            if (IsRememberMe)
            {
                Email = ProgramSettingsContainer.ProgramSettings.RememberMeEmail;
            }

        }





        #endregion



        #region Commands

        /// <summary>
        /// Command for the cancel dialog
        /// </summary>
        public RelayCommand CancelCommand { get; set; }


        /// <summary>
        /// Command for start login to <see cref="MelvitiaCloudManager"/>
        /// </summary>
        public RelayCommand SingInCommand { get; set; }

        #endregion


        #region Methods


        /// <summary>
        /// Trying login to <see cref="MelvitiaCloudManager"/>
        /// </summary>
        /// <param name="obj"></param>
        private async void SingInToCC(object obj)
        {
            IsSingingInProcces = true;
            IsSingInFail = false;
            IsProccesing = true;

            // The UI flags are set before this await and cleared after it. Because the method is
            // async void, an exception thrown by LoginAsync is not caught here and leaves
            // IsProccesing and IsSingingInProcces true.
            Models.Managers.MelvitiaCloudManager.LoginResultModel loginResultModel = await Melvitia.Turtle.Main.Managers.MelvitiaCloudManager.LoginAsync(Email, Password);

            IsSingingInProcces = false;
            IsProccesing = false;

            // Both values are taken from the result on every attempt. A success therefore clears
            // the fail flag, and the fail text becomes whatever FailReason holds.
            IsSingInFail = !loginResultModel.IsDone;
            SingInFailText = loginResultModel.FailReason;

            if (loginResultModel.IsDone)
            {
                // The e-mail is written to settings after every successful login, whether or not
                // IsRememberMe is on. The constructor only reads it back when IsRememberMe is on.
                ProgramSettingsContainer.ProgramSettings.RememberMeEmail = Email;
                // The dialog is closed first and OnLoggedAction runs after it. Both are optional,
                // and nothing is invoked when either is null.
                CloseDialogAction?.Invoke();
                OnLoggedAction?.Invoke();
            }
        }

        #endregion
    }

}
