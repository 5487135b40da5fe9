/*
 * Two restore sources, eeprom or file; eeprom is zero, the default.
 */
namespace Melvitia.Turtle.Main.ViewModels.DialogViewModels.MultiLoggersSevice
{
    public enum RestoreConfigurationTypeEnum
    {
        eeprom,
        file
    }
}
