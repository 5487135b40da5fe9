namespace Melvitia.Configuration.Builder
{
    /// <summary>
    /// What a configuration builder found wrong while decoding or encoding a device's
    /// configuration memory. Each device family's builder has its own kind of error summary.
    /// </summary>
    public abstract class ConfigurationBuilderError
    {
        #region Methods
        /// <summary>
        /// The errors as text for the user.
        /// </summary>
        public abstract override string ToString();
        #endregion
    }
}
