/*
 * Gives OperationProcess its one operation. Work calls CreateOperation on the process's thread,
 * forwards its progress while it runs, and sets StopByError when the operation ends in error.
 */
using Melvitia.CommService.Common.OperationThreads.RSLogger;
using Melvitia.Turtle.Main.CommToService.Operations;
using Melvitia.Turtle.Main.CommToService.Operations.RSLoggers;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels.RSLoggers;

namespace Melvitia.Turtle.Main.CommToService.Processes.RSLoggers
{
    /// <summary>
    /// Clears the RS logger's counter, minimum and maximum values and alarm indications.
    /// </summary>
    class ClearCounterProcess : OperationProcess
    {
        public ClearCounterProcess(RSLoggerViewModel rsLoggerViewModel) : base(rsLoggerViewModel)
        {
        }

        protected override Operation CreateOperation()
        {
            // A new request object on every call, so each Start runs its own operation and
            // request.
            return new ClearCounterAndMinMaxValuesOperation(deviceVM, new RSLoggerClearCounterMinMaxAlarmIndicationRequestData());
        }
    }
}
