using System;
using Melvitia.Turtle.Main.Resources;

namespace Melvitia.Turtle.Main.ViewModels.DialogViewModels
{
    /// <summary>
    /// Basic Dialog ViewModel
    /// Buttons for next dialog: Ok, Yes, No, Cancel.
    /// </summary>
    public abstract class BasicDialogViewModel : DialogViewModel
    {
        /// <summary>
        /// Common result  of dialog.
        /// </summary>
        protected DialogResultEnum result;

        /// <summary>
        /// Common dialog mode.
        /// </summary>
        private DialogModeEnum mode;

        /// <summary>
        /// Dialog button Ok.
        /// </summary>
        protected DialogButtonViewModel okBtn;

        /// <summary>
        /// Dialog button Yes.
        /// </summary>
        protected DialogButtonViewModel yesBtn;

        /// <summary>
        /// Dialog button No.
        /// </summary>
        protected DialogButtonViewModel noBtn;

        /// <summary>
        /// Dialog button Cancel.
        /// </summary>
        protected DialogButtonViewModel cancelBtn;

        /// <summary>
        /// Action method on click button No.
        /// </summary>
        protected abstract void NoButtonAction(object obj);

        /// <summary>
        /// Action method on click button Yes.
        /// </summary>
        protected abstract void YesButtonAction(object obj);

        /// <summary>
        /// Action method on click button Cancel.
        /// </summary>
        protected abstract void CancelButtonAction(object obj);

        /// <summary>
        /// Action method on click button Ok.
        /// </summary>
        protected abstract void OkButtonAction(object obj);

        /// <summary>
        /// Konstruktor BasicDialog
        /// </summary>
        public BasicDialogViewModel(String title, String message) : base(title, message)
        {
            // Every dialog creates all four buttons; the mode decides later which ones are
            // visible.
            this.okBtn = new DialogButtonViewModel(StrLocal.FixMainDlgBtnOKTitle, OkButtonAction);
            this.yesBtn = new DialogButtonViewModel(StrLocal.FixMainDlgBtnYesTitle, YesButtonAction);
            this.noBtn = new DialogButtonViewModel(StrLocal.FixMainDlgBtnNoTitle, NoButtonAction);
            this.cancelBtn = new DialogButtonViewModel(StrLocal.FixMainDlgBtnCancelTitle, CancelButtonAction);

            // Register Buttons
            this.Buttons.Add(okBtn);
            // Buttons are added in the order Ok, Yes, No, Cancel, which is the order they are
            // listed in.
            this.Buttons.Add(yesBtn);
            this.Buttons.Add(noBtn);
            this.Buttons.Add(cancelBtn);
        }

        /// <summary>
        /// Basic initial function for designing window.
        /// Sets the visibility of buttons depending on the selected mode.
        /// </summary>
        /// <param name="mode">Mode</param>
        protected virtual void InitNewDialog(DialogModeEnum mode)
        {
            // The base initialisation runs first, so the visibility set below is not overwritten
            // by it.
            InitNewDialog();

            this.mode = mode;
            
            // Hide All buttons
            this.okBtn.IsButtonVisible = false;
            // Every button is hidden first, so reinitialising with a new mode leaves no button
            // visible from the earlier mode.
            this.yesBtn.IsButtonVisible = false;
            this.noBtn.IsButtonVisible = false;
            this.cancelBtn.IsButtonVisible = false;

            // A mode without a case here, like NoButtons, leaves all four buttons hidden.
            switch (mode)
            {
                case DialogModeEnum.Ok:
                    this.okBtn.IsButtonVisible = true;
                    break;
                case DialogModeEnum.Cancel:
                    this.cancelBtn.IsButtonVisible = true;
                    break;
                case DialogModeEnum.OkCancel:
                    this.okBtn.IsButtonVisible = true;
                    this.cancelBtn.IsButtonVisible = true;
                    break;
                case DialogModeEnum.YesNo:
                    this.yesBtn.IsButtonVisible = true;
                    this.noBtn.IsButtonVisible = true;
                    break;
                case DialogModeEnum.YesNoCancel:
                    this.yesBtn.IsButtonVisible = true;
                    this.noBtn.IsButtonVisible = true;
                    this.cancelBtn.IsButtonVisible = true;
                    break;
                case DialogModeEnum.NoButtons:
                    break;
            }
        }
    }
}
