namespace Melvitia.VisionCommon
{
    /// <summary>
    /// Why a device is shown as speaking a communication API this program does not know: its
    /// firmware's API is newer, or its kind is unknown.
    /// </summary>
    public enum OldCommApiCodeEnum
    {
        NewerSwApi,
        UnknownKind
    }
}
