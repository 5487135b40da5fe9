/*
 * Holds what a dialog view binds to: its title, message, optional custom content, visibility and
 * buttons. Each setter raises a change notice so the view follows it, and IsVisible is the switch
 * that shows or hides the dialog.
 */
using System.Collections.ObjectModel;

namespace Melvitia.Turtle.Main.ViewModels.DialogViewModels
{
    /// <summary>
    /// A dialog shown over a tab or the window: a title, a message or custom content, and buttons.
    /// </summary>
    public abstract class DialogViewModel : ViewModelBase
    {
        #region Variables
        private string title;
        private string message;
        private object messageContent;
        private bool isVisible;
        #endregion

        #region Properties
        public string Title
        {
            get { return title; }
            set { title = value; OnPropertyChanged("Title"); }
        }

        public string Message
        {
            get { return message; }
            set { message = value; OnPropertyChanged("Message"); }
        }

        /// <summary>Custom content shown in place of the message.</summary>
        public object MessageContent
        {
            // BlockingDialogViewModel sets this back to null after each Show, so one dialog's
            // content doesn't carry into the next.
            get { return messageContent; }
            set { messageContent = value; OnPropertyChanged("MessageContent"); }
        }

        public bool IsVisible
        {
            get { return isVisible; }
            set { isVisible = value; OnPropertyChanged("IsVisible"); }
        }

        public ObservableCollection<DialogButtonViewModel> Buttons { get; private set; }
        #endregion

        #region Constructors
        protected DialogViewModel(string title, string message)
        {
            // Fields are written directly, so no change notices fire here; BlockingDialogViewModel
            // passes empty strings and sets the real ones on each Show.
            this.title = title;
            this.message = message;
            // Created once with a private setter, so a bound view keeps watching this same
            // collection.
            Buttons = new ObservableCollection<DialogButtonViewModel>();
        }
        #endregion

        #region Methods
        /// <summary>Shows the dialog.</summary>
        protected virtual void InitNewDialog()
        {
            // BlockingDialogViewModel's Close sets this back to false when a button is chosen.
            IsVisible = true;
        }
        #endregion
    }
}
