/*
 * Defines the multilogger configuration write as a WriteConfiguration operation with 30 passed to
 * the base. It stores the caller's MultiloggerWriteConfRequestData unchanged in requestData.
 */
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels;
using OpType = Melvitia.CommService.Common.OpType;
using MultiloggerWriteConfRequestData = Melvitia.CommService.Common.OperationThreads.Multilogger.MultiloggerWriteConfRequestData;

namespace Melvitia.Turtle.Main.CommToService.Operations.MultiLoggers
{
    /// <summary>
    /// Operation for send configuration to device.
    /// </summary>
    internal class WriteConfOperation : Operation
    {
        public WriteConfOperation(DeviceViewModel deviceVM, MultiloggerWriteConfRequestData requestData) : base(deviceVM, OpType.WriteConfiguration, 30)
        {
            this.requestData = requestData;
        }
    }
}
