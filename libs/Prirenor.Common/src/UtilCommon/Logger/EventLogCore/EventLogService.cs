using System.Diagnostics;
using Prirenor.Injection.Attributes;

namespace Prirenor.UtilCommon.Logger.EventLogCore
{
    /// <summary>
    /// Writes the program's entries to the system event log under the Prirenor source.
    /// </summary>
    [DefaultInterfaceImplementation(LifetimeScope = LifetimeScopeType.Singleton)]
    public class EventLogService : IEventLogService
    {
        #region Constants
        private const string EVENT_SOURCE = "Prirenor";
        #endregion

        #region Methods
        /// <summary>
        /// Writes the message as an error entry.
        /// </summary>
        public void WriteErrorInEventLog(string message)
        {
            EventLog.WriteEntry(EVENT_SOURCE, message, EventLogEntryType.Error);
        }
        #endregion
    }
}
