namespace Melvitia.Configuration.Types
{
    /// <summary>
    /// How a device records its measurements.
    /// </summary>
    public enum RecordModeEnum
    {
        sample
    }

    /// <summary>
    /// Days of the week, held in one byte.
    /// </summary>
    public enum WeekDaysEnum : byte
    {
    }
}
