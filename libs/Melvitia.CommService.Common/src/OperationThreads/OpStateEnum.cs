namespace Melvitia.CommService.Common.OperationThreads
{
    /// <summary>
    /// State of an operation running in the service under its ticket.
    /// </summary>
    public enum OpStateEnum
    {
        /// <summary>Still running; see the progress.</summary>
        Running,
        /// <summary>Finished; the response data are ready.</summary>
        Done,
        /// <summary>Ended by an error; see the error.</summary>
        Failed,
        /// <summary>Cancelled before it finished.</summary>
        Cancelled
    }
}
