/*
 * None is zero, so it is the default when no group choice is set.
 */
namespace Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels
{
    public enum DeviceToGroupEnum
    {
        None,
        Select,
        New
    }
}
