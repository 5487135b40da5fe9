using Melvitia.Turtle.Main.Containers;
using Melvitia.Turtle.Main.Models.ProgramSettings;

namespace Melvitia.Turtle.Main.ViewModels.DesktopViewModels.ProgramSettingsViewModels
{
    /// <summary>
    /// The program settings as the settings' views edit them: a copy of the program's settings,
    /// which stay as they are until the edit is applied.
    /// </summary>
    public class ProgramSettingsMainVM : ViewModelBase
    {
        #region Properties

        /// <summary>
        /// The copy of the program settings being edited.
        /// </summary>
        public ProgramSettingsModel ProgramSettings { get; private set; }

        #endregion

        #region Methods

        /// <summary>
        /// Takes a fresh copy of the program settings (at the start, and when an edit is left).
        /// </summary>
        public void UpdateDataSource()
        {
            ProgramSettings = (ProgramSettingsModel)ProgramSettingsContainer.ProgramSettings.Clone();
            OnPropertyChanged(nameof(ProgramSettings));
        }

        #endregion
    }
}
