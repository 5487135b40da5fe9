namespace Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels
{
    /// <summary>
    /// Device detial states for deviceModelDetailVM
    /// </summary>
    public enum DeviceDetailStateEnum
    {
        /// <summary>
        /// Edit existing, new, or new inside a group.
        /// </summary>
        Edit, 
        New, 
        NewInGroup
    }
}
