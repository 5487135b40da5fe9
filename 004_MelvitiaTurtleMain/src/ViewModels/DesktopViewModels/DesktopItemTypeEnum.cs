/*
 * Lists the kinds of main window desktop items. None comes first, so it is the value of any unset
 * field, because the default of an enum is zero.
 */
namespace Melvitia.Turtle.Main.ViewModels.DesktopViewModels
{
    /// <summary>
    /// Desktop item type for main window view.
    /// </summary>
    public enum DesktopItemTypeEnum
    {
        None,
        Home,
        Welcome,
        AddDevice,
        AddGroup,
        Records,
        Display,
        DisplaySettingsIntervals,
        CustomDisplaySettingsChannels,
        Configuration,
        ConfigurationFile,
        NotifyCentrum,
        ProgramSettings,
        EditDevice,
        Licence,
        Diagnostic,
        AutodownloaderConf,
        MassExport,
    }
}
