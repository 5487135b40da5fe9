/*
 * New is zero, so an unset state reads as New.
 */
namespace Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DisplayViewModels
{
    public enum CustomDisplayState
    {
        New,
        Edit
    }
}
