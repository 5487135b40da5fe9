using System.Collections.Generic;
using System.Linq;

namespace Melvitia.Display.Models
{
    /// <summary>
    /// The refresh intervals and graph ranges a display offers, each with its text.
    /// </summary>
    public class RangesModel
    {
        #region Constants
        private static readonly ushort[] REFRESH_INTERVALS = { 1, 2, 5, 10, 20, 30, 60 };
        private static readonly ushort[] REFRESH_INTERVALS_BATTERY = { 10, 20, 30, 60, 120, 300, 600 };
        private static readonly int[] GRAPH_RANGES = { 600, 1800, 3600, 7200, 21600, 43200, 86400 };
        #endregion

        #region Properties
        /// <summary>
        /// Refresh intervals in seconds.
        /// </summary>
        public Dictionary<ushort, string> RefreshIntervals { get; private set; }

        /// <summary>
        /// Refresh intervals in seconds for devices on batteries, which are read more seldom.
        /// </summary>
        public Dictionary<ushort, string> RefreshIntervalsBatteryDevices { get; private set; }

        /// <summary>
        /// Graph ranges in seconds.
        /// </summary>
        public Dictionary<int, string> GraphRanges { get; private set; }
        #endregion

        #region Constructors
        /// <summary>
        /// The ranges with their texts.
        /// </summary>
        public RangesModel()
        {
            RefreshIntervals = REFRESH_INTERVALS.ToDictionary(s => s, s => SecondsToText(s));
            RefreshIntervalsBatteryDevices = REFRESH_INTERVALS_BATTERY.ToDictionary(s => s, s => SecondsToText(s));
            GraphRanges = GRAPH_RANGES.ToDictionary(s => s, s => SecondsToText(s));
        }
        #endregion

        #region Methods
        private static string SecondsToText(int seconds)
        {
            if (seconds % 3600 == 0)
                return seconds / 3600 + " h";
            if (seconds % 60 == 0)
                return seconds / 60 + " min";
            return seconds + " s";
        }
        #endregion
    }
}
