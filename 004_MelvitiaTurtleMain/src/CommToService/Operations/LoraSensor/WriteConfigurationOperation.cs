/*
 * Defines sending a configuration to a LoRa sensor as a WriteConfiguration operation with 30
 * passed to the base. It shares this type with the Commeter and multilogger writes and differs
 * from them only in its request data class.
 */
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels;
using OpType = Melvitia.CommService.Common.OpType;
using LoraSensorWriteConfRequestData = Melvitia.CommService.Common.OperationThreads.LoraSensor.LoraSensorWriteConfRequestData;

namespace Melvitia.Turtle.Main.CommToService.Operations.LoraSensor
{
    /// <summary>
    /// Operation for send configuration to device.
    /// </summary>
    public class WriteConfigurationOperation : Operation
    {
        public WriteConfigurationOperation(DeviceViewModel deviceVM, LoraSensorWriteConfRequestData requestData) : base(deviceVM, OpType.WriteConfiguration, 30)
        {
            this.requestData = requestData;
        }
    }
}
