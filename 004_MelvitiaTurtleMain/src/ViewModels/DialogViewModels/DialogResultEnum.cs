/*
 * Four outcomes a dialog can report, one for each button kind.
 */
namespace Melvitia.Turtle.Main.ViewModels.DialogViewModels
{
    public enum DialogResultEnum
    {
        Ok,
        Cancel,
        Yes,
        No
    }

}
