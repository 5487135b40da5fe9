using System.Collections.Generic;

namespace Melvitia.Configuration.Builder.ULogger
{
    /// <summary>
    /// What the ULogger's builder finds wrong in a configuration memory or configuration.
    /// </summary>
    public enum ConfigurationBuilderULoggerErrorEnum
    {
        /// <summary>The memory ends before the configuration does; nothing was decoded.</summary>
        MemoryTooShort,
        /// <summary>The serial number is not eight BCD digits; nothing was decoded or encoded.</summary>
        InvalidSerialNumber,
        /// <summary>More channels than a ULogger has; nothing was decoded or encoded.</summary>
        TooManyChannels,
        /// <summary>An unknown supply; the configuration keeps its own.</summary>
        UnknowBatteryType,
        /// <summary>
        /// An unknown criterion of a calculation: among the errors the factory defaults put up with;
        /// the memory layout of ConfigurationBuilderULogger holds no such field, so it never reports it.
        /// </summary>
        UnknownCalcFcmCrit,
        /// <summary>A channel of an unknown input; it keeps its own kind.</summary>
        unknown_type_of_analog_input
    }

    /// <summary>
    /// The errors the ULogger's builder found, in the order found.
    /// </summary>
    public class ConfigurationBuilderULoggerError : ConfigurationBuilderError
    {
        #region Properties
        /// <summary>
        /// The errors found; empty when there were none.
        /// </summary>
        public List<ConfigurationBuilderULoggerErrorEnum> Errors { get; } = new List<ConfigurationBuilderULoggerErrorEnum>();
        #endregion

        #region Methods
        /// <inheritdoc/>
        public override string ToString()
        {
            return string.Join(", ", Errors);
        }
        #endregion
    }
}
