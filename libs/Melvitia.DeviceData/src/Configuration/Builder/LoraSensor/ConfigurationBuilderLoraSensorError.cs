namespace Melvitia.Configuration.Builder.LoraSensor
{
    /// <summary>
    /// What the LoRa sensor's builder finds wrong in a configuration memory.
    /// </summary>
    public enum ConfigurationBuilderLoraSensorErrorEnum
    {
        /// <summary>The memory is shorter than a configuration.</summary>
        DataTooShort,
        /// <summary>The memory holds no serial number (no BCD digits, or all zero).</summary>
        InvalidSerialNumber
    }

    /// <summary>
    /// The errors the LoRa sensor's builder found.
    /// </summary>
    public class ConfigurationBuilderLoraSensorError : ConfigurationBuilderError<ConfigurationBuilderLoraSensorErrorEnum>
    {
    }
}
