using Melvitia.Configuration.Types.Commeter;

namespace Melvitia.Configuration.Builder.Commeter
{
    /// <summary>
    /// Errors of a Commeter's configuration builder.
    /// </summary>
    public class ConfigurationBuilderCommeterError : ConfigurationBuilderError<ConfigurationBlockErrorEnum>
    {
    }

    /// <summary>
    /// Turns a Commeter's configuration memory (0x40 bytes) into its configuration and back: after
    /// the header (see ConfigurationBlockBuilder) the record interval at 0x08.
    /// </summary>
    public class ConfigurationBuilderCommeter : ConfigurationBlockBuilder<ConfigurationCommeter, ConfigurationBuilderCommeterError>
    {
        #region Constants
        /// <summary>
        /// Length of the configuration memory.
        /// </summary>
        public const int MemoryLength = 0x40;
        #endregion

        #region Constructors
        public ConfigurationBuilderCommeter() : base(MemoryLength) { }
        #endregion

        #region Methods
        private protected override void Fields(ConfigurationFields f, ConfigurationCommeter c)
        {
            f.At(0x08).Int32(() => c.RecordInterval, v => c.RecordInterval = v);
        }
        #endregion
    }
}
