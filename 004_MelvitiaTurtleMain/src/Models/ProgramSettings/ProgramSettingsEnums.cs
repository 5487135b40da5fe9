using System;

namespace Melvitia.Turtle.Main.Models.ProgramSettings
{
    /// <summary>
    /// Type of a connection point
    /// </summary>
    public enum ConnectionPointType
    {
        usbFTDI,
        usbHID,
        ethernet,
        serial,
        group
    }

    /// <summary>
    /// Actions which play a display alarm sound
    /// </summary>
    [Flags]
    public enum DisplayAlarmSoundActions
    {
        /// <summary>
        /// Flags: values are powers of two so actions combine, e.g. newAlarm | externalAcoustic =
        /// 5; none = 0 means no sound.
        /// </summary>
        none = 0,
        newAlarm = 1,
        internalAcoustic = 2,
        externalAcoustic = 4
    }

    /// <summary>
    /// Source of a display alarm sound
    /// </summary>
    public enum DisplayAlarmSoundTypeEnum
    {
        system,
        custom
    }

    /// <summary>
    /// Categories of the settings
    /// </summary>
    public enum LogTypeUserEnum
    {
        disabled,
        basic,
        all
    }


    /// <summary>
    /// Chooses whether the device name or serial number comes first in the generated name, as the
    /// examples show.
    /// </summary>
    public enum SubFolderNamedByEnum

    {
        name, //Commeter_A35C0029_240511_12_46_59_510.csv
        serialnumber //A35C0029_Commeter_240511_12_46_59_510.csv
    }
}
