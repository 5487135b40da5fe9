/*
 * The two restore configuration kinds, named eeprom and file.
 */
namespace Melvitia.Turtle.Main.ViewModels.DialogViewModels.ServiceDialogViewModels
{
    public enum RestoreConfigurationTypeEnum
    {
        eeprom,
        file
    }
}
