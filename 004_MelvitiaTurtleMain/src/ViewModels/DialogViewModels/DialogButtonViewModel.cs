using System;

namespace Melvitia.Turtle.Main.ViewModels.DialogViewModels
{
    /// <summary>
    /// Define a dialog button object (basically only its content associated with a action to perform when it is clicked).
    /// </summary>
    public class DialogButtonViewModel : ViewModelBase
    {
        /// <summary>
        /// Value setting if the button should be enabled (from user action perspective and visually (gray color))
        /// </summary>
        public bool IsEnabled
        {
            get
            {
                return isEnabled;
            }
            set
            {
                // Raises a notification only on a real change, so re-assigning the same value does
                // not refresh bindings.
                if (isEnabled != value)
                {
                    isEnabled = value;
                    OnPropertyChanged("IsEnabled");
                }
            }
        }

        /// <summary>
        /// Buttons start enabled; the default command checks this flag through CanExecute.
        /// </summary>
        private bool isEnabled = true;

        /// <summary>
        /// Value setting if the button should be visible (from visibility perspective)
        /// </summary>
        public bool IsButtonVisible
        {
            get
            {
                return isButtonVisible;
            }
            set
            {
                if (isButtonVisible != value)
                {
                    isButtonVisible = value;
                    OnPropertyChanged("IsButtonVisible");
                }
            }
        }

        /// <summary>
        /// Defaults to false, but every constructor sets it, and the shorter overloads pass true.
        /// </summary>
        private bool isButtonVisible;

        /// <summary>
        /// Button title
        /// (private set to be read only, init via constructor)
        /// </summary>

        public string ButtonTitle { get; private set; }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="title"></param>
        /// <param name="buttonAction"></param>
        public DialogButtonViewModel(string title, Action<object> buttonAction)
            : this(title, buttonAction, true)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="title"></param>
        /// <param name="buttonAction"></param>
        /// <param name="isVisible"></param>
        public DialogButtonViewModel(string title, Action<object> buttonAction, bool isVisible)
        {
            this.IsButtonVisible = isVisible;
            this.ButtonTitle = title;
            
            // CanExecute is tied to IsEnabled here; with the canAction overloads IsEnabled does
            // not feed into the command, so disabling must come from canAction.
            ButtonCommand = new RelayCommand(o => buttonAction(o), o => IsEnabled);
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="title"></param>
        /// <param name="buttonAction"></param>
        /// <param name="canAction"></param>
        public DialogButtonViewModel(string title, Action<object> buttonAction, Predicate<object> canAction)
            : this(title, buttonAction, canAction, true)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="title"></param>
        /// <param name="buttonAction"></param>
        /// <param name="canAction"></param>
        /// <param name="isVisible"></param>
        public DialogButtonViewModel(string title, Action<object> buttonAction, Predicate<object> canAction, bool isVisible)
        {
            this.IsButtonVisible = isVisible;
            this.ButtonTitle = title;

            // Here the caller's predicate alone decides whether the command can run.
            ButtonCommand = new RelayCommand(buttonAction, canAction);
        }

        /// <summary>
        /// Button command
        /// (private set to be read only, init via constructor)
        /// </summary>
        public RelayCommand ButtonCommand { get; private set; }
    }
}
