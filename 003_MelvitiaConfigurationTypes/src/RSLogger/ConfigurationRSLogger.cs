using System.Collections.Generic;
using System.Linq;

namespace Melvitia.Configuration.Types.RSLogger
{
    /// <summary>
    /// Whether the approximate remaining record time computed for a configuration holds; the
    /// records file view clears it when it opens a configuration from a file.
    /// </summary>
    public class ApproximateRemainingRecordTimeHelper
    {
        #region Properties
        public bool IsValid { get; set; }
        #endregion
    }

    /// <summary>
    /// Configuration of an RS logger: the records' interval and, for each of its channels, the
    /// alarm limits and the service calibration.
    /// </summary>
    public class ConfigurationRSLogger : ConfigurationWithConfNumber
    {
        #region Constants
        /// <summary>
        /// Channels of an RS logger.
        /// </summary>
        public const int ChannelsCount = 2;
        #endregion

        #region Properties
        /// <summary>
        /// Seconds between two records.
        /// </summary>
        public int RecordInterval { get; set; }

        /// <summary>
        /// The alarm of each channel, channel 0 first.
        /// </summary>
        public List<AlarmRSLogger> Alarms { get; set; }

        /// <summary>
        /// The service calibration of each channel, channel 0 first.
        /// </summary>
        public List<ServiceCalibration> ServiceCalibrations { get; set; }

        public ApproximateRemainingRecordTimeHelper ApproximateRemainingRecordTimeHelper { get; set; }
        #endregion

        #region Constructors
        /// <summary>
        /// A configuration recording every minute with the alarms off.
        /// </summary>
        public ConfigurationRSLogger()
        {
            DeviceDescription = "";
            RecordInterval = 60;
            Alarms = Enumerable.Range(0, ChannelsCount).Select(i => new AlarmRSLogger()).ToList();
            ServiceCalibrations = Enumerable.Range(0, ChannelsCount).Select(i => new ServiceCalibration()).ToList();
            ApproximateRemainingRecordTimeHelper = new ApproximateRemainingRecordTimeHelper();
        }
        #endregion
    }
}
