namespace Melvitia.Types
{
    /// <summary>
    /// Device types and families the program tells apart (configurations, files, supported
    /// devices).
    /// </summary>
    public enum DevType
    {
        Standard,
        Assets,
        Turtle,
        Multilogger,
        RSLogger,
        ULogger,
        Commeter,
        Sigfox,
        LoraSensor,
        Cometlink,
        Plc,
        Earth600torr,
        RS1,
        RS2,
        RS3,
        RS5,
        DT_BABY_PLUS_SERIES,
        DT_BABY_PLUS_SERIES_PLUS
    }
}
