/*
 * Reads a Commeter's configuration as an IReadConfProcess, handing OperationProcess a read
 * operation built in CreateOperation.
 */
using Melvitia.CommService.Common.OperationThreads.Commeter;
using Melvitia.Turtle.Main.CommToService.Operations;
using Melvitia.Turtle.Main.CommToService.Operations.Commeter;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels.Commeter;

namespace Melvitia.Turtle.Main.CommToService.Processes.Commeter
{
    /// <summary>
    /// Reads the Commeter's configuration.
    /// </summary>
    class ReadConfigurationProcess : OperationProcess, IReadConfProcess
    {
        public ReadConfigurationProcess(CommeterVM commeterVM) : base(commeterVM)
        {
        }

        protected override Operation CreateOperation()
        {
            // The request is built with default values on every call, so the caller can't choose
            // what is read.
            return new ReadConfigurationOperation(deviceVM, new CommeterReadConfRequestData());
        }
    }
}
