/*
 * Builds a dialog with restart and cancel buttons. Each button runs its callback, skipping it when
 * null, and then hides the dialog.
 */
using System;
using Melvitia.Turtle.Main.Resources;

namespace Melvitia.Turtle.Main.ViewModels.DialogViewModels
{
    public class RSLoggerRecordOffResetDialog : DialogViewModel
    {
        public RSLoggerRecordOffResetDialog(string aTitle, string aMessage, Action aResetAction, Action aCancelAction)
            : base(aTitle, aMessage)
        {
            InitNewDialog();
            // Buttons appear in the order they are added: restart first, then cancel.
            Buttons.Add(new DialogButtonViewModel(StrLocal.FixRestart, (o) =>
            {
                (aResetAction as Action)?.Invoke();
                IsVisible = false;
            }));
            Buttons.Add(new DialogButtonViewModel(StrLocal.FixCancel, (o) =>
            {
                (aCancelAction as Action)?.Invoke();
                IsVisible = false;
            }));
        }
    }
}
