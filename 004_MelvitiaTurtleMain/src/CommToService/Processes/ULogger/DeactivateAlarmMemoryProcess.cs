/*
 * Sends one deactivate-alarm request with the alarm-memory switch through
 * DeactivateAlarmOperation, and sets StopByError when that operation reports an error. The process
 * holds no state of its own beyond the view model passed to the base.
 */
using Melvitia.CommService.Common.OperationThreads.ULogger;
using Melvitia.Turtle.Main.CommToService.Operations.ULogger;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels.ULogger;

namespace Melvitia.Turtle.Main.CommToService.Processes.ULogger
{
    /// <summary>
    /// Deactivate alarm memory process
    /// </summary>
    internal class DeactivateAlarmMemoryProcess : CommonProcess
    {
        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="uLoggerViewModel"></param>
        public DeactivateAlarmMemoryProcess(ULoggerViewModel uLoggerViewModel) : base(uLoggerViewModel) { }
        #endregion
        #region Work function

        /// <summary>
        /// Work function
        /// </summary>
        protected override void Work()
        {
            // Same request type as the mute process; only Switch differs, and Pin is sent as 0.
            ULoggerDeactAlarmsRequestData requestData = new ULoggerDeactAlarmsRequestData
            {
                Switch = ULoggerDeactAlarmSwitchEnum.DeactAlarmMemory,
                Pin = 0
            };

            ActualOperation = new DeactivateAlarmOperation(ULoggerVM, requestData);
            ActualOperation.Start();

            // An error only sets the flag; nothing is retried here.
            if (ActualOperation.IsError)
            {
                StopByError = true;
            }
        }
        #endregion
    }
}
