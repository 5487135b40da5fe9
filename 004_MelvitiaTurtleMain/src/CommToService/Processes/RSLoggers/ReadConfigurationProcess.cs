/*
 * One-operation configuration read for the RS logger. The default GetCompletedEventArgs hands the
 * operation's ResultData on through CompletedEvent.
 */
using Melvitia.CommService.Common.OperationThreads.RSLogger;
using Melvitia.Turtle.Main.CommToService.Operations;
using Melvitia.Turtle.Main.CommToService.Operations.RSLoggers;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels.RSLoggers;

namespace Melvitia.Turtle.Main.CommToService.Processes.RSLoggers
{
    /// <summary>
    /// Reads the RS logger's configuration.
    /// </summary>
    class ReadConfigurationProcess : OperationProcess, IReadConfProcess
    {
        public ReadConfigurationProcess(RSLoggerViewModel rsLoggerViewModel) : base(rsLoggerViewModel)
        {
        }

        protected override Operation CreateOperation()
        {
            // Built afresh on each Start, with a new request object, so no state carries over from
            // an earlier run.
            return new ReadConfigurationOperation(deviceVM, new RSLoggerReadConfRequestData());
        }
    }
}
