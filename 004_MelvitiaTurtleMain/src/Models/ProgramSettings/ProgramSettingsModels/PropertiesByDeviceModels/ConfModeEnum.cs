/*
 * Configuration mode: advanced, simple, or taken from the last session.
 */
namespace Melvitia.Turtle.Main.Models.ProgramSettings.ProgramSettingsModels.PropertiesByDeviceModels
{
    public enum ConfModeEnum
    {
        Advanced,
        Simple,
        ByLastSession
    }

}
