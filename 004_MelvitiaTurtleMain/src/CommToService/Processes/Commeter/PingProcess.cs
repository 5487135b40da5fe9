/*
 * Serves the Commeter's ping by reading its device states, not by sending a PingOperation.
 */
using Melvitia.Turtle.Main.CommToService.Operations;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels.Commeter;

namespace Melvitia.Turtle.Main.CommToService.Processes.Commeter
{
    /// <summary>
    /// Reads the Commeter's states with its serial number (CommeterReadCurrentDevStatesResponseData).
    /// </summary>
    class PingProcess : OperationProcess, IPingProcess
    {
        public PingProcess(CommeterVM commeterVM) : base(commeterVM)
        {
        }

        protected override Operation CreateOperation()
        {
            // Fully qualified because Operations.Commeter isn't imported in this file.
            return new Operations.Commeter.DeviceStateOperation(deviceVM);
        }
    }
}
