using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.TabItemViewModels;
using Melvitia.Turtle.Main.Views.DesktopViews;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace Melvitia.Turtle.Main.ViewModels.DesktopViewModels.RootViewModels
{
    /// <summary>
    /// A node of the tree that holds items (devices, displays, files, groups), and the dialog
    /// that adds a group to it.
    /// </summary>
    public abstract class RootViewModel : ItemViewModel
    {
        #region Variables

        /// <summary>The items under this node, in the order shown.</summary>
        protected ObservableCollection<ItemViewModel> itemsVM = new ObservableCollection<ItemViewModel>();

        /// <summary>Taken by every change and walk of itemsVM.</summary>
        protected object lockerItemViewModel = new object();

        /// <summary>The name typed in the new-group dialog.</summary>
        protected string nameOfNewGroup;

        private string title;

        #endregion

        #region Properties

        /// <summary>
        /// The items under this node, bound by the tree.
        /// </summary>
        public ObservableCollection<ItemViewModel> BindItems
        {
            get { return itemsVM; }
        }

        /// <summary>
        /// The node's title in the tree.
        /// </summary>
        public string Title
        {
            get { return title; }
            set
            {
                title = value;
                OnPropertyChanged(nameof(Title));
            }
        }

        /// <summary>
        /// The name of the group to add, bound by the new-group dialog.
        /// </summary>
        public string NameOfNewGroup
        {
            get { return nameOfNewGroup; }
            set
            {
                nameOfNewGroup = value;
                OnPropertyChanged(nameof(NameOfNewGroup));
            }
        }

        /// <summary>Opens the new-group dialog as a tab of this node.</summary>
        public ICommand AddGroupCommand { get; private set; }

        /// <summary>Adds the group named in the dialog (ConfirmAddGroup).</summary>
        public ICommand ConfirmAddGroupCommand { get; private set; }

        #endregion

        #region Constructors

        protected RootViewModel()
        {
            AddGroupCommand = new RelayCommand(o => AddGroup());
            ConfirmAddGroupCommand = new RelayCommand(ConfirmAddGroup);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Puts an item under this node.
        /// </summary>
        public virtual void AddItemVM(ItemViewModel itemVM)
        {
            itemVM.Parent = this;
            lock (lockerItemViewModel)
            {
                itemsVM.Add(itemVM);
            }
        }

        /// <summary>
        /// Takes an item from under this node and disposes it; a selected item hands the selection
        /// to this node.
        /// </summary>
        public void RemoveViewModel(ItemViewModel itemVM)
        {
            bool removed;
            lock (lockerItemViewModel)
            {
                removed = itemsVM.Remove(itemVM);
            }

            if (removed)
            {
                if (itemVM.IsSelected)
                    IsSelected = true;
                itemVM.Dispose();
            }
        }

        /// <summary>
        /// A group shows its own home panel in place of its root's.
        /// </summary>
        protected void SetGroupHomeTab(object groupHomePnl, string headerTitle)
        {
            RemoveTabItem(GetDesktopByType(DesktopItemTypeEnum.Home));
            AddTabItem(new SimpleTabItemViewModel(DesktopItemTypeEnum.Home, groupHomePnl, true)
            {
                HeaderTitle = headerTitle,
                CanClose = false,
                IsSelected = true
            });
        }

        /// <summary>
        /// Opens the new-group dialog (GroupDetailPnl) in a tab of this node.
        /// </summary>
        private void AddGroup()
        {
            IsSelected = true;
            NameOfNewGroup = string.Empty;

            TabItemViewModel tab = GetDesktopByType(DesktopItemTypeEnum.AddGroup);
            if (tab != null)
            {
                SelectedTab = tab;
                return;
            }

            AddTabItem(new SimpleTabItemViewModel(DesktopItemTypeEnum.AddGroup, new GroupDetailPnl { DataContext = this })
            {
                HeaderTitle = Resources.StrLocal.FixMainTabHeaderAddGroup,
                IsSelected = true,
                CanClose = true
            });
        }

        /// <summary>
        /// The new-group dialog was confirmed: the node adds its kind of group named nameOfNewGroup
        /// (the home holds no groups).
        /// </summary>
        protected virtual void ConfirmAddGroup(object o)
        {
        }

        public override void Dispose()
        {
            List<ItemViewModel> items;
            lock (lockerItemViewModel)
            {
                items = new List<ItemViewModel>(itemsVM);
                itemsVM.Clear();
            }
            foreach (var item in items)
                item.Dispose();

            base.Dispose();
        }

        #endregion
    }
}
