namespace Melvitia.Configuration.Types
{
    /// <summary>
    /// Marks a measuring channel of a device configuration.
    /// </summary>
    public interface IChannel
    {
    }
}
