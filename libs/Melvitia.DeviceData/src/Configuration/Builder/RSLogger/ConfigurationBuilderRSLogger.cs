using Melvitia.Configuration.Types.RSLogger;

namespace Melvitia.Configuration.Builder.RSLogger
{
    /// <summary>
    /// Errors of an RS logger's configuration builder.
    /// </summary>
    public class ConfigurationBuilderRSLoggerError : ConfigurationBuilderError<ConfigurationBlockErrorEnum>
    {
    }

    /// <summary>
    /// Turns an RS logger's configuration memory (0x100 bytes) into its configuration and back:
    /// after the header (see ConfigurationBlockBuilder) the record interval at 0x08 and, from
    /// 0x40, each channel's 0x30 bytes:
    /// the alarm (on, lower and upper limit) and the service calibration (K, Q, the upper and
    /// lower point, then the four ADC readings), numbers as 32-bit floats and integers.
    /// </summary>
    public class ConfigurationBuilderRSLogger : ConfigurationBlockBuilder<ConfigurationRSLogger, ConfigurationBuilderRSLoggerError>
    {
        #region Constants
        /// <summary>
        /// Length of the configuration memory.
        /// </summary>
        public const int MemoryLength = 0x100;
        #endregion

        #region Constructors
        public ConfigurationBuilderRSLogger() : base(MemoryLength) { }
        #endregion

        #region Methods
        private protected override void Fields(ConfigurationFields f, ConfigurationRSLogger c)
        {
            f.At(0x08).Int32(() => c.RecordInterval, v => c.RecordInterval = v);
            for (int i = 0; i < ConfigurationRSLogger.ChannelsCount; i++)
            {
                AlarmRSLogger a = c.Alarms[i];
                ServiceCalibration s = c.ServiceCalibrations[i];
                f.At(0x40 + i * 0x30).Bool(() => a.Enabled, v => a.Enabled = v);
                f.SingleAsDouble(() => a.LimitBottom, v => a.LimitBottom = v);
                f.SingleAsDouble(() => a.LimitUpper, v => a.LimitUpper = v);
                f.SingleAsDouble(() => s.ConstK, v => s.ConstK = v);
                f.SingleAsDouble(() => s.ConstQ, v => s.ConstQ = v);
                f.SingleAsDouble(() => s.PointUpper, v => s.PointUpper = v);
                f.SingleAsDouble(() => s.PointBottom, v => s.PointBottom = v);
                f.Int32(() => s.ADCForUpperPoint, v => s.ADCForUpperPoint = v);
                f.Int32(() => s.ADCForBottomPoint, v => s.ADCForBottomPoint = v);
                f.Int32(() => s.ADCReferenceForUpperPoint, v => s.ADCReferenceForUpperPoint = v);
                f.Int32(() => s.ADCReferenceForBottomPoint, v => s.ADCReferenceForBottomPoint = v);
            }
        }
        #endregion
    }
}
