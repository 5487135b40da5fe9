/*
 * Writes a Commeter's configuration through WriteConfigurationOperationProcess, which holds the
 * data to write in WriteConfData; this class only chooses the operation.
 */
using Melvitia.CommService.Common.OperationThreads.Commeter;
using Melvitia.Turtle.Main.CommToService.Operations;
using Melvitia.Turtle.Main.CommToService.Operations.Commeter;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels.Commeter;

namespace Melvitia.Turtle.Main.CommToService.Processes.Commeter
{
    /// <summary>
    /// Writes the Commeter's configuration (CommeterWriteConfRequestData).
    /// </summary>
    class WriteConfigurationProcess : WriteConfigurationOperationProcess
    {
        public WriteConfigurationProcess(CommeterVM commeterVM) : base(commeterVM)
        {
        }

        protected override Operation CreateOperation()
        {
            // WriteConfData must hold a CommeterWriteConfRequestData by this point: any other type
            // throws InvalidCastException, while null passes the cast.
            return new WriteConfigurationOperation(deviceVM, (CommeterWriteConfRequestData)WriteConfData);
        }
    }
}
