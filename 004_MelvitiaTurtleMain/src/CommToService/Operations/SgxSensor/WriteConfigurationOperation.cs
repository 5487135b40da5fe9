/*
 * Creates a WriteConfiguration operation for a device view model, holding an
 * SgxSensorWriteConfRequestData payload and passing 30 to the base.
 */
using Melvitia.CommService.Common;
using Melvitia.CommService.Common.OperationThreads.SgxSensor;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels;

namespace Melvitia.Turtle.Main.CommToService.Operations.SgxSensor
{
    public class WriteConfigurationOperation : Operation
    {
        /// <summary>
        /// Class constructor
        /// </summary>
        public WriteConfigurationOperation(DeviceViewModel deviceVM, SgxSensorWriteConfRequestData requestData) 
            : base(deviceVM, OpType.WriteConfiguration, 30)
        {

            // This uses the same OpType as the RSLoggers WriteConfigurationOperation; only the
            // namespace and request data type differ.
            this.requestData = requestData;
        }
    }
}
