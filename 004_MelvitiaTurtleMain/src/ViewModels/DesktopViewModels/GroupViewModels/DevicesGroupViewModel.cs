/*
 * Group node of the devices' tree. It inherits a device root's item list and lock. RemoveGroup
 * empties the group depth-first: nested groups are removed by their own RemoveGroup and other
 * items by RemoveViewModel. After that, the group detaches itself from a RootViewModel parent.
 */
using Melvitia.Turtle.Main.Resources;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.RootViewModels;
using Melvitia.Turtle.Main.Views.DesktopViews.DeviceViews;
using System.Collections.Generic;
using System.Windows.Input;

namespace Melvitia.Turtle.Main.ViewModels.DesktopViewModels.GroupViewModels
{
    /// <summary>
    /// A group of devices in the devices' tree.
    /// </summary>
    public class DevicesGroupViewModel : DevicesRootViewModel, IGroupViewModel
    {
        #region Properties

        public ICommand RemoveGroupCommand { get; private set; }

        #endregion

        #region Constructors

        public DevicesGroupViewModel()
        {
            RemoveGroupCommand = new RelayCommand(o => RemoveGroup());

            SetGroupHomeTab(new GroupHomePnl(), StrLocal.FixMainTabHeaderGroupHome);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Removes the group with its devices and groups from the tree (the settings follow at the
        /// next SaveOptions).
        /// </summary>
        public void RemoveGroup()
        {
            List<ItemViewModel> items;
            // The copy is made under the lock, so the loop below can remove items from itemsVM
            // while iterating the snapshot, and it does so without holding the lock.
            lock (lockerItemViewModel)
            {
                items = new List<ItemViewModel>(itemsVM);
            }

            foreach (var item in items)
            {
                // Recursion goes as deep as the nesting of groups; each nested group empties
                // itself before leaving its parent.
                if (item is DevicesGroupViewModel)
                    (item as DevicesGroupViewModel).RemoveGroup();
                else
                    RemoveViewModel(item);
            }

            // If the parent is not a RootViewModel, the group is only emptied and stays where it
            // is.
            if (Parent is RootViewModel)
                (Parent as RootViewModel).RemoveViewModel(this);
        }

        #endregion
    }
}
