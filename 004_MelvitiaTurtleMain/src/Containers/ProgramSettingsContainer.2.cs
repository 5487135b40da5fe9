using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.ProgramSettingsViewModels;

namespace Melvitia.Turtle.Main.Containers
{
    public static partial class ProgramSettingsContainer
    {
        /// <summary>
        /// VM for program settings.
        /// </summary>
        public static ProgramSettingsMainVM ProgramSettingsVM;
    }
}
