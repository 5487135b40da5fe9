namespace Melvitia.Exceptions.DevComm
{
    /// <summary>
    /// Kinds of failure in the communication with a device.
    /// </summary>
    public enum DevCommErrorEnum
    {
        Unknown,
        ConnectionFailed,
        Timeout,
        BadResponse
    }
}
