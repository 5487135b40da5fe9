using Melvitia.Turtle.Main.Models.ProgramSettings;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.ProgramSettingsViewModels;

namespace Melvitia.Turtle.Main.Containers
{
    /// <summary>
    /// Global holders, plain public fields with no locking; null until assigned elsewhere.
    /// </summary>
    public static class ProgramSettingsContainer
    {
        /// <summary>
        /// Settings of Turtle program.
        /// </summary>
        public static ProgramSettingsModel ProgramSettings;

        /// <summary>
        /// VM for program settings.
        /// </summary>
        public static ProgramSettingsMainVM ProgramSettingsVM;

    }

}
