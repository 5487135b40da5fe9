using System;
using System.Windows.Input;
using Melvitia.Configuration.Types;
using Melvitia.MelvitiaDatabase;
using Melvitia.Turtle.Main.Containers;
using Melvitia.Turtle.Main.Models.ProgramSettings;
using Melvitia.Turtle.Main.Models.ProgramSettings.ProgramSettingsModels.PropertiesByDeviceModels;

namespace Melvitia.Turtle.Main.ViewModels.DesktopViewModels.ProgramSettingsViewModels
{
    /// <summary>
    /// The program settings as the settings' views edit them: a copy of the program's settings,
    /// which stay as they are until the edit is applied; the pages (MainView) and the one shown.
    /// </summary>
    public class ProgramSettingsMainVM : ViewModelBase
    {
        #region Constants

        /// <summary>
        /// The pages in the order MainView shows them (SelectedPage).
        /// </summary>
        public enum Page
        {
            General,
            DataFolders,
            Database,
            Cloud,
            PropertiesByDevice
        }

        /// <summary>The values offered for LogType.</summary>
        public static Array LogTypes { get; } = Enum.GetValues(typeof(LogTypeUserEnum));

        /// <summary>The values offered for SubFolderNamedBy.</summary>
        public static Array SubFolderNames { get; } = Enum.GetValues(typeof(SubFolderNamedByEnum));

        /// <summary>The values offered for the database's server type.</summary>
        public static Array ServerTypes { get; } = Enum.GetValues(typeof(ServerTypeEnum));

        /// <summary>The values offered for a device's temperature unit.</summary>
        public static Array TemperatureUnits { get; } = Enum.GetValues(typeof(TemperatureUnitEnum));

        /// <summary>The values offered for a device's configuration mode.</summary>
        public static Array ConfModes { get; } = Enum.GetValues(typeof(ConfModeEnum));

        #endregion

        #region Variables

        private int selectedPage;

        #endregion

        #region Properties

        /// <summary>
        /// The copy of the program settings being edited.
        /// </summary>
        public ProgramSettingsModel ProgramSettings { get; private set; }

        /// <summary>
        /// The data folders' page.
        /// </summary>
        public DataFoldersViewModel DataFolders { get; private set; }

        /// <summary>
        /// The database's page.
        /// </summary>
        public DatabaseViewModel Database { get; private set; }

        /// <summary>
        /// The page shown (the index of a Page).
        /// </summary>
        public int SelectedPage
        {
            get { return selectedPage; }
            set
            {
                selectedPage = value;
                OnPropertyChanged(nameof(SelectedPage));
            }
        }

        /// <summary>Applies the edit (Apply) and closes the settings.</summary>
        public ICommand ApplyCommand { get; private set; }

        /// <summary>Drops the edit and closes the settings.</summary>
        public ICommand CancelCommand { get; private set; }

        #endregion

        #region Constructors

        public ProgramSettingsMainVM()
        {
            ApplyCommand = new RelayCommand(o => Apply());
            CancelCommand = new RelayCommand(o => Close());
        }

        #endregion

        #region Methods

        /// <summary>
        /// Takes a fresh copy of the program settings (at the start, and when an edit is left).
        /// </summary>
        public void UpdateDataSource()
        {
            ProgramSettings = (ProgramSettingsModel)ProgramSettingsContainer.ProgramSettings.Clone();
            DataFolders = new DataFoldersViewModel(ProgramSettings);
            Database = new DatabaseViewModel(ProgramSettings);
            OnPropertyChanged(nameof(ProgramSettings));
            OnPropertyChanged(nameof(DataFolders));
            OnPropertyChanged(nameof(Database));
        }

        /// <summary>
        /// A valid edit goes into the program's own settings objects (others listen to them); what
        /// the pages keep at once (the cloud's) stays. An invalid one stays, its fields showing
        /// their errors.
        /// </summary>
        internal bool ApplyToProgram()
        {
            if (!ProgramSettings.Validate())
                return false;
            ProgramSettingsContainer.ProgramSettings.CopyFrom(ProgramSettings);
            return true;
        }

        /// <summary>
        /// ApplyToProgram, then the edit is saved: the files' groups take their titles by the
        /// subfolder naming, the log its level, the registry the language for the next start.
        /// </summary>
        private void Apply()
        {
            bool isRetitled = ProgramSettingsContainer.ProgramSettings.SubFolderNamedBy != ProgramSettings.SubFolderNamedBy;
            if (!ApplyToProgram())
                return;
            if (isRetitled)
            {
                foreach (var group in ManageDeviceViewModelContainer.Instance.Files.GetGroups())
                {
                    if (ProgramSettings.SubFolderNamedBy == SubFolderNamedByEnum.serialnumber)
                        group.SetTitleBySN();
                    else
                        group.SetTitleByDesc();
                }
            }
            FileLog.Instance.SetLogType(ProgramSettings.LogType);
            try
            {
                // Where ProgramSettingsModel reads it at the start; best effort.
                using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(@"Software\PeldaZo\Vision\MainForm"))
                {
                    key.SetValue("Locale", ProgramSettings.LocalizationName);
                }
            }
            catch
            {
            }
            Properties.Settings.Default.ProgramOptions = ProgramSettingsContainer.ProgramSettings;
            Properties.Settings.Default.Save();
            Close();
        }

        /// <summary>
        /// Leaves the edit: a fresh copy, the settings' tab hidden.
        /// </summary>
        private void Close()
        {
            UpdateDataSource();
            ManageDeviceViewModelContainer.Instance.HideProgramSettings();
        }

        #endregion
    }
}
