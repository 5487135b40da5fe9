/*
 * Wraps a basic dialog so callers can attach their own handlers to its Yes, No, Cancel and Ok
 * buttons, choosing which handlers to set through the constructor overloads. Each overridden
 * button action first hides the dialog, then calls the matching handler if one is set; a button
 * with no handler only closes the dialog.
 */
using System;

namespace Melvitia.Turtle.Main.ViewModels.DialogViewModels
{
    public class DesktopDialogViewModel : BasicDialogViewModel
    {
        /// <summary>
        /// These public fields stay null unless the chosen constructor or outside code assigns
        /// them, and a null field leaves its button doing nothing but hiding the dialog.
        /// </summary>
        public Action<object> NoButtonActionParam;

        public Action<object> YesButtonActionParam;

        public Action<object> CancelButtonActionParam;

        public Action<object> OkButtonActionParam;

        public DesktopDialogViewModel(DialogModeEnum mode, string title, string message)
            : base(title, message)
        {
            InitNewDialog(mode);
        }

        public DesktopDialogViewModel(DialogModeEnum mode, string title, string message, Action<object> okButtonAction)
            : base(title, message)
        {
            InitNewDialog(mode);
            // Because the argument is wrapped in a lambda, the field is non-null even when
            // okButtonAction is null, so that case passes the check in OkButtonAction and throws
            // only when clicked.
            OkButtonActionParam = new Action<object>(p => { okButtonAction(p); });
        }

        public DesktopDialogViewModel(DialogModeEnum mode, string title, string message, Action<object> yesButtonAction, Action<object> noButtonAction)
            : base(title, message)
        {
            InitNewDialog(mode);
            YesButtonActionParam = new Action<object>(p => { yesButtonAction(p); });
            NoButtonActionParam = new Action<object>(p => { noButtonAction(p); });
        }

        public DesktopDialogViewModel(DialogModeEnum mode, string title, string message, Action<object> yesButtonAction, Action<object> noButtonAction, Action<object> cancelButtonAction)
            : base(title, message)
        {
            InitNewDialog(mode);
            YesButtonActionParam = new Action<object>(p => { yesButtonAction(p); });
            NoButtonActionParam = new Action<object>(p => { noButtonAction(p); });
            CancelButtonActionParam = new Action<object>(p => { cancelButtonAction(p); });
        }

        protected override void NoButtonAction(object obj)
        {
            // Hiding comes before the handler runs, so the dialog is already closed even if the
            // handler throws or opens another dialog.
            IsVisible = false;
            if (NoButtonActionParam != null)
                NoButtonActionParam(obj);
        }

        protected override void YesButtonAction(object obj)
        {
            IsVisible = false;
            if (YesButtonActionParam != null)
                YesButtonActionParam(obj);
        }

        protected override void CancelButtonAction(object obj)
        {
            IsVisible = false;
            if (CancelButtonActionParam != null)
                CancelButtonActionParam(obj);
        }

        protected override void OkButtonAction(object obj)
        {
            IsVisible = false;
            if (OkButtonActionParam != null)
                OkButtonActionParam(obj);
        }
    }
}
