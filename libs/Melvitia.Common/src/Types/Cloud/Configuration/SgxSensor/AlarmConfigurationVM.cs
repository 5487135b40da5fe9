namespace Melvitia.Types.Cloud.Configuration.SgxSensor
{
    /// <summary>
    /// One alarm of a channel in a cloud configuration patch.
    /// </summary>
    public class AlarmConfigurationVM
    {
        #region Properties
        /// <summary>
        /// Whether the alarm is on.
        /// </summary>
        public bool? Enabled { get; set; }

        /// <summary>
        /// Delay before the alarm is raised.
        /// </summary>
        public int? Delay { get; set; }

        /// <summary>
        /// Direction in which the limit is crossed.
        /// </summary>
        public int? Direction { get; set; }

        /// <summary>
        /// Hysteresis code.
        /// </summary>
        public int? Hysteresis { get; set; }

        /// <summary>
        /// Alarm limit.
        /// </summary>
        public double? Limit { get; set; }
        #endregion
    }
}
