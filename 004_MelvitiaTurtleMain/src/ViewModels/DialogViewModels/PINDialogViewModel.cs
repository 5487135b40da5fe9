using System;
using Melvitia.Turtle.Main.Resources;
using Melvitia.Turtle.Main.Views.DialogViews.DialogPartPnls;

namespace Melvitia.Turtle.Main.ViewModels.DialogViewModels
{
    /// <summary>
    /// Asks for a PIN: OK runs its action only when the PIN entered is the one expected; a wrong
    /// one keeps the dialog open and says so. Cancel runs its action.
    /// </summary>
    public class PINDialogViewModel : DesktopDialogViewModel
    {
        #region Variables
        private readonly int pin;
        private string enteredPIN;
        #endregion

        #region Properties
        /// <summary>The PIN the user enters.</summary>
        public string EnteredPIN
        {
            get { return enteredPIN; }
            set { enteredPIN = value; OnPropertyChanged("EnteredPIN"); }
        }
        #endregion

        #region Constructors
        public PINDialogViewModel(string title, string message, int pin, Action<object> cancelButtonAction, Action<object> okButtonAction)
            : base(DialogModeEnum.OkCancel, title, message, okButtonAction)
        {
            this.pin = pin;
            CancelButtonActionParam = cancelButtonAction;
            MessageContent = new PINDialogPnl();
        }
        #endregion

        #region Methods
        protected override void OkButtonAction(object obj)
        {
            int entered;
            if (int.TryParse(EnteredPIN, out entered) && entered == pin)
            {
                base.OkButtonAction(obj);
                return;
            }
            Message = StrLocal.FixMainDlgPINWrong;
            EnteredPIN = string.Empty;
        }
        #endregion
    }
}
