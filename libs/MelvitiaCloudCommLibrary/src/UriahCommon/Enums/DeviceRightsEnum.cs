namespace UriahCommon.Enums
{
    /// <summary>
    /// What the signed-in account may do with a device in the cloud.
    /// </summary>
    public enum DeviceRightsEnum
    {
        None,
        Read,
        Write
    }
}
