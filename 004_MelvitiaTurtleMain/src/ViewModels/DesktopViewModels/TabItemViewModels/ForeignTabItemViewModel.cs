namespace Melvitia.Turtle.Main.ViewModels.DesktopViewModels.TabItemViewModels
{
    /// <summary>
    /// A tab that shows the tab of another item (a display or a file of the device) and tells that
    /// item when it is selected.
    /// </summary>
    public class ForeignTabItemViewModel : TabItemViewModel
    {
        public BaseOnDeviceViewModel BaseOnDeviceViewModel { get; private set; }

        /// <summary>The other item's tab shown here.</summary>
        public TabItemViewModel ForeignTab { get; private set; }

        public override object Content { get { return ForeignTab == null ? null : ForeignTab.Content; } }

        public ForeignTabItemViewModel(BaseOnDeviceViewModel baseOnDeviceViewModel, TabItemViewModel foreignTab)
            : base(foreignTab == null ? default(DesktopItemTypeEnum) : foreignTab.DesktopType)
        {
            BaseOnDeviceViewModel = baseOnDeviceViewModel;
            ForeignTab = foreignTab;
            if (foreignTab != null)
            {
                HeaderTitle = foreignTab.HeaderTitle;
                // The other item's tab may get its content later (a file's records once decoded).
                foreignTab.PropertyChanged += (s, e) => { if (e.PropertyName == "Content") OnPropertyChanged("Content"); };
            }
            CanClose = true;
        }

        public override bool IsSelected
        {
            get { return base.IsSelected; }
            set
            {
                bool changed = base.IsSelected != value;
                base.IsSelected = value;
                if (changed && BaseOnDeviceViewModel != null)
                {
                    if (value)
                        BaseOnDeviceViewModel.CompositTabSelected();
                    else
                        BaseOnDeviceViewModel.CompositTabUnSelected();
                }
            }
        }

        /// <summary>The foreign tab stays with its item; only the link is dropped.</summary>
        public override void Dispose()
        {
            ForeignTab = null;
            BaseOnDeviceViewModel = null;
            base.Dispose();
        }
    }
}
