/*
 * Read-only export state, made up of a title, a sending flag and integer progress, with a change
 * event that views can bind to.
 */
using System.ComponentModel;

namespace Melvitia.Turtle.Main.ViewModels.DialogViewModels.SpecialBlockingDialogVM
{
    internal interface ICheckExportingData
    {
        string Title { get; }

        bool SendingData { get; }

        int SendingDataProgress { get; }

        event PropertyChangedEventHandler PropertyChanged;
    }
}
