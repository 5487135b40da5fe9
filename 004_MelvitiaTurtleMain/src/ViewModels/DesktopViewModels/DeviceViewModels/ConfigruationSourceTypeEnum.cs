namespace Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels
{
    /// <summary>
    /// Source/destination for read/write configuration
    /// </summary>
    public enum ConfigruationSourceTypeEnum
    {
        /// <summary>
        /// file = 0, device = 1 by declaration order.
        /// </summary>
        file,
        device
    }
}
