/*
 * Selects which button set a dialog shows, from one button to none.
 */
namespace Melvitia.Turtle.Main.ViewModels.DialogViewModels
{
    public enum DialogModeEnum
    {
        Ok,
        Cancel,
        OkCancel,
        YesNo,
        YesNoCancel,
        NoButtons
    }
}
