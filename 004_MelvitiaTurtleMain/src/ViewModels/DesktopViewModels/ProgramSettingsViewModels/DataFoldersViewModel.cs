using Melvitia.Turtle.Main.Containers;
using Melvitia.Turtle.Main.Models.ProgramSettings;
using System.Windows.Forms;
using System.Windows.Input;

namespace Melvitia.Turtle.Main.ViewModels.DesktopViewModels.ProgramSettingsViewModels
{
    public class DataFoldersViewModel : ViewModelBase
    {
        private readonly ProgramSettingsModel data;

        /// <summary>
        /// All program settings
        /// </summary>
        public ProgramSettingsModel Data => data;

        /// <summary>
        /// Folder string where raw reception data from autodownloader files are saved
        /// </summary>
        public string TargetDataFolderInfoExample { get { return (SubFolderName == SubFolderNamedByEnum.name)? data.DataFolder + @"\Storage room 123" : data.DataFolder + @"\16940001"; } }

        /// <summary>
        /// Manage how files with reception data are put in subfolders
        /// </summary>
        public SubFolderNamedByEnum SubFolderName { 
            get { return data.SubFolderNamedBy; } 
            set {
                // Returning early on an equal value keeps the constructor assignment and repeated
                // bindings from raising change notifications.
                if (data.SubFolderNamedBy == value) return;
                data.SubFolderNamedBy = value;
                OnPropertyChanged(nameof(SubFolderName));
                // The example path depends on the subfolder choice, so it must be re-raised
                // whenever that choice changes.
                OnPropertyChanged(nameof(TargetDataFolderInfoExample));
            } 
        }

        #region Commands

        /// <summary>
        /// Command that resets the data folder to its default.
        /// </summary>
        public RelayCommand DefaultDataFolderCommand
        {
            get
            {
                // The reset raises no notification from here; the view refreshes only through the
                // model's PropertyChanged handler.
                return new RelayCommand((o) => data.SetDefaultDatafolder());
            }
        }
        /// <summary>
        /// Command that will give the user the possibility to browse a data folder.
        /// </summary>
        public RelayCommand BrowseDataFolderCommand
        {
            get
            {
                return new RelayCommand((o) => BrowseDataFolder());
            }
        }
        /// <summary>
        /// Command to go to the autodownloader folders screen
        /// </summary>
        public ICommand GoToAutodownloadFoldersCommand { get; private set; }

        private void InitializeCommands()
        {
            GoToAutodownloadFoldersCommand = new RelayCommand((o) => ManageDeviceViewModelContainer.Instance.ShowAutodownloadDestinationSettings());
        }

        #endregion

        #region Constructor
        /// <summary>
        /// Normal constructor
        /// </summary>
        public DataFoldersViewModel(ProgramSettingsModel aData) : base()
        {
            data = aData;
            SubFolderName = data.SubFolderNamedBy;
            
            // Relays model changes made outside this view model, such as the default-folder reset
            // or a browse result, so the bound example path and subfolder choice refresh on
            // screen.
            data.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == nameof(ProgramSettingsModel.DataFolder)) OnPropertyChanged(nameof(TargetDataFolderInfoExample));
                if (e.PropertyName == nameof(ProgramSettingsModel.SubFolderNamedBy))
                {
                    OnPropertyChanged(nameof(SubFolderName));
                    OnPropertyChanged(nameof(TargetDataFolderInfoExample));
                }
            };

            // Must run after the constructor body, since the navigation command has a private
            // setter and stays null until set here.
            InitializeCommands();
        }

        #endregion

        private void BrowseDataFolder()
        {
            FolderBrowserDialog admFolderDlg = new FolderBrowserDialog();
            // Cancelling the dialog leaves the current data folder unchanged.
            if (admFolderDlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                data.DataFolder = admFolderDlg.SelectedPath;
            }
        }
    }
}
