/*
 * Event data for a stopped process, telling whether an error caused the stop and optionally
 * carrying the exception.
 */
using System;

namespace Melvitia.Turtle.Main.CommToService.Processes
{
    public class ProcessStoppedEventArgs : EventArgs
    {
        #region Properties

        public bool StoppedByError { get; set; }
        
        public Exception Error { get; set; }
        
        #endregion Properties

        #region Constructor

        /// <summary>
        /// Leaves Error null.
        /// </summary>
        public ProcessStoppedEventArgs(bool stoppedByError)
        {
            StoppedByError = stoppedByError;
        }

        public ProcessStoppedEventArgs(bool stoppedByError, Exception error)
        {
            StoppedByError = stoppedByError;
            Error = error;
        }

        #endregion //Constructor
    }
}
