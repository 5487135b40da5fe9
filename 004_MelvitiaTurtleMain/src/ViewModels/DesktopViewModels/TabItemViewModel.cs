using System;
using System.Windows;
using System.Windows.Input;
using Melvitia.Turtle.Main.ViewModels.DialogViewModels;

namespace Melvitia.Turtle.Main.ViewModels.DesktopViewModels
{
    /// <summary>
    /// A tab of an item of the desktop tree: its type, header, content, the waiting panel over it
    /// and a dialog shown in it.
    /// </summary>
    public abstract class TabItemViewModel : ViewModelBase, IDisposable
    {
        #region Variables
        private string headerTitle;
        private bool isSelected;
        private Visibility visible = Visibility.Visible;
        private bool isWaitingPnl;
        private string waitingPnlText;
        private DialogViewModel dialog;
        private bool canClose;
        #endregion

        #region Properties
        public DesktopItemTypeEnum DesktopType { get; protected set; }

        /// <summary>Content of the tab (a view).</summary>
        public abstract object Content { get; }

        /// <summary>The item whose tab this is.</summary>
        public ItemViewModel OwnerItemVM { get; internal set; }

        public string HeaderTitle
        {
            get { return headerTitle; }
            set { headerTitle = value; OnPropertyChanged("HeaderTitle"); }
        }

        public virtual bool IsSelected
        {
            get { return isSelected; }
            set { isSelected = value; OnPropertyChanged("IsSelected"); }
        }

        public Visibility Visible
        {
            get { return visible; }
            set { visible = value; OnPropertyChanged("Visible"); }
        }

        public bool IsWaitingPnl
        {
            get { return isWaitingPnl; }
            set { isWaitingPnl = value; OnPropertyChanged("IsWaitingPnl"); }
        }

        public string WaitingPnlText
        {
            get { return waitingPnlText; }
            set { waitingPnlText = value; OnPropertyChanged("WaitingPnlText"); }
        }

        /// <summary>A dialog shown over the tab.</summary>
        public DialogViewModel Dialog
        {
            get { return dialog; }
            set { dialog = value; OnPropertyChanged("Dialog"); }
        }

        /// <summary>The tab has a close button.</summary>
        public bool CanClose
        {
            get { return canClose; }
            set { canClose = value; OnPropertyChanged("CanClose"); }
        }

        /// <summary>Removes the tab from its item.</summary>
        public ICommand CloseCommand { get; private set; }
        #endregion

        #region Constructors
        protected TabItemViewModel(DesktopItemTypeEnum type)
        {
            DesktopType = type;
            CloseCommand = new RelayCommand(o => { if (OwnerItemVM != null) OwnerItemVM.RemoveTabItem(this); });
        }
        #endregion

        #region Methods
        /// <summary>Called when the tab is taken from its item.</summary>
        public virtual void DoOnRemoveTab()
        {
            IsSelected = false;
        }

        public virtual void Dispose()
        {
            OwnerItemVM = null;
            Dialog = null;
        }
        #endregion
    }
}
