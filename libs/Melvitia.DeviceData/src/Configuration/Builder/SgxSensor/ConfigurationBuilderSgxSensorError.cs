namespace Melvitia.Configuration.Builder.SgxSensor
{
    /// <summary>
    /// What the SGX sensor's builder finds wrong in a configuration memory.
    /// </summary>
    public enum ConfigurationBuilderSgxSensorErrorEnum
    {
        /// <summary>The memory is shorter than a configuration.</summary>
        DataTooShort,
        /// <summary>The memory holds no serial number (no BCD digits, or all zero).</summary>
        InvalidSerialNumber
    }

    /// <summary>
    /// The errors the SGX sensor's builder found.
    /// </summary>
    public class ConfigurationBuilderSgxSensorError : ConfigurationBuilderError<ConfigurationBuilderSgxSensorErrorEnum>
    {
    }
}
