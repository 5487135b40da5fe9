namespace Melvitia.Configuration.Types.ULogger
{
    /// <summary>
    /// One measuring channel of a ULogger: what it measures and when it raises an alarm.
    /// </summary>
    public class ChannelULogger : OnConfigurationModelBase, IChannel
    {
        #region Constants
        private const string TYPE = "Type";
        private const string ALARM_ENABLED = "AlarmEnabled";
        private const string ALARM_LOW = "AlarmLow";
        private const string ALARM_HIGH = "AlarmHigh";
        #endregion

        #region Properties
        /// <summary>
        /// What the channel measures and on which input.
        /// </summary>
        public ChannelTypeEnum Type { get { return (ChannelTypeEnum)intMembers[TYPE]; } set { Setter(TYPE, (int)value); } }

        /// <summary>
        /// True when a value outside AlarmLow..AlarmHigh raises an alarm.
        /// </summary>
        public bool AlarmEnabled { get { return boolMembers[ALARM_ENABLED]; } set { Setter(ALARM_ENABLED, value); } }

        /// <summary>
        /// Values below this raise an alarm.
        /// </summary>
        public float AlarmLow { get { return floatMembers[ALARM_LOW]; } set { Setter(ALARM_LOW, value); } }

        /// <summary>
        /// Values above this raise an alarm.
        /// </summary>
        public float AlarmHigh { get { return floatMembers[ALARM_HIGH]; } set { Setter(ALARM_HIGH, value); } }
        #endregion

        #region Constructors
        /// <summary>
        /// A channel of the internal temperature without an alarm.
        /// </summary>
        public ChannelULogger(Configuration aParentConfiguration) : base(aParentConfiguration)
        {
            intMembers.Add(TYPE, (int)ChannelTypeEnum.internalMSPTemperature);
            boolMembers.Add(ALARM_ENABLED, false);
            floatMembers.Add(ALARM_LOW, 0);
            floatMembers.Add(ALARM_HIGH, 0);
        }
        #endregion
    }
}
