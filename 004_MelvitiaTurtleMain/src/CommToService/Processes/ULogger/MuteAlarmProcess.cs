/*
 * Suspends the logger's alarms by sending one deactivate-alarm request with the suspend switch
 * through DeactivateAlarmOperation. An error from that operation sets StopByError.
 */
using Melvitia.CommService.Common.OperationThreads.ULogger;
using Melvitia.Turtle.Main.CommToService.Operations.ULogger;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels.ULogger;

namespace Melvitia.Turtle.Main.CommToService.Processes.ULogger
{
    /// <summary>
    /// Mute alarm process
    /// </summary>
    internal class MuteAlarmProcess : CommonProcess
    {
        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="uLoggerViewModel"></param>
        public MuteAlarmProcess(ULoggerViewModel uLoggerViewModel) : base(uLoggerViewModel) { }
        #endregion
        #region Work function

        /// <summary>
        /// Work function
        /// </summary>
        protected override void Work()
        {
            // Shares the request type with the alarm-memory deactivation; Switch selects
            // suspending alarms, and Pin is sent as 0.
            ULoggerDeactAlarmsRequestData requestData = new ULoggerDeactAlarmsRequestData
            {
                Switch = ULoggerDeactAlarmSwitchEnum.SuspendAlarms,
                Pin = 0
            };

            ActualOperation = new DeactivateAlarmOperation(ULoggerVM, requestData);
            ActualOperation.Start();

            // The outcome is reported only through StopByError; no result data is read.
            if (ActualOperation.IsError)
            {
                StopByError = true;
            }
        }
        #endregion
    }
}
