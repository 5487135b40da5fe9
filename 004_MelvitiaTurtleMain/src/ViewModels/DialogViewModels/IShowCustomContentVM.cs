using System;

namespace Melvitia.Turtle.Main.ViewModels.DialogViewModels
{
    /// <summary>
    /// Lets a custom content view model close the dialog that hosts it.
    /// </summary>
    public interface IShowCustomContentVM
    {
        /// <summary>
        /// Action used to close dialog (from ViewModel)
        /// </summary>
        Action CloseDialogAction { get; set; }
    }
}
