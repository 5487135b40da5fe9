/*
 * View model for one analog multilogger channel. It turns the actual, minimum and maximum readings
 * into two-decimal text plus error flags and state texts. The constructor passes the configuration
 * and description to the base and then calls UpdateValues, which later calls can repeat to refresh
 * the same instance. Each setter raises PropertyChanged only when the value really changes.
 */
using Melvitia.Configuration.Types.Multilogger;
using Melvitia.Display.MultiLoggers;
using Melvitia.Utils;
using Melvitia.Turtle.Main.Resources;
using FloatStateEnum = Melvitia.Utils.ConvertUtils.FloatStateEnum;

namespace Melvitia.Turtle.Main.Models.MultiLoggers
{
    public class AnalogChannelDisplayModel : MultiLoggerChannelDisplayModel
    {
        #region Fields

        /// <summary>
        /// Error flags start false; the texts start null until a reading reports a non-OK state.
        /// </summary>
        private bool isMinValErr = false, isMaxValErr = false;

        private string minValErr, maxValErr;

        private string minValue;
        private string maxValue;

        #endregion //Fields

        #region Properties

        /// <summary>
        /// Holds formatted text or the localized not-set text, not a number.
        /// </summary>
        public string MinValue
        {
            get
            {
                return minValue;
            }
            set
            {
                if (minValue != value)
                {
                    minValue = value;
                    OnPropertyChanged("MinValue");
                }
            }
        }

        public string MaxValue
        {
            get
            {
                return maxValue;
            }
            set
            {
                if (maxValue != value)
                {
                    maxValue = value;
                    OnPropertyChanged("MaxValue");
                }
            }
        }

        public bool IsMinValErr
        {
            get
            {
                return isMinValErr;
            }
            set
            {
                if (isMinValErr != value)
                {
                    isMinValErr = value;
                    OnPropertyChanged("IsMinValErr");
                }
            }
        }

        public string MinValErr
        {
            get
            {
                return minValErr;
            }
            set
            {
                if (minValErr != value)
                {
                    minValErr = value;
                    OnPropertyChanged("MinValErr");
                }
            }
        }

        public bool IsMaxValErr
        {
            get
            {
                return isMaxValErr;
            }
            set
            {
                if (isMaxValErr != value)
                {
                    isMaxValErr = value;
                    OnPropertyChanged("IsMaxValErr");
                }
            }
        }

        public string MaxValErr
        {
            get
            {
                return maxValErr;
            }
            set
            {
                if (maxValErr != value)
                {
                    maxValErr = value;
                    OnPropertyChanged("MaxValErr");
                }
            }
        }

        #endregion Properties

        #region Constructor

        public AnalogChannelDisplayModel(ChannelValue channelData, ChannelMultilogger channelConf, string inputDescription)
            : base(channelConf, inputDescription)
        {
            UpdateValues(channelData, channelConf);
        }

        #endregion //Constructors

        #region Methods

        internal void UpdateValues(ChannelValue channelData, ChannelMultilogger channelConf)
        {
            // Formats with two decimals and the current culture's decimal separator, so 3.14159
            // becomes 3.14.
            ActualValue = channelData.Actual.Value.ToString("0.00");

            // A minimum equal to 1e+08f is shown as the not-set text; any other value is formatted
            // like the actual value.
            MinValue = channelData.Min.Value != 1e+08f ? channelData.Min.Value.ToString("0.00") : StrLocal.FixMainMinMaxValueNotSet;

            // The maximum uses the negated constant, -1e+08f, for the same not-set case.
            MaxValue = channelData.Max.Value != -1e+08f ? channelData.Max.Value.ToString("0.00") : StrLocal.FixMainMinMaxValueNotSet;

            // A reading is flagged whenever its state is anything other than OK.
            IsActValErr = channelData.Actual.State != FloatStateEnum.OK;

            IsMinValErr = channelData.Min.State != FloatStateEnum.OK;

            IsMaxValErr = channelData.Max.State != FloatStateEnum.OK;

            // Error texts are written only while flagged. When a state returns to OK, the flag
            // clears but the previous text stays in its property.
            if (IsActValErr)
                ActValErr = channelData.Actual.State.ToString();

            if (IsMinValErr)
                MinValErr = channelData.Min.State.ToString();

            // The text is the enum member's name from ToString.
            if (IsMaxValErr)
                MaxValErr = channelData.Max.State.ToString();
        }

        #endregion //Methods
    }
}
