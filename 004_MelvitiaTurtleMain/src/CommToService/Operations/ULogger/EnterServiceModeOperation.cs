using Melvitia.CommService.Common.OperationThreads.ULogger;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels;
using OpType = Melvitia.CommService.Common.OpType;

namespace Melvitia.Turtle.Main.CommToService.Operations.ULogger
{
    /// <summary>
    /// Switches a ULogger to the service mode the request names.
    /// </summary>
    internal class EnterServiceModeOperation : Operation
    {
        public EnterServiceModeOperation(DeviceViewModel deviceVM, ULoggerEnterServiceModeRequestData requestData) : base(deviceVM, OpType.EnterService, 30)
        {
            this.requestData = requestData;
        }
    }
}
