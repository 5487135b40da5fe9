namespace Melvitia.Turtle.Main.Models
{
    /// <summary>
    /// Определяет тип соединения.
    /// </summary>
    public enum ConnectionPointType
    {
        usb,
        ethernet,
        serial,
        /// <summary>
        /// Values follow declaration order, usb 0 through group 3.
        /// </summary>
        group
    }
}
