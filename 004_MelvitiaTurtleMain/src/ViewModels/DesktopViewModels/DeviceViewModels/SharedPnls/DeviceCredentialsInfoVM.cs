/*
 * Holds the bindable state of a device credentials panel: visibility, user name, login flag and a
 * credentials exception kind, with each setter raising change notification under the property name
 * written as a literal string. The login and logout commands do no work themselves. They forward
 * to the LoginAction and LogoutAction delegates, which the owner assigns, and do nothing while
 * those are null.
 */
using System;
using Melvitia.Turtle.Main.CommToService.Processes;

namespace Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels.SharedPnls
{
    public class DeviceCredentialsInfoVM : ViewModelBase
    {
        bool isVisible;
        public bool IsVisible
        {
            get { return isVisible; }
            set
            {
                isVisible = value;
                OnPropertyChanged("IsVisible");
            }
        }

        string username;
        public string Username
        {
            get { return username; }
            set
            {
                username = value; OnPropertyChanged("Username");
            }
        }



        bool isLogin;
        public bool IsLogin
        {
            get { return isLogin; }
            set { isLogin = value; OnPropertyChanged("IsLogin"); }
        }

        CredentialsExceptionTypeEnum credentialsExceptionType;
        public CredentialsExceptionTypeEnum CredentialsExceptionType
        {
            get { return credentialsExceptionType; }
            set
            {
                credentialsExceptionType = value; OnPropertyChanged("CredentialsExceptionType");
            }
        }

        /// <summary>
        /// The command lambdas read the action fields when they execute, not when they are built,
        /// so the delegates can be assigned or replaced after construction.
        /// </summary>
        public DeviceCredentialsInfoVM()
        {
            LogoutCommand = new RelayCommand((o) =>
            {
                this.LogoutAction?.Invoke();
            });

            LoginCommand = new RelayCommand((o) =>
            {
                this.LoginAction?.Invoke();
            });
        }

        public RelayCommand LogoutCommand { get; set; }

        public RelayCommand LoginCommand { get; set; }

        public Action LogoutAction;
        public Action LoginAction;
    }
}
