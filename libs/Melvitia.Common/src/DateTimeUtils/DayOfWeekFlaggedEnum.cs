using System;

namespace Melvitia.DateTimeUtils
{
    /// <summary>
    /// Days of the week as flags, so a schedule can hold several; each is 1 shifted by the
    /// day's DayOfWeek value.
    /// </summary>
    [Flags]
    public enum DayOfWeekFlaggedEnum
    {
        None = 0,
        Sunday = 1 << DayOfWeek.Sunday,
        Monday = 1 << DayOfWeek.Monday,
        Tuesday = 1 << DayOfWeek.Tuesday,
        Wednesday = 1 << DayOfWeek.Wednesday,
        Thursday = 1 << DayOfWeek.Thursday,
        Friday = 1 << DayOfWeek.Friday,
        Saturday = 1 << DayOfWeek.Saturday
    }
}
