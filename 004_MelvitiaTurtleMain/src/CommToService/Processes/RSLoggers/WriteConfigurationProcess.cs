/*
 * Writes the data given earlier through SetWriteConfData. The base Work raises
 * StartWriteConfigurationEvent before OperationProcess.Work calls CreateOperation on the process's
 * thread.
 */
using Melvitia.CommService.Common.OperationThreads.RSLogger;
using Melvitia.Turtle.Main.CommToService.Operations;
using Melvitia.Turtle.Main.CommToService.Operations.RSLoggers;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels.RSLoggers;

namespace Melvitia.Turtle.Main.CommToService.Processes.RSLoggers
{
    /// <summary>
    /// Writes the RS logger's configuration (RSLoggerWriteConfRequestData).
    /// </summary>
    class WriteConfigurationProcess : WriteConfigurationOperationProcess
    {
        public WriteConfigurationProcess(RSLoggerViewModel rsLoggerViewModel) : base(rsLoggerViewModel)
        {
        }

        protected override Operation CreateOperation()
        {
            // SetWriteConfData must come before Start. Data of another type makes the cast throw;
            // Run catches that, sets StopByError and raises StoppedEvent.
            return new WriteConfigurationOperation(deviceVM, (RSLoggerWriteConfRequestData)WriteConfData);
        }
    }
}
