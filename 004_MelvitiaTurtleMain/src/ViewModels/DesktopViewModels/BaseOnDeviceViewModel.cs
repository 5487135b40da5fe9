/*
 * Holds a view model that belongs to a device view model and passes its waiting-panel state on to
 * that owner. Setting or clearing the waiting panel runs the base behaviour first, then repeats
 * the same call on OwnerDeviceViewModel when one is set. Tab lookup searches the inherited tab
 * list while holding its lock.
 */
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels;
using System.Linq;

namespace Melvitia.Turtle.Main.ViewModels.DesktopViewModels
{
    public abstract class BaseOnDeviceViewModel : ItemViewModel
    {
        private DeviceViewModel ownerDeviceViewModel;
        public DeviceViewModel OwnerDeviceViewModel
        {
            get { return ownerDeviceViewModel; }
            // Raises the change notification only when the reference actually changes, so
            // assigning the same owner again is silent.
            set
            {
                if (ownerDeviceViewModel != value)
                {
                    ownerDeviceViewModel = value;
                    OnPropertyChanged(nameof(OwnerDeviceViewModel));
                }
            }
        }

        public TabItemViewModel GetTabItem(DesktopItemTypeEnum desktopType)
        {
            TabItemViewModel tab = null;

            lock (lockerTabs)
            {
                // Returns the first tab whose DesktopType matches, or null when no tab does.
                tab = tabs.FirstOrDefault((TabItemViewModel w) => w.DesktopType == desktopType);
            }

            return tab;
        }

        /// <summary> Event call when the tab is selected </summary>
        public virtual void CompositTabSelected()
        {
        }

        /// <summary> Event call when the tab is unselected </summary>
        public virtual void CompositTabUnSelected()
        {
        }

        public override void SetWaitingPnl(DesktopItemTypeEnum types, string text)
        {
            base.SetWaitingPnl(types, text);

            if (OwnerDeviceViewModel != null)
            {
                OwnerDeviceViewModel.SetWaitingPnl(types, text);
            }
        }

        public override void RemoveWaitingPnl()
        {
            base.RemoveWaitingPnl();

            if (OwnerDeviceViewModel != null)
            {
                OwnerDeviceViewModel.RemoveWaitingPnl();
            }
        }

        public override void Dispose()
        {
            // Clearing the owner before base disposal raises a change notification if an owner was
            // set. It also stops later waiting-panel calls from being forwarded to that owner.
            OwnerDeviceViewModel = null;

            base.Dispose();
        }
    }
}
