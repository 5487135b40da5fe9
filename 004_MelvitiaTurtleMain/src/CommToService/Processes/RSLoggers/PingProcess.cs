using Melvitia.Turtle.Main.CommToService.Operations;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels.RSLoggers;

namespace Melvitia.Turtle.Main.CommToService.Processes.RSLoggers
{
    /// <summary>
    /// Reads the RS logger's states with its serial number (RSLoggerReadCurrentDevStatesResponseData).
    /// </summary>
    class PingProcess : OperationProcess, IPingProcess
    {
        public PingProcess(RSLoggerViewModel rsLoggerViewModel) : base(rsLoggerViewModel)
        {
        }

        protected override Operation CreateOperation()
        {
            return new DeviceStateOperation(deviceVM);
        }
    }
}
