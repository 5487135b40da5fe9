/*
 * Event data for a finished process, carrying the operation's response; the parameterless
 * constructor leaves ResponseData null until it is set.
 */
using Melvitia.CommService.Common;
using System;

namespace Melvitia.Turtle.Main.CommToService.Processes
{
    public class ProcessCompletedEventArgs : EventArgs
    {
        #region Properties

        public OpResponseData ResponseData { get; set; }

        #endregion //Properties

        #region Constructor

        public ProcessCompletedEventArgs() { }
        public ProcessCompletedEventArgs(OpResponseData responseData)
        {
            this.ResponseData = responseData;
        }
        #endregion //Constructor
    }
}
