/*
 * Three logging levels ordered disabled, basic, all; disabled is zero, the default.
 */
namespace Melvitia.Turtle.Main.ViewModels.DesktopViewModels.ProgramSettingsViewModels
{
    public enum LogTypeUserEnum
    {
        disabled,
        basic,
        all
    }
}
