/*
 * Shows a dialog saying that export to the database is not possible. It offers two buttons, and
 * each one runs the caller's callback and hides the dialog; one of them also opens the database
 * connection settings.
 */
using System;
using Melvitia.Turtle.Main.Containers;
using Melvitia.Turtle.Main.Resources;

namespace Melvitia.Turtle.Main.ViewModels.DialogViewModels
{
    public class DatabaseConnNotSetGoToSettDialogVM : DialogViewModel
    {
        public DatabaseConnNotSetGoToSettDialogVM(Action setWinFormsHiddenToFalse)
                    : base(StrLocal.FixMainNotifyCannotExportToDB, StrLocal.FixMainNotifyCannotExportToDBDescription1)
        {
            InitNewDialog();

            DialogButtonViewModel learnMoreButton = new DialogButtonViewModel(StrLocal.GoToDBConnSett, o =>
            {
                setWinFormsHiddenToFalse();
                IsVisible = false;
                // This runs only after the callback has been called and the dialog is hidden, and
                // it reaches the settings screen through the shared container instance.
                ManageDeviceViewModelContainer.Instance.Home.GoToDatabaseConnSett();
            });
            Buttons.Add(learnMoreButton);

            DialogButtonViewModel cancelButton = new DialogButtonViewModel(StrLocal.FixMainDlgBtnCancelTitle, o =>
            {
                setWinFormsHiddenToFalse();
                IsVisible = false;
            });
            Buttons.Add(cancelButton);
        }
    }
}
