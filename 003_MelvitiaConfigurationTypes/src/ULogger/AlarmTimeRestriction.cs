/*
 * Stores an alarm time restriction as named entries in the base class's typed member dictionaries.
 * Each property reads its entry directly and writes through Setter.
 */
using System;

namespace Melvitia.Configuration.Types.ULogger
{
    public class AlarmTimeRestriction : OnConfigurationModelBase
    {
        public bool Enabled { get { return boolMembers["Enabled"]; } set { Setter("Enabled", value); } }
        public bool IsAppliedToSystemAlarm { get { return boolMembers["IsAppliedToSystemAlarm"]; } set { Setter("IsAppliedToSystemAlarm", value); } }
        /// <summary>
        /// The dictionary holds the day set as a byte, so both accessors cast between byte and
        /// WeekDaysEnum.
        /// </summary>
        public WeekDaysEnum DaysOfWeek { get { return (WeekDaysEnum)byteMembers["DaysOfWeek"]; } set { Setter("DaysOfWeek", (byte)value); } }
        public bool DailyTime { get { return boolMembers["DailyTime"]; } set { Setter("DailyTime", value); } }
        public TimeSpan DailyTimeFrom { get { return timeSpanMembers["DailyTimeFrom"]; } set { Setter("DailyTimeFrom", value); } }
        public TimeSpan DailyTimeTo { get { return timeSpanMembers["DailyTimeTo"]; } set { Setter("DailyTimeTo", value); } }
        #region Constructor
        /// <summary>
        /// Registers every key the properties read, with defaults of disabled, no days, and a 00:00
        /// to 00:00 daily window (zero ticks).
        /// </summary>
        public AlarmTimeRestriction(Configuration aParentConfiguration) : base(aParentConfiguration)
        {
            boolMembers.Add("Enabled", false);
            boolMembers.Add("IsAppliedToSystemAlarm", false);
            byteMembers.Add("DaysOfWeek", 0);
            boolMembers.Add("DailyTime", false);
            timeSpanMembers.Add("DailyTimeFrom", new TimeSpan(0));
            timeSpanMembers.Add("DailyTimeTo", new TimeSpan(0));
        }
        #endregion
    }
}
