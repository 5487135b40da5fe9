/*
 * Combinable bit flags: none is zero, and each other value holds one distinct bit.
 */
using System;


namespace Melvitia.Turtle.Main.Models
{

    [Flags]
    public enum DisplayAlarmSoundActions
    {
        none = 0x0,
        newAlarm = 0x1,
        internalAcoustic = 0x2,
        externalAcoustic = 0x4
    }


}
