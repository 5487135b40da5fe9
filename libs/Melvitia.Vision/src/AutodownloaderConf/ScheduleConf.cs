using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;
using Melvitia.DateTimeUtils;

namespace Melvitia.AutodownloaderConf
{
    /// <summary>
    /// When the autodownloader downloads: on the days of Days, at each time of day of Times.
    /// </summary>
    [DataContract]
    public class ScheduleConf
    {
        #region Properties
        /// <summary>
        /// The days of the week it downloads on.
        /// </summary>
        [DataMember]
        public DayOfWeekFlaggedEnum Days { get; set; }

        /// <summary>
        /// The times of day it downloads at.
        /// </summary>
        [DataMember]
        public List<TimeSpan> Times { get; set; }
        #endregion

        #region Constructors
        /// <summary>
        /// The default schedule: every day at midnight.
        /// </summary>
        public ScheduleConf()
        {
            Days = (DayOfWeekFlaggedEnum)0x7F;
            Times = new List<TimeSpan> { TimeSpan.Zero };
        }
        #endregion

        #region Methods
        /// <summary>
        /// A copy that shares nothing with this one.
        /// </summary>
        public ScheduleConf Clone()
        {
            return new ScheduleConf { Days = Days, Times = new List<TimeSpan>(Times) };
        }

        /// <summary>
        /// The schedule in one line: the days from Monday on, then the times, e.g. "Mon, Fri: 08:00, 16:30".
        /// </summary>
        public string ToInfoString()
        {
            string[] names = CultureInfo.CurrentCulture.DateTimeFormat.AbbreviatedDayNames;
            IEnumerable<string> days = Enumerable.Range(1, 7).Select(i => i % 7)
                .Where(d => Days.HasFlag((DayOfWeekFlaggedEnum)(1 << d))).Select(d => names[d]);
            return string.Join(", ", days) + ": " + string.Join(", ", Times.Select(t => t.ToString(@"hh\:mm")));
        }
        #endregion
    }
}
