using Melvitia.Utils;

namespace Melvitia.Display.MultiLoggers
{
    /// <summary>
    /// A channel's values in a device's measured data: now, its minimum and its maximum (a
    /// multilogger's minimum of 1e8 and maximum of -1e8 are not set yet; null where the device
    /// gives none).
    /// </summary>
    public class ChannelValue
    {
        #region Properties
        /// <summary>The value now.</summary>
        public FloatAndState Actual { get; set; }

        /// <summary>The minimum since it was cleared.</summary>
        public FloatAndState Min { get; set; }

        /// <summary>The maximum since it was cleared.</summary>
        public FloatAndState Max { get; set; }
        #endregion
    }
}
