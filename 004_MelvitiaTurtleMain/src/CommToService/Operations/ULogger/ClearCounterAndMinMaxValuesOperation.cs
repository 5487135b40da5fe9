using Melvitia.CommService.Common.OperationThreads.ULogger;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels;
using OpType = Melvitia.CommService.Common.OpType;

namespace Melvitia.Turtle.Main.CommToService.Operations.ULogger
{
    /// <summary>
    /// Clears the counters or the minimum and maximum of the channels the request's mask names.
    /// </summary>
    internal class ClearCounterAndMinMaxValuesOperation : Operation
    {
        public ClearCounterAndMinMaxValuesOperation(DeviceViewModel deviceVM, ULoggerClearCounterAndMinMaxValuesRequestData requestData) : base(deviceVM, OpType.ClearCounterAndMinMaxValues, 10)
        {
            this.requestData = requestData;
        }
    }
}
