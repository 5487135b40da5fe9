using Melvitia.CommService.Common.OperationThreads.ULogger;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels;
using OpType = Melvitia.CommService.Common.OpType;

namespace Melvitia.Turtle.Main.CommToService.Operations.ULogger
{
    /// <summary>
    /// Writes a ULogger's configuration memory; within an edit session the request names its ticket (AncestorTicket).
    /// </summary>
    internal class WriteConfOperation : Operation
    {
        public WriteConfOperation(DeviceViewModel deviceVM, ULoggerWriteConfRequestData requestData) : base(deviceVM, OpType.WriteConfiguration, 30)
        {
            this.requestData = requestData;
        }
    }
}
