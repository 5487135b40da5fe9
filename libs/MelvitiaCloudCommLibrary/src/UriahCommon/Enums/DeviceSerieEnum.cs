namespace UriahCommon.Enums
{
    /// <summary>
    /// Series of the devices the cloud knows; the cloud checks a device's rights by its series.
    /// </summary>
    public enum DeviceSerieEnum
    {
        Vision3
    }
}
