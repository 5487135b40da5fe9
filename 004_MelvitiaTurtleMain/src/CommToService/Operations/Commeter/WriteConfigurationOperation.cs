/*
 * Defines the Commeter configuration write as a WriteConfiguration operation with 30 passed to the
 * base. It stores the caller's write request data in the inherited requestData field.
 */
using Melvitia.CommService.Common.OperationThreads.Commeter;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels;
using OpType = Melvitia.CommService.Common.OpType;

namespace Melvitia.Turtle.Main.CommToService.Operations.Commeter
{
    /// <summary>
    /// Operation for write configuration.
    /// </summary>
    public class WriteConfigurationOperation : Operation
    {
        public WriteConfigurationOperation(DeviceViewModel deviceVM, CommeterWriteConfRequestData requestData) : base(deviceVM, OpType.WriteConfiguration, 30)
        {
            this.requestData = requestData;
        }
    }
}
