namespace Melvitia.MelvitiaDatabase
{
    /// <summary>
    /// Whether records can be stored in a database, or the known reason why not.
    /// </summary>
    public enum CheckServiceabilityResult
    {
        Success,
        ServerTypeNotSet,
        ServerNotAvailable,
        LoginFailed,
        DatabaseNotFound,
        WrongDBAPIVersion,
        UnknownError
    }
}
