using System.Collections.Generic;

namespace Melvitia.Types.Cloud.Configuration.SgxSensor
{
    /// <summary>
    /// One channel of a cloud configuration patch; the binary input values are set for binary
    /// channels only.
    /// </summary>
    public class ChannelConfigurationVM
    {
        #region Properties
        /// <summary>
        /// Whether the channel records.
        /// </summary>
        public bool? Enabled { get; set; }

        /// <summary>
        /// Binary input type.
        /// </summary>
        public int? BinInputType { get; set; }

        /// <summary>
        /// Binary input state for the high level.
        /// </summary>
        public int? BinModeH { get; set; }

        /// <summary>
        /// Binary input state for the low level.
        /// </summary>
        public int? BinModeL { get; set; }

        /// <summary>
        /// 1 when input changes are not sent, else 0.
        /// </summary>
        public int? SuppressChanges { get; set; }

        /// <summary>
        /// Alarms keyed by their number, counted from 1.
        /// </summary>
        public Dictionary<int, AlarmConfigurationVM> Alarms { get; } = new Dictionary<int, AlarmConfigurationVM>();
        #endregion
    }
}
