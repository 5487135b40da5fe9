using System;
using Melvitia.Display.MultiLoggers;
using Melvitia.GUICompoment.MVVMCommon;
using Melvitia.Utils;
using Melvitia.Utils.ConvertUtils;

namespace Melvitia.Display.Models
{
    /// <summary>
    /// A channel that a display shows: its device, description and unit, and its values as texts.
    /// </summary>
    public class DisplayChannelModel : ModelBase
    {
        #region Variables
        private ChannelValue value;
        private DateTime time;
        private DateTime? minTime, maxTime;
        #endregion

        #region Properties
        /// <summary>The device's serial number.</summary>
        public int SerialNumber { get; set; }

        /// <summary>The device's description.</summary>
        public string DeviceDescription { get; set; }

        /// <summary>The channel's number (a multilogger's channel number, else 1 for the first).</summary>
        public byte Number { get; set; }

        /// <summary>The channel's place in the measured data (0 for the first).</summary>
        public int Index { get; set; }

        /// <summary>The channel's description.</summary>
        public string Description { get; set; }

        /// <summary>The channel's unit.</summary>
        public string Unit { get; set; }

        /// <summary>The channel's values.</summary>
        public ChannelValue Value
        {
            get { return value; }
            set
            {
                this.value = value;
                OnPropertyChanged("Actual");
                OnPropertyChanged("Min");
                OnPropertyChanged("Max");
            }
        }

        /// <summary>The value now.</summary>
        public string Actual { get { return Format(value?.Actual); } }

        /// <summary>The minimum, empty while not set.</summary>
        public string Min { get { return Format(value?.Min); } }

        /// <summary>The maximum, empty while not set.</summary>
        public string Max { get { return Format(value?.Max); } }

        /// <summary>When the values were read (the computer's clock).</summary>
        public DateTime Time
        {
            get { return time; }
            set { time = value; OnPropertyChanged("Time"); }
        }

        /// <summary>When the minimum was reached (the device's clock), null while not known.</summary>
        public DateTime? MinTime
        {
            get { return minTime; }
            set { minTime = value; OnPropertyChanged("MinTime"); }
        }

        /// <summary>When the maximum was reached (the device's clock), null while not known.</summary>
        public DateTime? MaxTime
        {
            get { return maxTime; }
            set { maxTime = value; OnPropertyChanged("MaxTime"); }
        }
        #endregion

        #region Methods
        private static string Format(FloatAndState f)
        {
            if (f == null || f.Value == 1e8f || f.Value == -1e8f)
                return "";
            return f.State == FloatStateEnum.ERROR ? f.State.ToString() : f.Value.ToString("0.00");
        }
        #endregion
    }
}
