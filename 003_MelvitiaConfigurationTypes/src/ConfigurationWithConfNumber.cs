namespace Melvitia.Configuration.Types
{
    /// <summary>
    /// Configuration of a device that numbers its configurations: the device sends the number of
    /// its current configuration with its measured data, so data measured under another
    /// configuration can be told apart.
    /// </summary>
    public abstract class ConfigurationWithConfNumber : Configuration
    {
        #region Properties
        /// <summary>
        /// Number of the configuration as the device read it.
        /// </summary>
        public byte ConfNumber { get; set; }
        #endregion
    }
}
