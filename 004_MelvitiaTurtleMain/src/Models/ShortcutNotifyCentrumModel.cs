using Melvitia.Turtle.Main.Containers;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Windows;

namespace Melvitia.Turtle.Main.Models
{
    /// <summary>
    /// The shortcut of the notify centre: each message added is shown for ShortcutViewSeconds of the
    /// program settings, then leaves the list.
    /// </summary>
    public class ShortcutNotifyCentrumModel
    {
        #region Constants

        /// <summary>
        /// How often the shown messages are checked for their end, in milliseconds.
        /// </summary>
        private const int CHECK_PERIOD_MS = 250;

        #endregion

        #region Variables

        private readonly ObservableCollection<NotifyCentrumItemModel> actions = new ObservableCollection<NotifyCentrumItemModel>();
        private readonly Dictionary<NotifyCentrumItemModel, DateTime> hideTimes = new Dictionary<NotifyCentrumItemModel, DateTime>();
        private readonly object lockerActions = new object();
        private Timer timer;
        private bool isStopped;

        #endregion

        #region Properties

        /// <summary>
        /// The messages shown now, newest first.
        /// </summary>
        public ObservableCollection<NotifyCentrumItemModel> BindActions
        {
            get { return actions; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Shows the message for ShortcutViewSeconds; with 0 seconds, or once stopped, it isn't shown.
        /// </summary>
        public void AddAction(NotifyCentrumItemModel action)
        {
            byte seconds = ProgramSettingsContainer.ProgramSettings == null ? (byte)0 : ProgramSettingsContainer.ProgramSettings.ShortcutViewSeconds;
            if (seconds == 0 || Application.Current == null)
                return;

            lock (lockerActions)
            {
                if (isStopped)
                    return;

                hideTimes[action] = DateTime.Now.AddSeconds(seconds);
                if (timer == null)
                    timer = new Timer(HideExpired, null, CHECK_PERIOD_MS, CHECK_PERIOD_MS);
            }

            Application.Current.Dispatcher.BeginInvoke(new Action(() => actions.Insert(0, action)));
        }

        /// <summary>
        /// Stops showing: the timer ends and no more messages are shown.
        /// </summary>
        public void Stop()
        {
            lock (lockerActions)
            {
                isStopped = true;
                if (timer != null)
                {
                    timer.Dispose();
                    timer = null;
                }
                hideTimes.Clear();
            }
        }

        /// <summary>
        /// Takes the messages whose time is over out of the list.
        /// </summary>
        private void HideExpired(object state)
        {
            List<NotifyCentrumItemModel> expired;
            lock (lockerActions)
            {
                DateTime now = DateTime.Now;
                expired = hideTimes.Where(w => w.Value <= now).Select(s => s.Key).ToList();
                foreach (var item in expired)
                    hideTimes.Remove(item);
            }

            if (expired.Count > 0 && Application.Current != null)
            {
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    foreach (var item in expired)
                        actions.Remove(item);
                }));
            }
        }

        #endregion
    }
}
