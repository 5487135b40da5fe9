using Melvitia.Turtle.Main.Resources;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DisplayViewModels;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.RootViewModels;
using Melvitia.Turtle.Main.Views.DesktopViews.DisplayViews;
using System.Collections.Generic;
using System.Windows.Input;

namespace Melvitia.Turtle.Main.ViewModels.DesktopViewModels.GroupViewModels
{
    /// <summary>
    /// A group of displays in the displays' tree; its displays are listed and saved by the
    /// DisplaysRootViewModel it is.
    /// </summary>
    public class DisplaysGroupViewModel : DisplaysRootViewModel, IGroupViewModel
    {
        #region Properties

        public ICommand RemoveGroupCommand { get; private set; }

        #endregion

        #region Constructors

        public DisplaysGroupViewModel()
        {
            RemoveGroupCommand = new RelayCommand(o => RemoveGroup());

            SetGroupHomeTab(new GroupHomePnl(), StrLocal.FixMainTabHeaderGroupHome);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Closes the group's displays (a device's display ends with it), removes its custom
        /// displays and groups, then the group itself.
        /// </summary>
        public void RemoveGroup()
        {
            List<ItemViewModel> items;
            lock (lockerItemViewModel)
            {
                items = new List<ItemViewModel>(itemsVM);
            }

            foreach (var item in items)
            {
                if (item is DisplaysGroupViewModel)
                    (item as DisplaysGroupViewModel).RemoveGroup();
                else if (item is CustomDisplayViewModel)
                    (item as CustomDisplayViewModel).RemoveCustomDisplay();
                else if (item is DisplayViewModel)
                    (item as DisplayViewModel).CloseDisplay();
            }

            if (Parent is RootViewModel)
                (Parent as RootViewModel).RemoveViewModel(this);
        }

        #endregion
    }
}
