namespace Prirenor.UtilCommon.Logger.EventLogCore
{
    /// <summary>
    /// Writes the program's entries to the system event log.
    /// </summary>
    public interface IEventLogService
    {
        /// <summary>
        /// Writes the message as an error entry.
        /// </summary>
        void WriteErrorInEventLog(string message);
    }
}
