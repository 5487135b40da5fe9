namespace Melvitia.Utils.ConvertUtils
{
    /// <summary>
    /// State of a measured value: OK when read from the device, NEW when set by the program,
    /// ERROR when the device sent no number.
    /// </summary>
    public enum FloatStateEnum
    {
        OK,
        NEW,
        ERROR
    }
}
