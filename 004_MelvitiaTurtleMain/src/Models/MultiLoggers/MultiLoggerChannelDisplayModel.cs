using Melvitia.Configuration.Types.Multilogger;

namespace Melvitia.Turtle.Main.Models.MultiLoggers
{
    /// <summary>
    /// A multilogger's channel as its display and the custom display's channel choice show it:
    /// its number and description, the input it is measured on, and its value now.
    /// </summary>
    public abstract class MultiLoggerChannelDisplayModel : ChannelDisplayModel
    {
        #region Variables
        private string actualValue, actValErr;
        private bool isActValErr;
        #endregion

        #region Properties
        /// <summary>The description of the channel's input.</summary>
        public string InputDescription { get; private set; }

        /// <summary>The value now, as shown.</summary>
        public string ActualValue
        {
            get { return actualValue; }
            set
            {
                if (actualValue != value)
                {
                    actualValue = value;
                    OnPropertyChanged("ActualValue");
                }
            }
        }

        /// <summary>The value now is in error.</summary>
        public bool IsActValErr
        {
            get { return isActValErr; }
            set
            {
                if (isActValErr != value)
                {
                    isActValErr = value;
                    OnPropertyChanged("IsActValErr");
                }
            }
        }

        /// <summary>The error of the value now.</summary>
        public string ActValErr
        {
            get { return actValErr; }
            set
            {
                if (actValErr != value)
                {
                    actValErr = value;
                    OnPropertyChanged("ActValErr");
                }
            }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// The channel of channelConf, measured on the input described by inputDescription.
        /// </summary>
        protected MultiLoggerChannelDisplayModel(ChannelMultilogger channelConf, string inputDescription)
            : base(channelConf.Number, channelConf.Description, null, null)
        {
            InputDescription = inputDescription;
        }
        #endregion
    }
}
