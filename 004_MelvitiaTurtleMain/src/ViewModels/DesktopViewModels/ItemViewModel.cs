/*
 * A tree node view model that owns a set of tab view models and keeps tree expansion, selection
 * and tab selection in step. Setting IsExpanded or IsSelected to true climbs the Parent chain to
 * expand ancestors, and a new selection is reported to two singleton containers. Tabs are added
 * and removed on the application dispatcher under lockerTabs, while type lookups take the same
 * lock on the caller's thread. Tab selection goes through SelectedTab, which remembers the
 * previous tab so removal can hand selection back. Dispose marks the item as disposing, detaches
 * it from its parent and passes a copy of the tab list to RemoveTabItem.
 */
using Melvitia.Turtle.Main.Containers;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.TabItemViewModels;

namespace Melvitia.Turtle.Main.ViewModels.DesktopViewModels
{
    #region ItemViewModel
    /// <summary>
    /// Subclasses can override IsSelected, SelectedTab, ItemMargin, the waiting-panel methods, the
    /// tab removal overloads and Dispose.
    /// </summary>
    public abstract class ItemViewModel : ViewModelBase, IDisposable
    {
        #region Properties
        public bool IsDisposing { get; protected set; }
        public ItemViewModel Parent { get; internal set; }
        public byte NumberOfParent
        {
            get
            {
                // Depth is recomputed recursively on each read: a root gives 0, its child 1, a
                // grandchild 2.
                return (Parent == null) ? (byte)0 : (byte)(Parent.NumberOfParent + 1);
            }
        }

        // *** Expanded Property
        private bool isExpanded;
        public bool IsExpanded
        {
            get { return isExpanded; }
            set
            {
                isExpanded = value;
                // Expanding cascades upward because the parent's setter repeats this step, so one
                // assignment opens every ancestor. Setting false collapses only this item. The
                // notification is raised even when the value does not change.
                if (value && Parent != null) Parent.IsExpanded = true;
                OnPropertyChanged("IsExpanded");
            }
        }

        // *** Selected Property
        private bool isSelected;
        public virtual bool IsSelected
        {
            get { return isSelected; }
            set
            {
                // The container is told only on a false-to-true change, and before the field is
                // written, so during that call this item still reports IsSelected as false.
                if (isSelected == false && value == true)
                    ManageDeviceViewModelContainer.Instance.SelectionChangeItemViewModel(this);
                isSelected = value;
                OnPropertyChanged("IsSelected");
                // Every true assignment, including a repeated one, makes this the desktop's
                // selected item and expands the ancestors.
                if (value == true)
                {
                    DesktopViewModelContainer.Instance.SelectedItemViewModel = this;
                    if (Parent != null) Parent.IsExpanded = true;
                }
            }
        }

        // *** Visible Property
        private Visibility visible;
        public Visibility Visible
        {
            get { return visible; }
            set
            {
                visible = value;
                OnPropertyChanged("Visible");
            }
        }

        //Tabs Collection
        protected ObservableCollection<TabItemViewModel> tabs = new ObservableCollection<TabItemViewModel>();
        protected object lockerTabs = new object();
        public ObservableCollection<TabItemViewModel> BindTabs
        {
            get { return tabs; }
            set
            {
                // Only the swap is guarded. The other methods lock lockerTabs, which stays the
                // same object, so they cannot enumerate while the collection is being replaced.
                lock (lockerTabs)
                {
                    tabs = value;
                    OnPropertyChanged("BindTabs");
                }
            }
        }

        //selected tab
        protected TabItemViewModel selectedTab;
        private TabItemViewModel previousSelectedTab;
        public virtual TabItemViewModel SelectedTab
        {
            get { return selectedTab; }
            set
            {
                // Assigning the current tab does nothing. Otherwise the old tab is deselected and
                // recorded as previous, so RemoveTabItem can return to it. Assigning null just
                // deselects the current tab.
                if (selectedTab != value)
                {
                    if (selectedTab != null)
                    {
                        selectedTab.IsSelected = false;
                        previousSelectedTab = selectedTab;
                    }
                    selectedTab = value;
                    if (selectedTab != null)
                        selectedTab.IsSelected = true;

                    OnPropertyChanged("SelectedTab");
                }
            }
        }

        public virtual Thickness ItemMargin
        {
            // Indents eight units per level, so a depth of 2 gives a left margin of 16.
            get { return new Thickness(NumberOfParent * 8, 0, 0, 0); }
        }
        #endregion

        #region Ctor
        public ItemViewModel()
        {
            this.IsDisposing = false;
            // Default Value For Properties
            visible = Visibility.Visible;
            isExpanded = false;
            isSelected = false;
            Parent = null;
        }
        #endregion

        #region Methods
        internal void AddTabItem(TabItemViewModel tab)
        {
            // Invoke blocks until the action finishes, so the tab is present when this returns.
            // Without an Application the tab is not added at all.
            if (Application.Current != null)
                Application.Current.Dispatcher.Invoke(new System.Action(() =>
                {
                    lock (lockerTabs)
                    {
                        tabs.Add(tab);
                        // A tab that arrives already selected becomes the selected tab. The owner
                        // is assigned afterwards.
                        if (tab.IsSelected) SelectedTab = tab;
                        tab.OwnerItemVM = this;
                    }
                }
                ));
        }

        internal virtual bool RemoveTabItem(TabItemViewModel tab)
        {
            // The short form always allows the removed tab to be disposed.
            return RemoveTabItem(tab, true);
        }

        internal virtual bool RemoveTabItem(TabItemViewModel tab, bool canDisposedContent)
        {
            bool retVal = false;

            if (tab != null)
            {
                if (Application.Current != null)
                    Application.Current.Dispatcher.Invoke(new System.Action(() =>
                        {
                            lock (lockerTabs)
                            {
                                // A selected tab hands selection to the previously selected tab if
                                // it is still present, otherwise to the first other tab. This runs
                                // before removal, so the tab being removed is skipped; with no
                                // other tab, SelectedTab becomes null.
                                if (tab.IsSelected && previousSelectedTab != null && previousSelectedTab != tab && tabs.Contains(previousSelectedTab))
                                {
                                    SelectedTab = previousSelectedTab;
                                }
                                else if (tab.IsSelected && tabs.Count > 0)
                                {
                                    SelectedTab = tabs.FirstOrDefault(w => w != tab);
                                }

                                // retVal is written inside the synchronous dispatcher call, so the
                                // return value reflects the removal. Without an Application, or
                                // for a null tab, the method returns false.
                                retVal = tabs.Remove(tab);

                                // DoOnRemoveTab runs even if the tab was not in the collection.
                                // Dispose runs only when it was actually removed and the caller
                                // allows it.
                                tab.DoOnRemoveTab();
                                if (retVal && canDisposedContent)
                                    tab.Dispose();
                            }
                        }
                    ));
            }


            return retVal;
        }

        internal TabItemViewModel GetDesktopByType(DesktopItemTypeEnum desktopItemTypeEnum)
        {
            TabItemViewModel retVal = null;

            lock (lockerTabs)
            {
                // Returns the first tab of that type, or null if there is none.
                retVal = tabs.FirstOrDefault(w => w.DesktopType == desktopItemTypeEnum);
            }

            return retVal;
        }

        internal void ShowTab(DesktopItemTypeEnum type)
        {
            TabItemViewModel tabItem = null;
            lock (lockerTabs)
            {
                tabItem = tabs.FirstOrDefault(w => w.DesktopType == type);
            }

            // An absent type leaves visibility and selection unchanged. Selecting through
            // SelectedTab also updates the previous-tab record.
            if (tabItem != null)
            {
                tabItem.Visible = Visibility.Visible;
                SelectedTab = tabItem;
            }
        }

        internal void HideTab(DesktopItemTypeEnum hideTabType, DesktopItemTypeEnum ShowTabType)
        {
            TabItemViewModel hideItem = null;
            TabItemViewModel showItem = null;

            lock (lockerTabs)
            {
                hideItem = tabs.FirstOrDefault(w => w.DesktopType == hideTabType);
                showItem = tabs.FirstOrDefault(w => w.DesktopType == ShowTabType);

                // If the show type is missing, the first tab is used instead. This may be the tab
                // being hidden. For example, with tabs [A, B], hiding A with an absent show type
                // collapses A and then makes it visible and selected again, because the show step
                // runs second.
                if (showItem == null)
                {
                    showItem = tabs.FirstOrDefault();
                }
            }

            if (hideItem != null)
            {
                hideItem.Visible = Visibility.Collapsed;
            }
            if (showItem != null)
            {
                showItem.Visible = Visibility.Visible;
                SelectedTab = showItem;
            }
        }

        internal void RemoveTabItem(DesktopItemTypeEnum removeTabType)
        {
            TabItemViewModel removableItem = GetDesktopByType(removeTabType);
            if (removableItem != null)
            {
                RemoveTabItem(removableItem);
            }
        }

        public virtual void SetWaitingPnl(HashSet<DesktopItemTypeEnum> types, string text)
        {
            lock (lockerTabs)
            {
                foreach (var tab in tabs)
                {
                    // Only tabs whose type is in the set are flagged and given the text. Other
                    // tabs keep their current state.
                    if (types.Contains(tab.DesktopType))
                    {
                        tab.IsWaitingPnl = true;
                        tab.WaitingPnlText = text;
                    }
                }
            }
        }

        public virtual void SetWaitingPnl(DesktopItemTypeEnum type, string text)
        {
            SetWaitingPnl(new HashSet<DesktopItemTypeEnum> { type }, text);
        }

        public virtual void RemoveWaitingPnl()
        {
            lock (lockerTabs)
            {
                foreach (var tab in tabs)
                {
                    // Clears the flag on every tab but leaves WaitingPnlText as it was.
                    tab.IsWaitingPnl = false;
                }
            }
        }

        public bool HasSelectedForeignTab(ItemViewModel itemViewModel)
        {
            bool retVal = false;

            lock (lockerTabs)
            {
                // The loop stops at the first tab that is a selected foreign tab based on the
                // given item.
                for (int i = 0; i < tabs.Count && !retVal; i++)
                {
                    retVal = tabs[i] is ForeignTabItemViewModel &&
                                    ((ForeignTabItemViewModel)tabs[i]).BaseOnDeviceViewModel.Equals(itemViewModel) &&
                                    ((ForeignTabItemViewModel)tabs[i]).IsSelected;
                }
            }

            return retVal;
        }

        public virtual void Dispose()
        {
            // Clearing Parent drops NumberOfParent to 0 and stops expansion from climbing into the
            // old parent.
            this.IsDisposing = true;
            this.Parent = null;

            // RemoveTabItem changes tabs, so a copy is iterated instead. The lock is released
            // before RemoveTabItem is called, because it takes the lock again on the dispatcher
            // thread.
            List<TabItemViewModel> tabsToDispose = new List<TabItemViewModel>();
            lock (lockerTabs)
            {
                foreach (var tab in tabs)
                {
                    tabsToDispose.Add(tab);
                }
            }

            foreach (var tab in tabsToDispose)
            {
                RemoveTabItem(tab);
            }

            // Empties whatever RemoveTabItem left behind. For example, with no Application, every
            // tab remains and is dropped here without DoOnRemoveTab or Dispose.
            tabs.Clear();
        }
        #endregion
    }
    #endregion
}
