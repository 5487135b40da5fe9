namespace Melvitia.Exceptions.Operation
{
    /// <summary>
    /// Kinds of failure of an operation that the communication service runs.
    /// </summary>
    public enum OperationErrorEnum
    {
        Unknown,
        NotSupported,
        Canceled,
        Failed
    }
}
