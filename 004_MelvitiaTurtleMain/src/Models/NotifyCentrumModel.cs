/*
 * Collects notification items for display and logging. AddAction maps the item's level to a log
 * type, writes its ToString text to EventLog and FileLog, then queues an insert at the front of
 * BindActions on the WPF dispatcher, so the newest item is listed first, and finally forwards the
 * item to the shortcut notify centrum. GetNewId hands out item ids from a counter guarded by its
 * own lock.
 */
using Melvitia.ServiceUtils;
using Melvitia.Turtle.Main.Containers;
using System;

using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace Melvitia.Turtle.Main.Models
{
    public class NotifyCentrumModel
    {
        #region variables
        private ObservableCollection<NotifyCentrumItemModel> actions;

        private object lockerActions;
        private object lockerIdCounter;
        #endregion

        #region private variables
        uint idCounter = 0;
        #endregion

        #region Constructor
        public NotifyCentrumModel()
        {
            this.actions = new ObservableCollection<NotifyCentrumItemModel>();
            this.lockerActions = new object();
            this.lockerIdCounter = new object();
            this.idCounter = 0;
        }
        #endregion

        #region bound properties
        public ObservableCollection<NotifyCentrumItemModel> BindActions
        {
            get { return actions; }
        }
        #endregion

        public void AddAction(NotifyCentrumItemModel action)
        {
            // Stays Error for any level that matches none of the three cases below.
            LogTypeEnum type = LogTypeEnum.Error;

            switch (action.ActionLevel)
            {
                case ActionLevelEnum.information:
                    type = LogTypeEnum.Info;
                    break;

                case ActionLevelEnum.warning:
                    type = LogTypeEnum.Warning;
                    break;

                case ActionLevelEnum.error:
                    type = LogTypeEnum.Error;
                    break;
            }

            EventLog.Instance.Append(type, action.ToString());
            FileLog.Instance.Append(type, action.ToString());

            // With no WPF Application running, the item is still logged and forwarded but never
            // added to BindActions.
            if (Application.Current != null)
            {
                // BeginInvoke is asynchronous, so the insert can happen after AddAction has
                // returned.
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {

                    lock (lockerActions)
                    {
                        actions.Insert(0, action);
                    }
                }));
            }
            // Besorgniserregend ... eine public-Methode in einem Shortcut-Container ... da stimmt was nicht
            ShortcutNotifyCentrumContainer.ShortcutNotifyCentrum.AddAction(action);
        }

        public uint GetNewId()
        {
            uint result;

            lock (lockerIdCounter)
            {
                // Incremented before it is read, so the first id is 1 and 0 is never issued; in an
                // unchecked context the uint wraps to 0 after 4294967295.
                idCounter++;
                result = idCounter;
            }
            return result;
        }
    }
}
