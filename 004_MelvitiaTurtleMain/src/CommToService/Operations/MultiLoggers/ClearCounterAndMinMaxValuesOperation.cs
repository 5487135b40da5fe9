/*
 * Defines clearing the counter or the min-max values on a multilogger as a
 * ClearCounterAndMinMaxValues operation. It passes 10 to the base and stores the caller's request
 * data unchanged in requestData.
 */
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels;
using OpType = Melvitia.CommService.Common.OpType;
using MultiloggerClearCounterAndMinMaxValuesRequestData = Melvitia.CommService.Common.OperationThreads.Multilogger.MultiloggerClearCounterAndMinMaxValuesRequestData;

namespace Melvitia.Turtle.Main.CommToService.Operations.MultiLoggers
{
    /// <summary>
    /// Clear Counter or Min-Max values
    /// </summary>
    internal class ClearCounterAndMinMaxValuesOperation : Operation
    {
        public ClearCounterAndMinMaxValuesOperation(DeviceViewModel deviceVM, MultiloggerClearCounterAndMinMaxValuesRequestData requestData) : base(deviceVM, OpType.ClearCounterAndMinMaxValues, 10)
        {
            this.requestData = requestData;
        }
    }
}
