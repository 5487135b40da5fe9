using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Melvitia.AutodownloaderConf;
using Melvitia.DateTimeUtils;

namespace Melvitia.Turtle.Main.ViewModels.DesktopViewModels.AutodownloaderConfViewModels
{
    /// <summary>
    /// Edits a schedule in place: its days (a tick box a day, Monday first) and its times of day.
    /// Every change raises Info.
    /// </summary>
    public class ScheduleConfViewModel : ViewModelBase
    {
        #region Variables
        private ScheduleConf conf;
        private string newTime;
        #endregion

        #region Properties
        /// <summary>The days of the week, Monday first.</summary>
        public List<DayChecked> Days { get; private set; }

        /// <summary>The times of day, in order.</summary>
        public List<TimeSpan> Times
        {
            get { return conf.Times.OrderBy(t => t).ToList(); }
        }

        /// <summary>A time of day to add (hh:mm).</summary>
        public string NewTime
        {
            get { return newTime; }
            set { newTime = value; OnPropertyChanged("NewTime"); }
        }

        /// <summary>The schedule in one line.</summary>
        public string Info
        {
            get { return conf.ToInfoString(); }
        }

        /// <summary>Adds NewTime, a time of day not yet in the schedule.</summary>
        public RelayCommand AddTimeCmd { get; private set; }

        /// <summary>Removes the time of day given as the parameter.</summary>
        public RelayCommand RemoveTimeCmd { get; private set; }
        #endregion

        #region Constructors
        public ScheduleConfViewModel(ScheduleConf conf)
        {
            this.conf = conf;
            string[] names = CultureInfo.CurrentCulture.DateTimeFormat.DayNames;
            Days = Enumerable.Range(1, 7).Select(i => new DayChecked((DayOfWeekFlaggedEnum)(1 << (i % 7)), names[i % 7], this)).ToList();
            AddTimeCmd = new RelayCommand(o =>
            {
                TimeSpan time;
                if (TimeSpan.TryParse(NewTime, out time) && time >= TimeSpan.Zero && time < TimeSpan.FromDays(1) && !conf.Times.Contains(time))
                {
                    conf.Times.Add(time);
                    NewTime = null;
                    TimesChanged();
                }
            });
            RemoveTimeCmd = new RelayCommand(o =>
            {
                if (o is TimeSpan && conf.Times.Remove((TimeSpan)o))
                    TimesChanged();
            });
        }
        #endregion

        #region Methods
        /// <summary>True when the schedule downloads on the day.</summary>
        public bool IsDayChecked(DayOfWeekFlaggedEnum day)
        {
            return (conf.Days & day) == day;
        }

        /// <summary>Adds the day to the schedule or takes it out; true when that changed it.</summary>
        public bool SetDayChecked(DayOfWeekFlaggedEnum day, bool isChecked)
        {
            if (IsDayChecked(day) == isChecked)
                return false;
            conf.Days = isChecked ? conf.Days | day : conf.Days & ~day;
            OnPropertyChanged("Info");
            return true;
        }

        private void TimesChanged()
        {
            OnPropertyChanged("Times");
            OnPropertyChanged("Info");
        }
        #endregion
    }
}
