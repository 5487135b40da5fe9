/*
 * Writes log entries to the Windows event log named by EVENTLOGNAME through one shared, lazily
 * created instance.
 */
using Melvitia.ServiceUtils;

namespace Melvitia.Turtle.Main
{
    /// <summary>
    /// Logger for main
    /// </summary>
    public class EventLog : Log
    {
        #region Constants
        public const string EVENTLOGNAME = "VisionSW";
        #endregion

        #region Variables
        /// <summary>
        /// Double-checked locking: volatile keeps other threads from seeing a half-built instance,
        /// and the lock ensures only one EventLog is built when threads race.
        /// </summary>
        private static volatile EventLog instance;
        private static object oLock = new object();
        #endregion
      //__________________________________________________________
      #region Properties
        public static EventLog Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (oLock)
                    {
                        if (instance == null)
                            instance = new EventLog();
                    }
                }

                return instance;
            }
        }
        #endregion

      //__________________________________________________________
      #region Constructors
        public EventLog() :
            base()
        {
            // Only the LOG_STANDARD set of types reaches the event log.
            WhatTypesToAppend = LOG_STANDARD;
            AddLogger(new EventLogLogger(new System.Diagnostics.EventLog(EVENTLOGNAME)));
        }
        #endregion

      //__________________________________________________________
      #region Methods
        public void Append(LogTypeEnum type, string msg)
        {
            // Appends through Instance, so calling this on any EventLog object writes to the
            // shared one.
            Instance.InternalAppend(type, msg);
        }
        #endregion
    }
}
