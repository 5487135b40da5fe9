/*
 * Runs one DownloadRecordsOperation for the RS logger through OperationProcess, which creates it
 * when Work runs, passes its progress on and sets StopByError when it fails.
 */
using Melvitia.Turtle.Main.CommToService.Operations;
using Melvitia.Turtle.Main.CommToService.Operations.RSLoggers;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels.RSLoggers;

namespace Melvitia.Turtle.Main.CommToService.Processes.RSLoggers
{
    /// <summary>
    /// Downloads the RS logger's records with its configuration and device information.
    /// </summary>
    class DownloadRecordsProcess : OperationProcess, IRecordProcess
    {
        public DownloadRecordsProcess(RSLoggerViewModel rsLoggerViewModel) : base(rsLoggerViewModel)
        {
        }

        protected override Operation CreateOperation()
        {
            // A new operation is made each time Work runs.
            return new DownloadRecordsOperation(deviceVM);
        }
    }
}
