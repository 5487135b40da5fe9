/*
 * Two-value choice, system or custom; system is zero, the default.
 */
namespace Melvitia.Turtle.Main.Models
{

    public enum DisplayAlarmSoundTypeEnum {
        system,
        custom
    }

}
