/*
 * Creates a WriteConfiguration operation for a device view model, holding an
 * RSLoggerWriteConfRequestData payload.
 */
using Melvitia.CommService.Common;
using Melvitia.CommService.Common.OperationThreads.RSLogger;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels;

namespace Melvitia.Turtle.Main.CommToService.Operations.RSLoggers
{
    public class WriteConfigurationOperation : Operation
    {
        /// <summary>
        /// Class constructor
        /// </summary>
        public WriteConfigurationOperation(DeviceViewModel deviceVM, RSLoggerWriteConfRequestData requestData) : base(deviceVM, OpType.WriteConfiguration, 30)
        {

            // OpType.WriteConfiguration is shared with the SgxSensor WriteConfigurationOperation;
            // only the request data type tells them apart.
            this.requestData = requestData;
        }
    }
}
