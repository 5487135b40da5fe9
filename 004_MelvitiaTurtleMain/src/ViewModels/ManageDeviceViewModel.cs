using Melvitia.Turtle.Main.Containers;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.ProgramSettingsViewModels;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.RootViewModels;
using System.Collections.ObjectModel;

namespace Melvitia.Turtle.Main.ViewModels
{
    /// <summary>
    /// The navigation tree: its roots (home, devices, displays, files), the one selected item, and
    /// the ways to the home's tabs (notify centre, program settings).
    /// </summary>
    public partial class ManageDeviceViewModel : ViewModelBase
    {
        #region Variables

        private readonly ObservableCollection<ItemViewModel> roots = new ObservableCollection<ItemViewModel>();
        private readonly object lockerSelection = new object();
        private ItemViewModel selectedItemViewModel;
        private bool isWinFormsHidden;

        #endregion

        #region Properties

        /// <summary>
        /// The roots of the tree, in the order shown.
        /// </summary>
        public ObservableCollection<ItemViewModel> BindRoots
        {
            get { return roots; }
        }

        /// <summary>
        /// The home: the program's tabs (home, licence, notify centre, program settings).
        /// </summary>
        public HomeRootViewModel Home { get; private set; }

        /// <summary>
        /// The devices of the settings, in their groups.
        /// </summary>
        public DevicesRootViewModel Devices { get; private set; }

        /// <summary>
        /// Which side of the window the tree is on (program settings, design).
        /// </summary>
        public bool IsNavigationPnlOnLeftSide
        {
            get { return ProgramSettingsContainer.ProgramSettings.DesignModel.IsNavigationPnlOnLeftSide; }
        }

        /// <summary>
        /// True while an overlay (the service dialog) is shown: WinForms content is drawn over every
        /// WPF element, so the views hide it meanwhile.
        /// </summary>
        public bool IsWinFormsHidden
        {
            get { return isWinFormsHidden; }
            private set
            {
                isWinFormsHidden = value;
                OnPropertyChanged(nameof(IsWinFormsHidden));
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Makes the roots; their items come with LoadOptions.
        /// </summary>
        internal ManageDeviceViewModel()
        {
            Home = new HomeRootViewModel() { Title = Resources.StrLocal.HomeStr };
            Devices = new DevicesRootViewModel() { Title = Resources.StrLocal.FixMainDevicesRootModelTitle };
            roots.Add(Home);
            roots.Add(Devices);
            InitDisplays();
            InitFiles();

            ProgramSettingsContainer.ProgramSettings.DesignModel.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == nameof(IsNavigationPnlOnLeftSide))
                    OnPropertyChanged(nameof(IsNavigationPnlOnLeftSide));
            };
        }

        #endregion

        #region Methods

        /// <summary>
        /// Selects the home, then loads the devices, displays and files of the settings into the
        /// tree, so a file opened from the start arguments stays selected.
        /// </summary>
        internal void LoadOptions()
        {
            Home.IsSelected = true;
            Devices.LoadOptions();
            Displays.LoadOptions();
            LoadFiles();
        }

        /// <summary>
        /// Called by an item that becomes selected: the item selected before is unselected, so one
        /// item of the whole tree is selected.
        /// </summary>
        public void SelectionChangeItemViewModel(ItemViewModel itemViewModel)
        {
            ItemViewModel previous;
            lock (lockerSelection)
            {
                previous = selectedItemViewModel;
                selectedItemViewModel = itemViewModel;
            }

            if (previous != null && previous != itemViewModel)
                previous.IsSelected = false;
        }

        /// <summary>
        /// Hides (true) or shows again (false) the WinForms content while an overlay is shown.
        /// </summary>
        public void SetWinFormsToHidden(bool isHidden)
        {
            IsWinFormsHidden = isHidden;
        }

        /// <summary>
        /// Shows the notify centre's tab of the home.
        /// </summary>
        public void ShowNotifyCentrum()
        {
            Home.ShowNotifyCentrum();
        }

        /// <summary>
        /// Shows the program settings at the cloud's settings.
        /// </summary>
        public void ShowProgramSettingsCC()
        {
            Home.ShowProgramSettings(ProgramSettingsMainVM.Page.Cloud);
        }

        /// <summary>
        /// Shows the program settings at the database connection.
        /// </summary>
        public void ShowProgramSettingsDatabase()
        {
            Home.ShowProgramSettings(ProgramSettingsMainVM.Page.Database);
        }

        /// <summary>
        /// Shows the program settings at the records' data folders.
        /// </summary>
        public void ShowProgramSettingsRecord()
        {
            Home.ShowProgramSettings(ProgramSettingsMainVM.Page.DataFolders);
        }

        /// <summary>
        /// Shows the autodownloader's configuration (its destination folder).
        /// </summary>
        public void ShowAutodownloadDestinationSettings()
        {
            Home.ShowAutodownloaderConf();
        }

        /// <summary>
        /// Hides the program settings' tab and shows the home's own tab.
        /// </summary>
        public void HideProgramSettings()
        {
            Home.HideProgramSettings();
        }

        /// <summary>The displays' root; see ManageDeviceViewModel.Displays.cs.</summary>
        partial void InitDisplays();

        /// <summary>The files' root; see ManageDeviceViewModel.Files.cs.</summary>
        partial void InitFiles();

        /// <summary>Loads the files of the settings and starts ManagerDevice; see ManageDeviceViewModel.Files.cs.</summary>
        partial void LoadFiles();

        #endregion
    }
}
