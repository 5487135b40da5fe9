using System.Collections.Generic;

namespace Melvitia.Types.Cloud.Configuration.SgxSensor
{
    /// <summary>
    /// Changes to a sensor's configuration as the cloud takes them; a null value is left
    /// unchanged.
    /// </summary>
    public class SgxSensorConfigurationPatchVM
    {
        #region Properties
        /// <summary>
        /// Message sending interval.
        /// </summary>
        public int? SendingInterval { get; set; }

        /// <summary>
        /// Pressure correction, set when a channel measures pressure.
        /// </summary>
        public double? CorrectionPress { get; set; }

        /// <summary>
        /// Atmospheric pressure, set when no channel measures pressure.
        /// </summary>
        public double? AtmosphericPress { get; set; }

        /// <summary>
        /// Channels keyed by their number.
        /// </summary>
        public Dictionary<int, ChannelConfigurationVM> Channels { get; } = new Dictionary<int, ChannelConfigurationVM>();
        #endregion
    }
}
